/*
 * Drives an IDirectoryDevice through creation, recording start and stop, synchronization and
 * shutdown, each run as a chain of Begin calls and End callbacks. Every operation except a
 * StartRecording with no device first takes the single _apartment slot through AutoComplete.Wait.
 * The slot is held until the last End callback's attached wrapper disposes, so these operations
 * run strictly one after another, even across threads. The caller's callback then receives the
 * Result, or false when the slot was not acquired within 10 seconds, a Begin call threw, or an End
 * call failed. Shutdown clears the device reference, after which getError reports true and
 * StartRecording does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using dramevanWorkerManager.Media;

using dramevanWorkerManager.Core;

using DirectoryLib;
using DirectoryLib.Model;

using jalderia.concurrency;

namespace dramevan
{
    class DirectoryGraph : IGraph, IDisposable
    {
        /// <summary>
        /// Stored only when a device was supplied at construction.
        /// </summary>
        protected Camera _camera;

        /// <summary>
        /// Guards the swap in DoShutdown that takes the device out of the field.
        /// </summary>
        protected object _directoryDeviceLock = new object();
        protected IDirectoryDevice _directoryDevice = null;

        /// <summary>
        /// One slot shared by all operations. A Semaphore rather than a thread-bound lock is used
        /// because the slot is released from whichever thread runs the final End callback.
        /// </summary>
        private Semaphore _apartment = new Semaphore(1,1);

        protected FnOnResult m_fnCoCreateComplete = null;
        protected event FnCreationComplete m_eCreationComplete = null;

        internal DirectoryGraph(Camera camera, FnCreationComplete pCreationComplete, IDirectoryDevice directoryDevice)
        {           
            // Passes this graph to the creation callback; a failed semaphore wait forces the
            // reported result to false.
            AutoComplete<bool>.FnComplete fnComplete = (success, result) =>
            {
                if (pCreationComplete != null)
                {
                    pCreationComplete(this, success? result : false);
                }
            };

            JalderiaAsyncCallback.tFnOnComplete fnBeginActivateComplete = null;
            JalderiaAsyncCallback.tFnOnComplete fnBeginInitializeComplete = null;

            // Result starts false, so an early return (null device or unknown quality name)
            // disposes the wrapper, drops the count from 1 to 0 and reports failure to
            // pCreationComplete.
            using (AutoComplete<bool> autoCoCreate = AutoComplete<bool>.Wait(_apartment, fnComplete))
            {
                autoCoCreate.Result = false;

                if (directoryDevice == null)
                {                   
                    return;
                }

                _camera = camera;
                _directoryDevice = directoryDevice;

                if (null == fnBeginActivateComplete)
                {
                    // Last step of creation: ends activation and marks success. The attached
                    // wrapper's disposal reaches count 0, which invokes the callback and frees the
                    // slot. If _EndActivate throws, Result stays false.
                    fnBeginActivateComplete = (IResult result) =>
                    {
                        using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoCoCreate))
                        {
                            try
                            {
                                _directoryDevice._EndActivate(result);                              
                                auto.Result = true;
                            }
                            catch { }
                            return 0;
                        }
                    };
                }

                JalderiaAsyncCallback.tFnOnComplete _beginActivateComplete = fnBeginActivateComplete;

                // Used only when a quality setting is given. It ends format selection, starts
                // activation and detaches, so the activation callback makes the final decrement.
                // If either device call throws, the wrapper stays attached and its disposal
                // completes creation with false.
                JalderiaAsyncCallback.tFnOnComplete _beginInitializeComplete = fnBeginInitializeComplete = (IResult result) =>
                {
                    using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoCoCreate))
                    {
                        try
                        {
                            _directoryDevice._EndSelectFormat(result);
                            _directoryDevice._BeginActivate(_beginActivateComplete);
                            auto.Detach();                            
                        }
                        catch { }

                        return 0;
                    }
                };

                // With no quality setting, activation starts directly. Otherwise the named range's
                // Minimum and Maximum are selected first, and activation follows from the format
                // callback.
                string qualityName = camera.getCSharpProperty("qualitysetting");
                if (string.IsNullOrEmpty(qualityName))
                {
                    _directoryDevice._BeginActivate(_beginActivateComplete);
                }
                else
                {
                    List<DirectoryLib.Model.QualityRange> qualityRanges = _directoryDevice.GetQualityRanges();
                    // Name matching ignores case; if nothing matches, creation reports failure.
                    QualityRange qr = qualityRanges.Where(x => x.Name.ToLowerInvariant() == qualityName.ToLowerInvariant()).FirstOrDefault();
                    if (qr == null)
                    {
                        return;
                    }
                    _directoryDevice._BeginSelectFormat(qr.Minimum, qr.Maximum, _beginInitializeComplete);
                }

                // Reached only after a Begin call returned; detaching leaves the single count to
                // the async callback. If a Begin call throws, this is skipped, so disposal reports
                // failure before the exception propagates.
                autoCoCreate.Detach();
            }
        }

        /// <summary>
        /// True when no device was given at construction or after shutdown has taken it.
        /// </summary>
        public bool getError()
        {
            if (_directoryDevice == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty string while a device is held.
        /// </summary>
        public void getStatusMessage(out string message)
        {
            message = String.Empty;
            if (_directoryDevice == null)
            {
                message = "Device not connected";
            }
        }

        public void setRecording(bool start, Guid sessionGuid, string pathAndFile, FnRecording cbComplete)
        {
            if (start)
            {
                StartRecording(sessionGuid, pathAndFile, cbComplete);                
            }
            else
            {
                StopRecording(sessionGuid, pathAndFile, cbComplete);
            }
        }

        private void StartRecording (Guid sessionGuid, string pathAndFile, FnRecording cbComplete)
        {
            // This check comes before the semaphore wait, so with no device cbComplete is never
            // invoked.
            if (_directoryDevice == null)
                return;

            AutoComplete<bool>.FnComplete fnComplete = (success, result) =>
            {
                if (cbComplete != null)
                {
                    cbComplete(null, success ? result : false);
                }
            };

            JalderiaAsyncCallback.tFnOnComplete fnEndStartRecording = null;

            // Result stays false unless _EndStartRecording returns normally in the callback.
            using (AutoComplete<bool> autoStartRecoring = AutoComplete<bool>.Wait(_apartment, fnComplete))
            {
                autoStartRecoring.Result = false;                               

                FileInfo file = new FileInfo(pathAndFile);

                // Ensures the target file's folder exists before the device is asked to write
                // there.
                file.Directory.Create();

                _directoryDevice._BeginStartRecording(pathAndFile,
                    fnEndStartRecording ?? (fnEndStartRecording = (IResult result) =>
                    {
                        using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoStartRecoring))
                        {
                            try
                            {
                                _directoryDevice._EndStartRecording(result);
                                auto.Result = true;
                            }
                            catch { }
                            return 0;
                        }
                    }));
                // Hands completion to the recording callback; if _BeginStartRecording throws,
                // disposal reports false instead.
                autoStartRecoring.Detach();
            }
        }

        private void StopRecording(Guid sessionGuid, string pathAndFile, FnRecording cbComplete)
        {
            AutoComplete<bool>.FnComplete fnComplete = (success, result) =>
            {
                if (cbComplete != null)
                {
                    cbComplete(null, success ? result : false);
                }
            };

            JalderiaAsyncCallback.tFnOnComplete fnEndStopRecording = null;
            // Here the device check follows the wait, so with no device the wrapper still disposes
            // and cbComplete gets false.
            using (AutoComplete<bool> autoStopRecording = AutoComplete<bool>.Wait(_apartment, fnComplete))
            {
                autoStopRecording.Result = false;

                if (_directoryDevice == null)
                    return;

                _directoryDevice._BeginStopRecording(
                    fnEndStopRecording ?? (fnEndStopRecording = (IResult result) =>
                    {
                        using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoStopRecording))
                        {
                            try
                            {
                                _directoryDevice._EndStopRecording(result);
                                auto.Result = true;
                            }
                            catch { }
                            return 0;
                        }
                    })
                    );
                // From here the stop callback's attached wrapper owns the final decrement and the
                // semaphore release.
                autoStopRecording.Detach();
            } 
        }

        /// <summary>
        /// Takes the slot and gives it straight back: Result true, count 1 to 0. fnCallback
        /// therefore runs only after every earlier operation has released the slot, or after the
        /// 10-second wait gives up; it is called either way.
        /// </summary>
        public void Synchronize(FnComplete fnCallback)
        {        
            AutoComplete<bool>.FnComplete fnComplete = (success, result) =>
            {
                if (fnCallback != null)
                {
                    fnCallback();
                }
            };

            using (AutoComplete<bool> autoSynchronize = AutoComplete<bool>.Wait(_apartment, fnComplete))
            {
                autoSynchronize.Result = true;
            }
        }

        public void Shutdown(FnComplete fnCloseComplete)
        {
            DoShutdown(fnCloseComplete);            
        }
        private void DoShutdown(FnComplete fnCloseComplete)
        {
            AutoComplete<bool>.FnComplete fnComplete = (success, result) =>
            {
                if (fnCloseComplete != null)
                {
                    fnCloseComplete();
                }
            };

            JalderiaAsyncCallback.tFnOnComplete fnEndStopRecording = null;

            // fnCloseComplete ignores success and result, so it is called whether the stop and
            // deactivate steps succeed or not.
            using (AutoComplete<bool> autoShutdown = AutoComplete<bool>.Wait(_apartment, fnComplete))
            {
                IDirectoryDevice directoryDevice = null;
                // Takes the device out under the lock, so later operations see null even while
                // this shutdown is still running.
                lock (_directoryDeviceLock)
                {
                    directoryDevice = _directoryDevice;
                    _directoryDevice = null;
                }
                if (directoryDevice == null) return;

                // Final step: Result is set to true even when _EndDeactivate throws, then disposal
                // frees the slot.
                JalderiaAsyncCallback.tFnOnComplete deactivateComplete = (IResult result) =>
                {
                    using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoShutdown))
                    {
                        try
                        {
                            directoryDevice._EndDeactivate(result);                          
                        }
                        catch { }
                        auto.Result = true;
                    }
                    return 0;
                };


                // Errors ending the recording are ignored so deactivation is still attempted. The
                // wrapper detaches only if _BeginDeactivate returned; otherwise its disposal
                // completes the shutdown here.
                fnEndStopRecording = (IResult result) =>
                {
                    using (AutoComplete<bool> auto = AutoComplete<bool>.Attach(autoShutdown))
                    {
                        try
                        {
                            directoryDevice._EndStopRecording(result);                           
                        }
                        catch { }
                        
                        bool fSuccess = false;
                        try
                        {
                            directoryDevice._BeginDeactivate(deactivateComplete);
                            fSuccess = true;
                        }
                        catch { }

                        if (fSuccess)
                        {
                            auto.Detach();
                        }

                        return 0;
                    }
                };            
            
                bool success = false;

                try
                {
                    directoryDevice._BeginStopRecording(fnEndStopRecording);
                    success = true;
                }           
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Detaching only after a successful Begin call means a throw leaves the outer
                    // wrapper to complete the shutdown as it leaves the using block.
                    if (success)
                    {
                        autoShutdown.Detach();
                    }
                }
            }

        }

        public void Subscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus, FnCreationComplete fnComplete, EventHandler fnDisposed)
        {
            throw new NotImplementedException();
        }

        public void UnSubscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the major type from the held device's metadata.
        /// </summary>
        public Guid PrimaryType()
        {
            return _directoryDevice.MetaData.MajorType;
        }

        public Guid SecondaryType()
        {
            return _directoryDevice.MetaData.SubType;
        }

        public byte[] PrivateData()
        {
            return _directoryDevice.PrivateData;
        }

        public int GetFrameCount()
        {
            return 0;
        }

        public int GetOnFrameSubscriberCount()
        {
            return 0;
        }

        /// <summary>
        /// Blocks until the close callback signals, but gives up after 10 seconds. DoShutdown
        /// itself may first wait up to 10 seconds for the slot, so this call can take about 20
        /// seconds in total.
        /// </summary>
        public void Dispose()
        {            
            ManualResetEvent complete = new ManualResetEvent(false);

            FnComplete fnComplete = () =>
            {
                complete.Set();
            };

            DoShutdown(fnComplete);
            complete.WaitOne(10000);
        }
    }
}
