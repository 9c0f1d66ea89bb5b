/* Stand-in for dramevanWorkerManager.dll, the native Windows media engine that 010 binds by name
   (the 30 exports of 010's Library class). It lists one camera and one microphone, gives a media
   source frames of the size and rate asked (a grey picture in I420, or 16-bit silence), and while
   recording writes each frame to the file named, in the page layout of the recorded-video files
   (025_Dramevan/Dramevan.Storage/Storage.cs). It encodes nothing and opens no device. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef int (*on_result)(void *result);
typedef int (*on_frame)(void *frame, void *cookie);
typedef int (*on_status)(int error, uint32_t status, const uint8_t *text, int32_t cb);

typedef struct { int refs; } object;
typedef struct { object base; int hr; } result;
typedef struct { object base; uint64_t time; uint32_t index, size; uint8_t *data; } frame;
typedef struct {
    object base;
    pthread_mutex_t lock;
    int audio, width, height, rate, stop;
    on_result created, ready, closed;
    on_frame frames; void *cookie;
    on_status status;
    FILE *recording;
    uint8_t *page;                    /* the data page being filled */
    int used, pages;                  /* bytes used in it; data pages written */
    uint64_t first, last, *stamps;    /* first and last sample time, each data page's first time */
} source;

#define E_FAIL ((int)0x80004005)
#define E_POINTER ((int)0x80004003)

static void *create(size_t size) { object *o = calloc(1, size); o->refs = 1; return o; }
int Base_Addref(void *p) { return p ? ++((object *)p)->refs : 0; }
int Base_Release(void *p)
{
    object *o = p;
    if (!o) return 0;
    int refs = --o->refs;
    if (refs == 0) free(o);
    return refs;
}
static result *outcome(int hr) { result *r = create(sizeof *r); r->hr = hr; return r; }

/* The site names its diagnostics folder and level before it loads the engine, the last step of its
   start (MvcApplication.cs:102-106): the engine notes there that it has started. */
int ModuleInitialize(void)
{
    const char *dir = getenv("DRAMEVAN_DIAGNOSTICS_PATH"), *level = getenv("DRAMEVAN_LOG_LEVEL");
    char path[4096], stamp[32];
    time_t now = time(NULL);
    if (!dir || !level || !strcmp(level, "None")) return 0;
    snprintf(path, sizeof path, "%s/dramevanWorkerManager.log", dir);
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    FILE *log = fopen(path, "a");
    if (log) { fprintf(log, "%s media engine initialized\n", stamp); fclose(log); }
    return 0;
}
int ModuleShutdown(void) { return 0; }
int MediaManager_CoCreate(void **manager) { *manager = create(sizeof(object)); return 0; }

/* UTF-16 "name\0value\0" pairs: width, height, framerate and mediatype are read. */
static void read_properties(source *s, const uint16_t *p, uint32_t size)
{
    char pair[2][256];
    int which = 0, n = 0;
    for (uint32_t i = 0; i < size / 2; i++) {
        if (p[i] == 0) {
            pair[which][n] = 0;
            if (which == 1) {
                if (!strcmp(pair[0], "width")) s->width = atoi(pair[1]);
                else if (!strcmp(pair[0], "height")) s->height = atoi(pair[1]);
                else if (!strcmp(pair[0], "framerate")) s->rate = atoi(pair[1]);
                else if (!strcmp(pair[0], "mediatype")) s->audio = !strcmp(pair[1], "audio");
            }
            which ^= 1; n = 0;
        } else if (n < 255) pair[which][n++] = (char)p[i];
    }
}

int MediaSource_GetPrivateData(void *p, void *buffer, int *size);
int MediaSource_GetPrimaryAndSecondaryType(void *p, uint8_t *primary, uint8_t *secondary);

/* Recording: page 0 is the index page, written when the recording ends; the data pages hold segments
   of stream 1 (16-byte head: stream, sequence, size, check), each carrying samples (24-byte head:
   size, flags, start, duration in FILETIME units, then the frame). A sample that does not fit in a
   page goes on in a segment of sequence 1 at the start of the next. Little-endian, as on x86/arm. */
#define PAGE 524288
static void put32(uint8_t *p, uint32_t v) { memcpy(p, &v, 4); }
static void put64(uint8_t *p, uint64_t v) { memcpy(p, &v, 8); }

static void flush_page(source *s)
{
    fwrite(s->page, 1, PAGE, s->recording);
    memset(s->page, 0, PAGE);
    s->used = 0; s->pages++;
}

