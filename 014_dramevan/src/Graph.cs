/*
 * Wraps a media source built through the media manager and runs every operation on it through one
 * task queue. The constructor starts creation and leaves the queue marked busy, so tasks from
 * Subscribe, setRecording, Synchronize, Shutdown or Dispose wait until the source-ready callback
 * calls NextTask. A task runs on whichever thread enqueues it into an idle queue or advances the
 * queue, and it must end with NextTask or AbortTasks or later tasks never run. A failed creation
 * or recording aborts the queue and disposes the graph. Frames and status reports from the source
 * are passed on to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using dramevanWorkerManager.Core;
using dramevanWorkerManager.Media;

namespace dramevan
{
    internal class Graph : IGraph
    {
        protected Camera m_camera;

        /// <summary>
        /// Stays null when creation fails, and goes back to null once the source has been closed
        /// and disposed; the accessors below check for that.
        /// </summary>
        protected MediaSource m_source = null;
        /// <summary>
        /// Creation reports through two callbacks; these four flags record whether each callback
        /// has arrived and what it returned.
        /// </summary>
        protected bool m_fCreateComplete;
        protected bool m_fCreateCompleteResult;
        protected bool m_fSourceComplete;
        protected bool m_fSourceCompleteResult;
        /// <summary>
        /// Set by PrepareShutdown; once it is true, late creation callbacks return without touching
        /// any state.
        /// </summary>
        protected bool m_fShutdown;
        /// <summary>
        /// Stops Dispose's task from closing the source twice, and tells Subscribe to report
        /// disposal at once.
        /// </summary>
        protected bool m_fDisposed;
        protected event FnCreationComplete m_eCreationComplete;
        protected event MediaSource.tFnOnFrame m_eOnFrame;
        protected event MediaSource.tFnOnStatus m_eOnStatus;
        protected event EventHandler m_eDisposed;

        /// <summary>
        /// Holds the last status text, which getStatusMessage reads; the status accessors also use
        /// it as their lock object.
        /// </summary>
        protected string m_message = "";

        /// <summary>
        /// A unit of queued work; each one must finish by calling NextTask or AbortTasks so the
        /// queue keeps moving.
        /// </summary>
        protected delegate void GraphTask();

        private object thisLock = new object();
        /// <summary>
        /// Pending tasks; the queue and executingTask are guarded by locking the queue itself.
        /// </summary>
        private Queue<GraphTask> m_qTasks = new Queue<GraphTask>();

        #region CTORs
        internal Graph(Camera c, FnCreationComplete fnCreationComplete)
        {
            m_camera = c;
            m_fCreateComplete = false;
            m_fCreateCompleteResult = false;
            m_fSourceComplete = false;
            m_fSourceCompleteResult = false;
            m_fShutdown = false;
            this.m_eCreationComplete += fnCreationComplete;

            // Marks the queue busy before creation starts, so tasks enqueued from now on are held
            // until mediaSourceReady calls NextTask.
            executingTask = true;

            // Stored in fields, the callbacks stay reachable from this graph while creation is
            // pending.
            m_fnCoCreateComplete = new FnOnResult(creationComplete);
            m_fnCoCreateMediasourceReady = new FnOnResult(mediaSourceReady); 

            var manager = MediaModule.GetMediaManager();
            try
            {                
                // Begin only starts creation; the result arrives later through creationComplete
                // and then mediaSourceReady.
                m_source = manager.CreateMediaSourceBegin(m_camera.GetProperties(), m_fnCoCreateComplete, m_fnCoCreateMediasourceReady);
                m_source.eOnStatus += OnStatus;
                m_source.eOnFrame += OnFrame;
            }
            catch (System.Exception e)
            {
                TraceException(e);
            }
            // Either the manager returned no source or it threw. The queue is released so later
            // tasks run at once, and the creation handler hears of the failure before the
            // constructor returns.
            if (m_source == null)
            {
                m_message = "Failed to create";
                executingTask = false;
                OnCreationComplete(false);
                return;
            }

            m_message = "Initializing worker process";
            return;
        }
        #endregion

        #region Threaded task calls
        /// <summary>
        /// Runs the task at once on the caller's thread when the queue is idle, and queues it
        /// otherwise. The task is invoked after the lock is released, so the queue is not held
        /// while it works.
        /// </summary>
        protected void EnqueueTask(GraphTask t)
        {
            GraphTask tExecuteNow = null;
            lock (m_qTasks)
            {
                if (executingTask)
                {
                    m_qTasks.Enqueue(t);
                }
                else
                {
                    tExecuteNow = t;
                    executingTask = true;
                }
            }
            if (tExecuteNow != null)
                tExecuteNow.Invoke();
        }

        /// <summary>
        /// Called by a task that is finishing: it starts the next queued task on the current
        /// thread, or marks the queue idle when none is left. A task that finishes synchronously
        /// calls NextTask from inside itself, so a run of such tasks nests on one stack.
        /// </summary>
        protected void NextTask()
        {
            GraphTask t = null;

            lock (m_qTasks)
            {
                if (m_qTasks.Count == 0)
                {
                    executingTask = false;
                }
                else
                {
                    t = m_qTasks.Dequeue();
                }
            }

            if (t != null)
                t.Invoke();
        }

        /// <summary>
        /// Drops every pending task and marks the queue idle, so the next EnqueueTask runs its task
        /// right away. Failure paths call it before Dispose so the dispose task is not stuck behind
        /// the task that failed.
        /// </summary>
        protected void AbortTasks()
        {
            lock (m_qTasks)
            {
                executingTask = false;

                // Clear if there is something wrong
                m_qTasks.Clear();
            }
        }

        protected void TraceException(Exception e)
        {
            if (e == null)
            {
                Trace.WriteLine("Exception: null");
                return;
            }

            Trace.WriteLine("Exception: " + e.Message);
            Trace.WriteLine(e.StackTrace);

        }
        #endregion

        #region Creation and shutdown section
        protected FnOnResult m_fnCoCreateComplete;
        protected FnOnResult m_fnCoCreateMediasourceReady;

        /// <summary>
        /// First creation callback. On success it only records the result and waits for
        /// mediaSourceReady; on failure it empties the queue, reports false and disposes the graph.
        /// </summary>
        private void creationComplete(Base result)
        {            
            lock(this.thisLock)
            {
                if (m_fShutdown)
                {
                    return;
                }
                var manager = MediaModule.GetMediaManager();

                m_fCreateComplete = true;
                try
                {
                    // Reset first, so an exception thrown by CreateMediaSourceEnd counts as a
                    // failure.
                    m_fCreateCompleteResult = false;                    
                    m_fCreateCompleteResult = manager.CreateMediaSourceEnd(m_source, result);
                }
                catch (System.Exception e)
                {
                    TraceException(e);
                }

                // Early exit
                if (m_fCreateCompleteResult == false)
                {
                    // The queue is still marked busy from the constructor; aborting releases it so
                    // Dispose's task runs right away.
                    AbortTasks();
                    OnCreationComplete(m_fCreateCompleteResult);
                    Dispose();
                    return;
                }
            }
        }

        private void OnCreationComplete(bool fCreateCompleted)
        {
            if (this.m_eCreationComplete == null)
            {
                return;
            }

            this.m_eCreationComplete(this, fCreateCompleted);
        }

        protected bool m_error;
        private bool executingTask;

        /// <summary>
        /// Second creation callback. Subscribers see success only when both the initialize result
        /// and the earlier create result are true; for example, create true with initialize false
        /// reports false. NextTask then releases the tasks held since the constructor.
        /// </summary>
        private void mediaSourceReady(Base result)
        {
            bool r = false;
            bool c = false;
            lock (this.thisLock)
            {
                if (m_fShutdown)
                {
                    return;
                }
                m_fSourceComplete = true;
                try {
                    m_fSourceCompleteResult = this.m_source.GetInitializeResult(result);
                    r = m_fSourceCompleteResult;
                    c = m_fCreateCompleteResult;
                }
                catch (Exception e)
                {
                    TraceException(e);
                }
            }

            OnCreationComplete( (r) ? c : false );

            NextTask();
        }

        /// <summary>
        /// Starts closing the source and detaches all handlers. It returns true only when Close was
        /// accepted, so the close callback will arrive later. False means there was no source or
        /// Close threw, and the caller must finish the shutdown itself.
        /// </summary>
        private bool DoShutdown(FnOnResult fnCloseComplete)
        {
            bool b = false;
            if (m_source == null)
            {
                return false;
            }

            var manager = MediaModule.GetMediaManager();            
            try
            {
                manager.Close(m_source, fnCloseComplete);
                b = true;
            }
            catch (System.Exception e)
            {
                TraceException(e);
            }

            // Detached even when Close failed, so no frame or status report reaches this graph
            // once shutdown has started.
            m_source.eOnStatus -= OnStatus;
            m_source.eOnFrame -= OnFrame;

            m_eOnFrame = null;
            m_eOnStatus = null;
            this.m_eCreationComplete = null;

            return b;
        }

        /// <summary>
        /// Runs when closing finishes: it disposes the source and clears the field, so the
        /// accessors then see no source.
        /// </summary>
        private void DoShutdown_Complete()
        {            
            if (m_source == null)
            {
                return;
            }
            try
            {
                m_source.Dispose();
            }
            catch (System.Exception e)
            {
                TraceException(e);
            }

            m_source = null;
        }

        /// <summary>
        /// Makes later creation callbacks return early. If the source is not ready yet,
        /// mediaSourceReady will now return without calling NextTask, so the queue is aborted here;
        /// otherwise the shutdown task enqueued next would wait forever.
        /// </summary>
        private void PrepareShutdown()
        {
            // Shutdown is the complete version of dispose
            lock (this.thisLock)
            {
                m_fShutdown = true;
                if (m_fSourceComplete == false)
                {
                    AbortTasks();
                }
            }
        }

        public void Shutdown(FnComplete fnCloseComplete)
        {
            // Runs when the close ends, either from the manager's callback or directly when
            // DoShutdown fails, and then advances the queue.
            FnOnResult closeComplete = delegate(Base result)
            {
                DoShutdown_Complete();
                if (fnCloseComplete != null)
                {
                    fnCloseComplete();
                }
                NextTask();
            };

            PrepareShutdown();

            // Queued behind any tasks still pending, unless PrepareShutdown has just cleared them.
            GraphTask t = delegate()
            {
                bool b = DoShutdown(closeComplete);
                if (b == false)
                {
                    closeComplete(null);
                }
            };

            EnqueueTask(t);
        }

        /// <summary>
        /// Queues a teardown that discards every pending task, closes the source and blocks the
        /// running thread until the close callback signals. It then raises the disposed event. The
        /// task never calls NextTask, because AbortTasks has already left the queue idle.
        /// </summary>
        public virtual void Dispose()
        {
            System.Threading.ManualResetEvent closeCompleteEvent =
                new System.Threading.ManualResetEvent(false);

            FnOnResult fnCloseComplete = delegate(Base result)
            {
                DoShutdown_Complete();
                closeCompleteEvent.Set();
            };

            PrepareShutdown();

            EnqueueTask(
            delegate()
            {
                AbortTasks();
                // A second Dispose, including one started from a failure path, returns here
                // without closing again.
                if (m_fDisposed)
                    return;

                m_fDisposed = true;

                var isWaitForShutdown = DoShutdown(fnCloseComplete);
                // Waits only when a close callback is expected; after a failed Close no signal
                // would ever come.
                if (isWaitForShutdown)
                {
                    closeCompleteEvent.WaitOne();
                }

                GC.SuppressFinalize(this);

                OnDisposed();
                // Handlers get one notification and are then dropped; later subscribers learn of
                // the disposal through m_fDisposed in Subscribe.
                m_eDisposed = null;
            });

        }

        protected void OnDisposed()
        {
            if (m_eDisposed == null)
                return;
            m_eDisposed(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Returns the error flag from the latest status report, and false until the first report
        /// arrives.
        /// </summary>
        public bool getError()
        {
            bool b = false;
            lock (m_message)
            {
                b = m_error;
            }
            return b;
        }

        /// <summary>
        /// The message starts as the constructor's progress text and is replaced by each status
        /// report.
        /// </summary>
        public void getStatusMessage(out string message)
        {
            lock (m_message)
            {
                message = m_message;
            }
            return;
        }

        /// <summary>
        /// Queues a start or a stop of recording: a start records to pathAndFile, and a stop ends
        /// the current recording. sessionGuid is not used here. cbComplete receives the outcome.
        /// </summary>
        public void setRecording(bool start, Guid sessionGuid, String pathAndFile, FnRecording cbComplete)
        {
            GraphTask tStart = null;
            GraphTask tStop = null;

            if (start == true)
            {
                if (tStart == null)
                {
                    tStart = delegate()
                    {
                        _StartRecording(pathAndFile, cbComplete);
                    };
                }
                EnqueueTask(tStart);
            }
            else
            {
                if (tStop == null)
                {
                    tStop = delegate()
                    {
                        _StopRecording(cbComplete);
                    };
                }
                EnqueueTask(tStop);
            }
        }
        
        #region Recording Section


        private FnOnResult m_fnStartRecordingComplete;
        /// <summary>
        /// Makes sure the target folder exists, then starts recording asynchronously. The task ends
        /// in one of three ways: a folder error reports false and advances the queue, a false or
        /// throwing StartRecordingBegin does the same, and otherwise the completion delegate
        /// decides.
        /// </summary>
        private void _StartRecording(String recordingPath, FnRecording cbComplete)
        {
            // An invalid path throws here, inside the task; failure is reported and the queue moves on.
            try
            {
                FileInfo f = new FileInfo(recordingPath);
                f.Directory.Create();
            }
            catch (System.Exception e)
            {
                TraceException(e);
                if (cbComplete != null)
                    cbComplete(m_source, false);
                NextTask();
                return;
            }

            // On success the queue moves on. On failure the queue is aborted and the graph
            // disposed, so tasks queued after a failed start never run.
            m_fnStartRecordingComplete = 
                delegate(Base result) {
                    bool r = false;
                    try
                    {
                        r = m_source.StartRecordingEnd(result);
                    }
                    catch (System.Exception e)
                    {
                        TraceException(e);
                    }
                    if (cbComplete != null)
                    {
                        cbComplete(this.m_source, r);
                    }

                    if (r == true)
                    {
                        NextTask();
                        return;
                    }

                    AbortTasks();
                    Dispose();
                    return;
                };

            // With no source, because creation failed or shutdown has finished, the caller is told
            // of the failure with a null source and the queue advances.
            if (m_source == null)
            {
                CompleteCallbackWithNull(cbComplete);
                return;
            }

            bool b = false;
            try
            {
                b = m_source.StartRecordingBegin(recordingPath, m_fnStartRecordingComplete);
            }
            catch (System.Exception e)
            {
                TraceException(e);
            }

            // False means no completion callback will come, so this task has to finish itself.
            if (b == false)
            {
                if (cbComplete != null)
                    cbComplete(m_source, false);
                NextTask();
            }
        }

        private FnOnResult m_fnStopRecordingComplete;
        /// <summary>
        /// Works like _StartRecording without the folder step; a stop that fails in the completion
        /// delegate also aborts the queue and disposes the graph.
        /// </summary>
        private void _StopRecording(FnRecording cbComplete)
        {
            m_fnStopRecordingComplete = 
                delegate(Base aResult) {
                    bool r = false;
                    try
                    {
                        r = m_source.StopRecordingEnd(aResult);
                    }
                    catch (System.Exception e)
                    {
                        TraceException(e);
                    }
                    if (cbComplete != null)
                    {
                        cbComplete(this.m_source, r);
                    }

                    if (r == true)
                    {
                        NextTask();
                        return;
                    }
                    AbortTasks();
                    Dispose();
                    return;
                };

            if (m_source == null)
            {
                CompleteCallbackWithNull(cbComplete);
                return;
            }
            bool b = false;
            try
            {
                b = m_source.StopRecordingBegin(m_fnStopRecordingComplete);
            }
            catch (System.Exception e)
            {
                TraceException(e);
            }

            if (b == false)
            {
                if (cbComplete != null)
                    cbComplete(m_source, false);
                NextTask();
            }
        }

        /// <summary>
        /// Runs fnCallback only after every task queued before it has finished, so callers can wait
        /// for earlier operations. NextTask sits in finally so a throwing callback cannot stall the
        /// queue.
        /// </summary>
        public void Synchronize(FnComplete fnCallback)
        {           
            EnqueueTask(delegate()
            {
                try
                {
                    if (fnCallback != null)
                        fnCallback();
                }
                finally
                {
                    NextTask();
                }
            });
        }

        /// <summary>
        /// Reports failure with a null source and ends the current task.
        /// </summary>
        private void CompleteCallbackWithNull(FnRecording cbComplete)
        {
            if (cbComplete != null)
                cbComplete(null, false);
            NextTask();
        }

        #endregion

        #region On Frame Callback section
        /// <summary>
        /// Queued, so it runs after earlier tasks have finished. If the source has already reported
        /// readiness, fnComplete is called at once with the initialize result; otherwise it joins
        /// the creation event. The disposed handler follows the same rule, using m_fDisposed.
        /// </summary>
        public void Subscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus, FnCreationComplete fnComplete, EventHandler fnDisposed)
        {
            GraphTask t = delegate()
            {
                m_eOnFrame += fnOnFrame;
                m_eOnStatus += fnOnstatus;
                if (fnComplete != null)
                {
                    if (m_fSourceComplete == true)
                    {
                        fnComplete(this, this.m_fSourceCompleteResult);
                    }
                    else
                    {
                        m_eCreationComplete += fnComplete;
                    }
                }
                if (fnDisposed != null)
                {
                    if (m_fDisposed == true)
                    {
                        fnDisposed(this, new EventArgs());
                    }
                    else
                    {
                        m_eDisposed += fnDisposed;
                    }
                }
                NextTask();
            };
            EnqueueTask(t);
        }
        
        /// <summary>
        /// Queued like Subscribe, so the removed handlers keep receiving frames until earlier tasks
        /// finish.
        /// </summary>
        public void UnSubscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus)
        {
            GraphTask t = delegate()
            {
                m_eOnFrame -= fnOnFrame;
                m_eOnStatus -= fnOnstatus;

                NextTask();

            };
            EnqueueTask(t);
            
        }

        /// <summary>
        /// Passes each frame from the source to the current frame subscribers, if there are any.
        /// </summary>
        private void OnFrame(MediaFrame frame)
        {
            if (m_eOnFrame == null)
                return;
            m_eOnFrame(frame);
        }

        /// <summary>
        /// Stores the error flag and message for getError and getStatusMessage before passing the
        /// report on.
        /// </summary>
        private void OnStatus(bool error, UInt32 code, String message)
        {
            lock (m_message)
            {
                m_error = error;
                m_message = message;
            }
            
            if (this.m_eOnStatus == null)
                return;
            this.m_eOnStatus(error, code, message);
        }

        #endregion

        /// <summary>
        /// Returns Guid.Empty while there is no source, either before creation succeeds or after
        /// shutdown.
        /// </summary>
        public Guid PrimaryType()
        {
            if (m_source == null)
                return Guid.Empty;
            return m_source.PrimaryType;
        }

        public Guid SecondaryType()
        {
            if (m_source == null)
                return Guid.Empty;
            return m_source.SecondaryType;
        }

        /// <summary>
        /// Returns null when there is no source.
        /// </summary>
        public byte [] PrivateData()
        {
            if (m_source == null)
                return null;
            return m_source.PrivateData;
        }

        #region Unit Test Accessors
        /// <summary>
        /// Minus one means there is no source, which is different from a source that has delivered
        /// zero frames.
        /// </summary>
        public int GetFrameCount()
        {
            if (m_source == null)
                return -1;

            int i = m_source.getFrameCount();
            return i;
        }

        /// <summary>
        /// Counts the handlers on a copy of the frame event taken under thisLock; returns zero when
        /// none are attached.
        /// </summary>
        public int GetOnFrameSubscriberCount()
        {
            MediaSource.tFnOnFrame p = null;
            lock (thisLock)
            {
                p = m_eOnFrame;

            }
            if (p == null)
                return 0;
            return p.GetInvocationList().Length;
        }
        #endregion
    }
}
