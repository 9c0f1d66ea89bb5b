/* Stand-in for the three Kernel32 calls 010's LibraryImport makes (LoadLibrary, GetProcAddress,
   FreeLibrary), over dlopen. A Windows path keeps working: backslashes become slashes, and a
   "name.dll" that is not a shared object is looked for as "libname.so" in the same folder. */
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *name)
{
    char path[4096], alt[4096];
    snprintf(path, sizeof path, "%s", name);
    for (char *c = path; *c; c++) if (*c == '\\') *c = '/';
    void *handle = dlopen(path, RTLD_NOW);
    if (handle) return handle;
    char *slash = strrchr(path, '/'), *base = slash ? slash + 1 : path;
    size_t n = strlen(base);
    if (n > 4 && strcasecmp(base + n - 4, ".dll") == 0) base[n - 4] = 0;
    snprintf(alt, sizeof alt, "%.*slib%s.so", (int)(slash ? base - path : 0), path, base);
    return dlopen(alt, RTLD_NOW);
}

void *GetProcAddress(void *handle, const char *name) { return dlsym(handle, name); }

int FreeLibrary(void *handle) { return dlclose(handle) == 0; }