static void record(source *s, const uint8_t *data, uint32_t size, int rate)
{
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    uint64_t start = ((uint64_t)now.tv_sec + 11644473600ull) * 10000000ull + now.tv_nsec / 100, duration = 10000000ull / rate;
    uint8_t head[24];
    put32(head, size); put32(head + 4, 1); put64(head + 8, start); put64(head + 16, duration); /* every frame is a key frame */
    if (!s->first) s->first = start;
    s->last = start + duration;
    for (uint32_t done = 0, total = 24 + size, sequence = 0; done < total; sequence++) {
        if (PAGE - s->used <= 16) flush_page(s);
        if (s->used == 0) {
            s->stamps = realloc(s->stamps, (s->pages + 1) * sizeof *s->stamps);
            s->stamps[s->pages] = start;
        }
        uint32_t n = total - done < (uint32_t)(PAGE - s->used - 16) ? total - done : (uint32_t)(PAGE - s->used - 16);
        uint8_t *p = s->page + s->used;
        put32(p, 1); put32(p + 4, sequence); put32(p + 8, n); put32(p + 12, 1 ^ sequence ^ n ^ 0x5347564D);
        for (uint32_t i = 0; i < n; i++, done++) p[16 + i] = done < 24 ? head[done] : data[done - 24];
        s->used += 16 + n;
        if (done < total) flush_page(s);
    }
}

/* Ends the recording: the last data page, then the index page (40-byte description, the stream's
   primary and secondary type and private data, each data page's first time). */
static void finish(source *s)
{
    if (!s->recording) return;
    if (s->used) flush_page(s);
    uint8_t *index = s->page;
    int size = PAGE - 40 - 36 - s->pages * 8;
    put32(index, 0x58495644); put32(index + 4, 1); put32(index + 8, PAGE); put32(index + 12, 1);
    put64(index + 16, s->first); put64(index + 24, s->last); put32(index + 32, s->pages);
    MediaSource_GetPrimaryAndSecondaryType(s, index + 40, index + 56);
    MediaSource_GetPrivateData(s, index + 76, &size);
    put32(index + 72, size);
    memcpy(index + 76 + size, s->stamps, s->pages * 8);
    fseek(s->recording, 0, SEEK_SET);
    fwrite(index, 1, PAGE, s->recording);
    fclose(s->recording);
    free(s->page); free(s->stamps);
    s->recording = NULL; s->page = NULL; s->stamps = NULL;
}

static void *run(void *arg)
{
    source *s = arg;
    usleep(100000); /* the device opens */
    result *r = outcome(0);
    s->created(r);
    s->ready(r);
    Base_Release(r);
    for (uint32_t index = 0; ; index++) {
        pthread_mutex_lock(&s->lock);
        int stop = s->stop, rate = s->rate > 0 ? s->rate : 25;
        frame *f = create(sizeof *f);
        f->index = index;
        f->time = (uint64_t)index * 10000000ull / rate; /* 100 ns units */
        f->size = s->audio ? 2u * 44100 / rate : (uint32_t)(s->width * s->height * 3 / 2);
        f->data = malloc(f->size ? f->size : 1);
        memset(f->data, s->audio ? 0 : 128, f->size);
        if (s->recording) record(s, f->data, f->size, rate);
        on_frame frames = s->frames; void *cookie = s->cookie;
        pthread_mutex_unlock(&s->lock);
        if (!stop && frames) frames(f, cookie);
        free(f->data);
        Base_Release(f);
        if (stop) break;
        usleep(1000000 / rate);
    }
    pthread_mutex_lock(&s->lock);
    finish(s);
    pthread_mutex_unlock(&s->lock);
    r = outcome(0);
    if (s->closed) s->closed(r);
    Base_Release(r);
    Base_Release(s);
    return NULL;
}

int MediaSource_CoCreateBegin(void *manager, void **out, const uint8_t *properties, uint32_t size, on_result created, on_result ready)
{
    if (!out || !created || !ready) return E_POINTER;
    source *s = create(sizeof *s);
    pthread_mutex_init(&s->lock, NULL);
    s->width = 640; s->height = 480; s->rate = 25;
    read_properties(s, (const uint16_t *)properties, size);
    s->created = created; s->ready = ready;
    Base_Addref(s); /* the thread's reference */
    pthread_t thread;
    if (pthread_create(&thread, NULL, run, s) != 0) { Base_Release(s); Base_Release(s); return E_FAIL; }
    pthread_detach(thread);
    *out = s;
    return 0;
}

int MediaSource_CoCreateEnd(void *manager, void *s, void *r) { return r ? ((result *)r)->hr : E_POINTER; }
int MediaSource_EndGetInitializeResult(void *s, int *init, void *r) { *init = r && ((result *)r)->hr == 0; return 0; }

