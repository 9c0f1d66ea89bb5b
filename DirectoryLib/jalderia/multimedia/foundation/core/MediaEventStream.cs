using System;

namespace jalderia.multimedia.foundation.core
{
    /// <summary>
    /// The events a media event stream reports to its callbacks.
    /// </summary>
    public enum tMediaStreamEvents
    {
    }

    /// <summary>
    /// Receives the events of a media event stream; payload carries the event's data (for sample
    /// events, the samples). Returns 0 (S_OK) when handled.
    /// </summary>
    public interface IMediaEventStreamCallback
    {
        int OnEvent(IMediaEventStream stream, tMediaStreamEvents evt, Interop.Core.BaseInterface payload, IntPtr pCookie);
    }

    /// <summary>
    /// A device's live stream of media events.
    /// </summary>
    public interface IMediaEventStream
    {
        void AddCallback(IMediaEventStreamCallback callback);
        void RemoveCallback(IMediaEventStreamCallback callback);
    }
}
