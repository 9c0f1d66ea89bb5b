namespace Dramevan.Web.Utilities
{
    using System;

    /// <summary>
    /// An exception to be thrown by the Silverlight part of dramevan
    /// </summary>
    [Serializable]
    public class SilverlightException : Exception
    {
        /// <summary>
        /// Carries only a message, with no inner exception.
        /// </summary>
        public SilverlightException(string message)
            : base(message)
        {
        }
    }
}