int MediaSource_Close(void *manager, void *p, on_result closed)
{
    source *s = p;
    pthread_mutex_lock(&s->lock);
    s->closed = closed; s->stop = 1;
    pthread_mutex_unlock(&s->lock);
    return 0;
}

int MediaSource_AddCallback(void *p, on_frame frames, void *cookie, void **sink)
{
    source *s = p;
    pthread_mutex_lock(&s->lock);
    s->frames = frames; s->cookie = cookie;
    pthread_mutex_unlock(&s->lock);
    *sink = s;
    return 0;
}

int MediaSource_AddStatusCallback(void *p, on_status status) { ((source *)p)->status = status; return 0; }

int MediaSource_SetProperties(void *p, const uint8_t *properties, uint32_t size)
{
    source *s = p;
    pthread_mutex_lock(&s->lock);
    read_properties(s, (const uint16_t *)properties, size);
    pthread_mutex_unlock(&s->lock);
    return 0;
}

static const uint8_t VIDEO[16] = { 0x76,0x69,0x64,0x73, 0,0, 0x10,0, 0x80,0,0,0xAA,0,0x38,0x9B,0x71 };
static const uint8_t AUDIO[16] = { 0x61,0x75,0x64,0x73, 0,0, 0x10,0, 0x80,0,0,0xAA,0,0x38,0x9B,0x71 };
static const uint8_t I420[16] = { 0x49,0x34,0x32,0x30, 0,0, 0x10,0, 0x80,0,0,0xAA,0,0x38,0x9B,0x71 };
static const uint8_t PCM[16] = { 0x01,0,0,0, 0,0, 0x10,0, 0x80,0,0,0xAA,0,0x38,0x9B,0x71 };
/* Media Foundation attribute keys (GUID byte order) */
static const uint8_t MAJOR_TYPE[16] = { 0x8e,0xa1,0xeb,0x48, 0xc9,0xf8, 0x87,0x46, 0xbf,0x11,0x0a,0x74,0xc9,0xf9,0x6a,0x8f };
static const uint8_t SUBTYPE[16] = { 0x9a,0x4c,0xe3,0xf7, 0xe8,0x42, 0x14,0x47, 0xb7,0x4b,0xcb,0x29,0xd7,0x2c,0x35,0xe5 };
static const uint8_t FRAME_SIZE[16] = { 0x3d,0xc3,0x52,0x16, 0xb2,0xd6, 0x12,0x40, 0xb8,0x34,0x72,0x03,0x08,0x49,0xa3,0x7d };
static const uint8_t FRAME_RATE[16] = { 0xe8,0xa2,0x59,0xc4, 0x2c,0x3d, 0x44,0x4e, 0xb1,0x32,0xfe,0xe5,0x15,0x6c,0x7b,0xb0 };

static void item(uint8_t *blob, int i, const uint8_t *key, uint64_t vt, uint64_t value)
{
    uint8_t *p = blob + 8 + i * 32;
    memcpy(p, key, 16); memcpy(p + 16, &vt, 8); memcpy(p + 24, &value, 8);
}

/* The media type as the directory reads it: "IMFA", a count, 32-byte items, GUID values after them. */
int MediaSource_GetPrivateData(void *p, void *buffer, int *size)
{
    source *s = p;
    uint8_t blob[8 + 4 * 32 + 32];
    uint32_t magic = 0x494D4641, count = s->audio ? 2 : 4, end = 8 + count * 32;
    memset(blob, 0, sizeof blob);
    memcpy(blob, &magic, 4); memcpy(blob + 4, &count, 4);
    memcpy(blob + end, s->audio ? AUDIO : VIDEO, 16);
    memcpy(blob + end + 16, s->audio ? PCM : I420, 16);
    item(blob, 0, MAJOR_TYPE, 72, 16ull | ((uint64_t)end << 32));
    item(blob, 1, SUBTYPE, 72, 16ull | ((uint64_t)(end + 16) << 32));
    if (!s->audio) {
        item(blob, 2, FRAME_SIZE, 21, ((uint64_t)s->width << 32) | (uint32_t)s->height);
        item(blob, 3, FRAME_RATE, 21, ((uint64_t)s->rate << 32) | 1u);
    }
    int total = (int)end + 32;
    if (buffer) memcpy(buffer, blob, *size < total ? *size : total);
    *size = total;
    return 0;
}

int MediaSource_GetPrimaryAndSecondaryType(void *p, uint8_t *primary, uint8_t *secondary)
{
    source *s = p;
    memcpy(primary, s->audio ? AUDIO : VIDEO, 16);
    memcpy(secondary, s->audio ? PCM : I420, 16);
    return 0;
}

