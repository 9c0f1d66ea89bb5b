namespace jalderia.concurrency
{
    /// <summary>
    /// The outcome of an asynchronous Begin call. It is handed to the completion callback, which
    /// passes it on to the matching End call; the End call throws if the operation failed.
    /// </summary>
    public interface IResult
    {
    }

    public static class JalderiaAsyncCallback
    {
        /// <summary>
        /// Completion callback of an asynchronous Begin call; returns 0 (S_OK) when handled.
        /// </summary>
        public delegate int tFnOnComplete(IResult result);
    }
}
