/*
 * Test-session model holding a session id and a caller id. The constructor gets the session id
 * from the simulation manager resolved through the Unity container, then sets the caller id.
 * UpdateCallerID parses a GUID from the current user's registry and falls back to a fresh random
 * GUID on any failure.
 */
namespace Dramevan.Web.ViewModel
{
    using System;
    using Dramevan.Web.Helpers;
    using Unity;
    using Microsoft.Win32;

    public class SessionTestModel
    {
        bool useLLEAPCallerId;

        public Guid SessionId { get; set; }
        public Guid CallerId { get; set; }

        /// <summary>
        /// If false, we take the Caller ID from Registry value "SimViewCallerId". If true, we generate a new one randomly
        /// </summary>
        public bool UseLLEAPCallerId
        {
            get { return useLLEAPCallerId; }
            set
            {
                if(useLLEAPCallerId == value) return;
                useLLEAPCallerId = value;
            }
        }

        public SessionTestModel()
        {
            SessionId = Bootstrapper.Container.Resolve<ISimulationManager>().GetSimulationId();
            // UseLLEAPCallerId is still false at this point, so construction always tries the
            // registry; setting the flag later leaves CallerId unchanged until UpdateCallerID runs
            // again.
            UpdateCallerID();
        }

        public void UpdateCallerID()
        {
            // initiate constants
            string zalrevelSimview = "HKEY_CURRENT_USER\\Software\\Zalrevel Medical\\SimView";
            string registryCaller = "SimViewCallerId";

            Guid newCallerId = Guid.NewGuid();

            if (!UseLLEAPCallerId)
            {
                try
                {
                    // A missing value yields null and new Guid(null) throws, as does a malformed
                    // string; both cases land in the catch.
                    newCallerId = new Guid(Registry.GetValue(zalrevelSimview, registryCaller, null) as string);
                }
                catch
                {
                    newCallerId = Guid.NewGuid();
                }
            }

            CallerId = newCallerId;
        }
    }
}
