namespace Dramevan.Web.Helpers.CustomEventArgs
{
    using System;
    using Dramevan.Web.Service.Messages;

    /// <summary>
    /// Event arguments for error messages.
    /// </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the errormessage.
        /// </summary>
        /// <value>
        /// The errormessage.
        /// </value>
        public ErrorMessage ErrorMessage { get; set; }
    }
}