int MediaSource_StartRecordingBegin(void *p, on_result done, const uint8_t *name, int cb)
{
    source *s = p;
    char path[4096];
    int n = 0;
    const uint16_t *w = (const uint16_t *)name;
    for (int i = 0; i < cb / 2 && w[i] && n < (int)sizeof path - 4; i++) {
        uint16_t c = w[i] == '\\' ? '/' : w[i];
        if (c < 0x80) path[n++] = (char)c;
        else if (c < 0x800) { path[n++] = 0xC0 | (c >> 6); path[n++] = 0x80 | (c & 0x3F); }
        else { path[n++] = 0xE0 | (c >> 12); path[n++] = 0x80 | ((c >> 6) & 0x3F); path[n++] = 0x80 | (c & 0x3F); }
    }
    path[n] = 0;
    pthread_mutex_lock(&s->lock);
    if (!s->recording && (s->recording = fopen(path, "wb"))) {
        s->page = calloc(1, PAGE);
        fwrite(s->page, 1, PAGE, s->recording); /* the index page's place */
        s->used = s->pages = 0; s->first = s->last = 0;
    }
    int hr = s->recording ? 0 : E_FAIL;
    pthread_mutex_unlock(&s->lock);
    result *r = outcome(hr);
    done(r);
    Base_Release(r);
    return 0;
}

int MediaSource_StartRecordingEnd(void *s, void *r) { return r ? ((result *)r)->hr : E_POINTER; }

int MediaSource_StopRecordingBegin(void *p, on_result done)
{
    source *s = p;
    pthread_mutex_lock(&s->lock);
    finish(s);
    pthread_mutex_unlock(&s->lock);
    result *r = outcome(0);
    done(r);
    Base_Release(r);
    return 0;
}

int MediaSource_StopRecordingEnd(void *s, void *r) { return r ? ((result *)r)->hr : E_POINTER; }

uint64_t MediaFrame_Time(void *f) { return ((frame *)f)->time; }
uint32_t MediaFrame_FrameType(void *f) { return 0; }
uint32_t MediaFrame_FrameIndex(void *f) { return ((frame *)f)->index; }
uint32_t MediaFrame_Size(void *f) { return ((frame *)f)->size; }
int MediaFrame_GetData(void *p, uint8_t *buffer, uint32_t size)
{
    frame *f = p;
    if (size < f->size) return E_POINTER;
    memcpy(buffer, f->data, f->size);
    return 0;
}

/* The device lists as '|'-separated UTF-16 text: the camera at three sizes, the microphone once. */
static const char *CAMERA =
    "stand-in-camera|Stand-in camera|73646976-0000-0010-8000-00aa00389b71|05589f80-c356-11ce-bf01-00aa0055595a|30|115200|320|320|240|"
    "stand-in-camera|Stand-in camera|73646976-0000-0010-8000-00aa00389b71|05589f80-c356-11ce-bf01-00aa0055595a|30|460800|640|640|480|"
    "stand-in-camera|Stand-in camera|73646976-0000-0010-8000-00aa00389b71|05589f80-c356-11ce-bf01-00aa0055595a|30|1382400|1280|1280|720|";
static const char *MICROPHONE =
    "stand-in-microphone|Stand-in microphone|73647561-0000-0010-8000-00aa00389b71|00000001-0000-0010-8000-00aa00389b71|05589f81-c356-11ce-bf01-00aa0055595a|1|44100|16|";

static int put(const char *text, uint16_t *buffer, uint32_t size)
{
    uint32_t n = (uint32_t)strlen(text);
    if ((n + 1) * 2 > size) return E_POINTER;
    for (uint32_t i = 0; i <= n; i++) buffer[i] = (uint8_t)text[i];
    return 0;
}

int DSDeviceDB_CoCreate(void **db) { *db = create(sizeof(object)); return 0; }
int DSDeviceDB_GetVideoData(void *db, uint16_t *buffer, uint32_t size) { return put(CAMERA, buffer, size); }
int DSDeviceDB_SetVideoData(void **db, const uint8_t *buffer, uint32_t size) { return 0; }
int DSDeviceDB_GetAudioData(void *db, uint16_t *buffer, uint32_t size) { return put(MICROPHONE, buffer, size); }
int DSDeviceDB_SetAudioData(void **db, const uint8_t *buffer, uint32_t size) { return 0; }
int GetCudaEncoderState(void) { return -1; }      /* no CUDA encoder */
int CheckNVidiaGraphicsDriver(void) { return -1; } /* no NVIDIA driver */
