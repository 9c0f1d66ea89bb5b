namespace DramevanPlayer.Helpers
{
    /// <summary>
    /// Collects trace messages locally and publishes them to the client on request.
    /// </summary>
    public interface IDiagnosticsTracer
    {
        /// <summary>
        /// Add shared memory to local shared memory
        /// </summary>
        /// <param name="message"></param>
        void Trace(string message);
        /// <summary>
        /// Publish the shared memory to external shared memory
        /// </summary>
        void PushToClient();

        /// <summary>
        /// Discards the collected trace messages.
        /// </summary>
        void Clear();

        /// <summary>
        /// Records a debug entry with an id, a level, the calling function and its parameters.
        /// </summary>
        void Debug(int id, int level, string function, params string[] parameters);
    }
}
