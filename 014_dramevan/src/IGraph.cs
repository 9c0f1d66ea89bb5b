/*
 * Declares the graph contract that callers use, and the callback types through which it reports
 * creation results, plain completion and recording outcomes.
 */
using System;
using dramevanWorkerManager.Media;

namespace dramevan
{
    public delegate void FnCreationComplete(IGraph g, bool success);
    public delegate void FnComplete();
    /// <summary>
    /// In Graph the source is null when the graph had none at the time of the call.
    /// </summary>
    public delegate void FnRecording(MediaSource g, bool success);

    public interface IGraph: IDisposable
    {
        bool getError();
        void getStatusMessage(out String message);

        /// <summary>
        /// The outcome arrives later through cbComplete; in Graph, a failed start or stop also
        /// disposes the graph.
        /// </summary>
        void setRecording(bool start, Guid sessionGuid, String pathAndFile, FnRecording cbComplete);
         
        void Shutdown(FnComplete fnCloseComplete);
        void Synchronize(FnComplete fnComplete);

        void Subscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus, FnCreationComplete fnComplete, EventHandler fnDisposed);
        void UnSubscribe(MediaSource.tFnOnFrame fnOnFrame, MediaSource.tFnOnStatus fnOnstatus);

        Guid PrimaryType();
        Guid SecondaryType();
        byte [] PrivateData();

        int GetFrameCount();
        int GetOnFrameSubscriberCount();
    }
}
