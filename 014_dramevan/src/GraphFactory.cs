/*
 * Builds a graph for a camera, first writing a session name into the camera's properties, and for
 * some camera types a channel as well. The camera's type property picks the path. hikvision gets a
 * fixed session name and a channel derived from channel_plus_one. Any other type gets a session
 * name built from its type, display name and id. The shared lock serializes type-based creation,
 * which keeps the fallback session counter unique.
 */
using System;


namespace dramevan
{
    public abstract class GraphFactory
    {
        protected static object _lock = new object();

        /// <summary>
        /// Serialized by _lock, which also guards the counter that SetDefaultSessionId increments.
        /// </summary>
        public static IGraph CreateGraph(Camera camera, FnCreationComplete pCreationComplete)
        {
            lock(_lock)
            {
                string type = camera.getCSharpProperty("type");
                string devicetype = camera.getCSharpProperty("devicetype");

                switch (type)
                {
                    case "hikvision":
                        return CreateGraphHikVision(camera, pCreationComplete);

                    default:
                        return CreateGraphDefault(camera, pCreationComplete);
                }
            }
        }

        /// <summary>
        /// Skips the type-based choice and the session-name setup entirely.
        /// </summary>
        public static IGraph CreateGraph(Camera camera, FnCreationComplete pCreationComplete, DirectoryLib.IDirectoryDevice directoryDevice)
        {
            return CreateDirectoryDeviceGraph(camera, pCreationComplete, directoryDevice);

        }

        #region Default factory objects

        /// <summary>
        /// Fallback session number for cameras without an id; it goes up on each use and is never
        /// reset.
        /// </summary>
        private static UInt32 _defaultSessionId = 0;

        private static IGraph CreateGraphDefault(Camera camera, FnCreationComplete pCreationComplete)
        {
            SetDefaultSessionId(camera);
            return new Graph(camera, pCreationComplete);
        }

        /// <summary>
        /// Factory function to video graph for a directory structure as the source
        /// </summary>
        private static IGraph CreateDirectoryDeviceGraph(Camera camera, FnCreationComplete pCreationComplete, 
            DirectoryLib.IDirectoryDevice directoryDevice)
        {
             return new DirectoryGraph(camera, pCreationComplete, directoryDevice);
        }

        /// <summary>
        /// For example, channel_plus_one "3" sets channel to "2". A missing or non-numeric value
        /// leaves channel as it was.
        /// </summary>
        private static IGraph CreateGraphHikVision(Camera camera, FnCreationComplete pCreationComplete)
        {
            string ses = "hikvision";
            camera.setProperty("session_name", ses);

            // Actual channel is channel plus 1
            string ch = camera.getCSharpProperty("channel_plus_one");
            int channelPlusOne = -1;
            int actualChannel = -1;
            bool r =  int.TryParse(ch, out channelPlusOne);
            if (r == true)
            {
                actualChannel = (channelPlusOne - 1);
                camera.setProperty("channel", actualChannel.ToString());
            }

            return new Graph(camera, pCreationComplete);
        }

        /// <summary>
        /// For example, type "rtsp", display name "Lobby" and id "17" give "rtsp/Lobby/17". With no
        /// id the counter is used instead, giving "rtsp/Lobby/0" and then "rtsp/Lobby/1" for the
        /// next such camera.
        /// </summary>
        private static void SetDefaultSessionId(Camera camera)
        {
            string type = camera.getCSharpProperty("type");
            string name = camera.getCSharpProperty("display_name");
            string id = camera.getCSharpProperty("id");

            // Without an id, a counter shared by all graphs keeps the session name unique
            string sessionId = "";
            if ( (id == null) || (id.Length == 0) )
            {
                sessionId = string.Format("{0}/{1}/{2}", new object[] { type, name, _defaultSessionId++ }); 
            }
            else
            {
                sessionId = string.Format("{0}/{1}/{2}", new object[] { type, name, id });
            }

            camera.setProperty("session_name", sessionId);
        }

        #endregion

    }

    
}
