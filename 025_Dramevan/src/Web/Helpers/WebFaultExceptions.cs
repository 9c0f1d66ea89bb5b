/*
 * Holds fixed GUIDs that identify the web layer's fault conditions, such as session, recording,
 * simulation lookup, multipart and SCX errors, so callers can match a fault by id instead of by
 * message text.
 */
using System;

namespace Dramevan.Web.Helpers
{
    public class WebFaultExceptions
    {
        /// <summary>
        /// The general case, which carries an exception's message rather than one specific
        /// condition.
        /// </summary>
        public static Guid ExceptionMessage = new Guid("0dec05de-623f-11e3-bf13-d231feb1dc81");
        public static Guid SessionAlreadyStarted = new Guid("a107626c-61a6-11e3-bf13-d231feb1dc81");
        public static Guid SessionStartedFromAnotherCallerId = new Guid("a10765dc-61a6-11e3-bf13-d231feb1dc81");
        public static Guid NoActiveSession = new Guid("a10767ee-61a6-11e3-bf13-d231feb1dc81");
        public static Guid SessionIdNotMatchingCurrentSession = new Guid("a10769e2-61a6-11e3-bf13-d231feb1dc81");
        public static Guid RecordingAlreadyStarted = new Guid("a1076bd6-61a6-11e3-bf13-d231feb1dc81");
        public static Guid DiskSpaceToLowOnStart = new Guid("a1076dc0-61a6-11e3-bf13-d231feb1dc81");
        public static Guid SimulationIdOrSSXPathNotDefined = new Guid("0dec09da-623f-11e3-bf13-d231feb1dc81");
        public static Guid CouldNotFindSimulationCatalog = new Guid("0debffbc-623f-11e3-bf13-d231feb1dc81");
        public static Guid CouldNotFindSimulation = new Guid("0debfc42-623f-11e3-bf13-d231feb1dc81");
        public static Guid MultipartNotSupported = new Guid("0debf8b4-623f-11e3-bf13-d231feb1dc81");
        public static Guid CouldNotFindSSX = new Guid("0debf594-623f-11e3-bf13-d231feb1dc81");

        public WebFaultExceptions()
        {
        }
    }
}
