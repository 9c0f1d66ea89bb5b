using System;

namespace Dramevan.Web.JsonModel
{
    /// <summary>
    /// Error body for clients; Id is one of the WebFaultExceptions values and TextKey selects
    /// display text.
    /// </summary>
    public class WebFaultExceptionMessage
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// TextKey
        /// </summary>
        public string TextKey { get; set; }
    }
}
