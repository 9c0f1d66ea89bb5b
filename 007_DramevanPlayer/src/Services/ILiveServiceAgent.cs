namespace DramevanPlayer.Services
{
    using System;
    using System.Collections.Generic;

    using DramevanPlayer.LiveDataService;

    /// <summary>The agent that follows the live recording state.</summary>
    public interface ILiveServiceAgent
    {
        /// <summary>Gets the available cameras.</summary>
        IObservable<List<Device>> Cameras { get; }

        /// <summary>Gets whether a recording is running.</summary>
        IObservable<bool> IsRecording { get; }

        /// <summary>Gets the id of the current simulation.</summary>
        IObservable<Guid> CurrentSimulationId { get; }

        /// <summary>Gets the error messages.</summary>
        IObservable<string> ErrorMessage { get; }

        /// <summary>Gets the elapsed recording time.</summary>
        IObservable<TimeSpan> RecordingElapsed { get; }

        /// <summary>
        /// Raised when the displayed content should be updated.
        /// </summary>
        event EventHandler UpdateHtml;

        /// <summary>
        /// Stops following the live recording state.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Starts following the live recording state, which feeds the observables above.
        /// </summary>
        void Connect();
    }
}
