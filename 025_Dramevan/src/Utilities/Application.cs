using System;

namespace Dramevan.Utilities
{
    /// <summary>Reports exceptions that no caller can handle (background stream work) to whoever listens.</summary>
    public static class Application
    {
        public static event EventHandler<UnhandledExceptionEventArgs> UnhandledExceptionRaised;

        public static void UnhandledException(Exception exception)
        {
            System.Diagnostics.Trace.WriteLine("Unhandled: " + exception);
            UnhandledExceptionRaised?.Invoke(null, new UnhandledExceptionEventArgs(exception, false));
        }
    }
}
