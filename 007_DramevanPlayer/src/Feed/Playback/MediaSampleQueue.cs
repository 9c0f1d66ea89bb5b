/*
 * Buffers media samples between a producer calling Enqueue and a consumer calling Dequeue, and
 * hands each one on through the onMediaSample callback. An optional pre-process runs on every
 * Enqueue, a post-process runs just before delivery, and a flush function runs after Flush clears
 * the queue. When Dequeue finds the queue empty, it reports zero buffering progress and sets the
 * buffering flag. The next accepted Enqueue then skips the queue and delivers its sample directly.
 * Samples are accepted only between Start and Stop.
 */
using System;
using System.Collections.Generic;

using Dramevan.Storage;

namespace DramevanPlayer.Feed.Playback
{
    public class MediaSampleQueue
    {
        public delegate MediaSample tOnPreProcess(MediaSample sample);
        public delegate MediaSample tOnPostProcess(MediaSample sample);
        public delegate void tOnFlushProcess();
        public delegate void tOnMediaSample(MediaSample mediaSample);
        public delegate void tOnBufferingProgress(double bufferingProgress);

        protected MediaType _type;

        protected tOnPreProcess _fnOnPreProcess;
        protected tOnPostProcess _fnOnPostProcess;
        protected tOnFlushProcess _fnOnFlushProcess;
        protected tOnMediaSample _fnOnMediaSample;
        protected tOnBufferingProgress _fnOnBufferingProgress;
        protected int _cEnqueued;
        protected int _cDequeued;
        protected bool _isBuffering;
        protected Queue<MediaSample> _samples = new Queue<MediaSample>();
        protected bool _started;

        object _locker = new object();

        public MediaSampleQueue(MediaType type,
                                tOnMediaSample onMediaSample, tOnBufferingProgress onBufferingProgress)
        {
            _type = type;
            _fnOnMediaSample = onMediaSample;
            _fnOnBufferingProgress = onBufferingProgress;
        }

        /// <summary>
        /// Counts the delivery before invoking the callback. Callers invoke this outside the lock,
        /// so the callback never runs while the lock is held.
        /// </summary>
        protected void _Feed(MediaSample sample)
        {
            _cDequeued++;
            _fnOnMediaSample(sample);
        }

        public MediaType Type
        {
            get { return _type; }
        }

        public int Count
        {
            get { return _samples.Count; }
        }

        public int Enqueued
        {
            get { return _cEnqueued; }
        }

        public int Dequeued
        {
            get { return _cDequeued; }
        }

        public bool IsBuffering
        {
            get { return _isBuffering; }
        }

        public bool Started
        {
            get { return _started; }
        }

        public string Status
        {
            get
            {
                return "started: " + _started + ", buffering: " + _isBuffering;
            }
        }

        public void Start()
        {
            _started = true;
        }

        public void Stop()
        {
            _started = false;
        }

        public void SetProcessFn(tOnPreProcess preProcess, tOnPostProcess postProcess, tOnFlushProcess flushProcess)
        {
            _fnOnPreProcess = preProcess;
            _fnOnPostProcess = postProcess;
            _fnOnFlushProcess = flushProcess;
        }

        public int Enqueue(MediaSample sample)
        {
            if (_fnOnPreProcess != null)
            {
                // Runs before the started check, so a sample that is later refused with -1 has
                // still been pre-processed.
                sample = _fnOnPreProcess(sample);
            }

            int index;
            lock (_locker)
            {
                if (!_started)
                    return -1;

                // The returned index is the enqueue count before this sample, and it restarts at 0
                // after Flush.
                index = _cEnqueued;
                _cEnqueued++;
                if (!_isBuffering)
                {
                    _samples.Enqueue(sample);
                    return index;
                }
                // Example: a Dequeue on an empty queue set the flag. This sample then gets index
                // 0, clears the flag and is fed at once; the next Enqueue gets index 1 and is
                // queued.
                _isBuffering = false;
            }

            if (_fnOnPostProcess != null)
            {
                sample = _fnOnPostProcess(sample);
            }

            _Feed(sample);

            return index;
        }

        public void Dequeue()
        {
            MediaSample sample = null;

            lock (_locker)
            {
                if (_samples.Count == 0)
                {
                    if (_fnOnBufferingProgress != null)
                    {
                        // Progress 0.0 signals that buffering has started, and delivery resumes on
                        // the next Enqueue rather than on a later Dequeue.
                        _fnOnBufferingProgress(0.0);
                    }
                    _isBuffering = true;
                    return;
                }
                sample = _samples.Dequeue();
            }

            if (_fnOnPostProcess != null)
            {
                sample = _fnOnPostProcess(sample);
            }

            _Feed(sample);
        }

        public int Flush()
        {
            int numSamples = 0;
            lock (_locker)
            {
                // The counters restart at zero, while the buffering and started flags keep their
                // values.
                _cEnqueued = 0;
                _cDequeued = 0;
                numSamples = _samples.Count;
                _samples.Clear();
            }

            if (_fnOnFlushProcess != null)
            {
                _fnOnFlushProcess();
            }

            // Returns how many queued samples were discarded, not counting any already delivered.
            return numSamples;
        }
    }
}
