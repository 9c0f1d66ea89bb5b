/*
 * Forwards the programs' info and error messages to ElteNoPublic.Tools.Log.
 */
using System;

namespace Zalrevel.Startup
{
    /// <summary>The programs' log, kept by ElteNoPublic.Tools.Log.</summary>
    public static class Log
    {
        public static void Info(string message)
        {
            ElteNoPublic.Tools.Log.Info(message);
        }

        public static void Error(string message)
        {
            ElteNoPublic.Tools.Log.Error(message);
        }

        public static void Error(Exception exception, string message)
        {
            // The exception's text follows the message after a colon, as in "Saving: " followed by
            // the exception.
            Error(message + ": " + exception);
        }
    }
}
