/*
 * Drives pan, tilt, zoom and preset commands on network cameras over HTTP. Each call loads the
 * device and reads a URL template stored under a tag in its properties. Preset calls put an
 * escaped name in place of {NAME}. CommandCamera fills in the ip property and sends a GET with the
 * device's stored credentials. A missing camera, command or credential means no request is sent,
 * and request errors come back as text rather than exceptions.
 */
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Dramevan.Web.Helpers
{
    public class CameraManager : ICameraManager
    {
        private IUnitOfWork _unitOfWork;
        public CameraManager(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }
        /// <summary>
        /// The same pattern as the other movement calls: an unknown id or a missing command tag
        /// sends nothing.
        /// </summary>
        public void PanLeft(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_panleft"));
        }

        public void PanRight(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_panright"));
        }

        public void TiltUp(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_tiltup"));
        }

        public void TiltDown(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_tiltdown"));
        }

        public void ZoomIn(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_zoomin"));
        }

        public void ZoomOut(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
                CommandCamera(camera, GetCommand(camera, "command_zoomout"));
        }

        public void PTZCameraSetPreset(int cameraid, string presetname)
        {
            var camera = GetCamera(cameraid);
            if (camera != null && !string.IsNullOrEmpty(presetname))
            {
                // Escaping keeps names with spaces or symbols valid in the URL; "Front Door"
                // becomes "Front%20Door".
                CommandCamera(camera, GetCommand(camera, "command_setpreset").Replace("{NAME}", Uri.EscapeDataString(presetname)));
            }
        }

        public void PTZCameraRemovePreset(int cameraid, string presetname)
        {
            var camera = GetCamera(cameraid);
            if (camera != null && !string.IsNullOrEmpty(presetname))
            {
                CommandCamera(camera, GetCommand(camera, "command_removepreset").Replace("{NAME}", Uri.EscapeDataString(presetname)));
            }
        }

        public void PTZGotoPosition(int cameraid, string presetname)
        {
            var camera = GetCamera(cameraid);
            if (camera != null && !string.IsNullOrEmpty(presetname))
            {
                CommandCamera(camera, GetCommand(camera, "command_gotoposition").Replace("{NAME}", Uri.EscapeDataString(presetname)));
            }
        }

        public List<string> FetchPTZPositions(int cameraid)
        {
            var camera = GetCamera(cameraid);
            if (camera != null)
            {
                return ParsePositions(CommandCamera(camera, GetCommand(camera, "command_fetchpositions")));
            }
            // An unknown camera gives an empty list, so callers never receive null.
            return new List<string>();
        }

        /// <summary>
        /// Returns the camera's response body, or an empty string when there is no command or a
        /// required property is missing.
        /// </summary>
        private string CommandCamera(Dramevan.Poco.Device camera, string command)
        {
            if (!string.IsNullOrEmpty(command))
            {
                var userauth = GetCameraProperty(camera, "user_name");
                var passauth = GetCameraProperty(camera, "user_password");
                var ipaddress = GetCameraProperty(camera, "ip");

                if (userauth != null && passauth != null && ipaddress != null)
                {
                    // The template's {0} receives the ip value through string.Format, so any other
                    // literal braces in a stored template must be doubled.
                    return WRequest(string.Format(command, ipaddress.Value.ToString()), "GET", string.Empty,
                        new System.Net.NetworkCredential(userauth.Value, passauth.Value));
                }
            }

            return string.Empty;
        }

        private Dramevan.Poco.Device GetCamera(int cameraid)
        {
            // Null for an unknown id; every caller checks for null before reading properties.
            var device = _unitOfWork.Device.Get(x => x.Id == cameraid, null, "DeviceProperties").FirstOrDefault();
            return device;
        }

        /// <summary>
        /// Keeps the text after the first '=' on each line. For example, "a=Door", "b=" and "x"
        /// give ["Door"], and "c=p=q" gives "p=q".
        /// </summary>
        private List<string> ParsePositions(string positions)
        {
            var present = new List<string>();
            if (!string.IsNullOrEmpty(positions))
            {
                using (StringReader reader = new StringReader(positions))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("="))
                        {
                            var mm = line.Substring(line.IndexOf("=") + 1);
                            if (!string.IsNullOrEmpty(mm))
                            {
                                present.Add(mm);
                            }
                        }
                    }
                }
            }

            return present;
        }

        private string GetCommand(Dramevan.Poco.Device camera, string commandid)
        {
            // When a tag appears more than once, the first match wins; no match yields an empty
            // string, which CommandCamera treats as no command.
            var command = camera.DeviceProperties.Where(x => x.Tag == commandid).FirstOrDefault();
            if (command != null)
            {
                return command.Value;
            }
            return string.Empty;
        }

        private static DeviceProperty GetCameraProperty(Dramevan.Poco.Device camera, string tag)
        {
            var p = camera.DeviceProperties.Where(x => x.Tag == tag).FirstOrDefault();
            return p;
        }

        /// <summary>
        /// Sends with a 60-second timeout and follows redirects. Only a 200 OK body is returned.
        /// Any exception, including an error status, which GetResponse reports as a WebException,
        /// becomes "An error occurred: " plus its message.
        /// </summary>
        private static string WRequest(String URL, String method, String postData, ICredentials credentials)
        {
            string responseData = "";
            try
            {
                HttpWebRequest hwrequest = (HttpWebRequest)WebRequest.Create(URL);
                hwrequest.Accept = "*/*";
                hwrequest.AllowAutoRedirect = true;
                hwrequest.UserAgent = "http_requester/0.1";
                hwrequest.Timeout = 60000;
                hwrequest.Method = method;
                hwrequest.Credentials = credentials;
                // The form body is written only for POST, and ContentLength is set before the
                // request stream is opened.
                if (hwrequest.Method == "POST")
                {
                    hwrequest.ContentType = "application/x-www-form-urlencoded";
                    ASCIIEncoding encoding = new ASCIIEncoding();
                    byte[] data = encoding.GetBytes(postData);
                    hwrequest.ContentLength = data.Length;
                    Stream stream = hwrequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                HttpWebResponse hwresponse = (HttpWebResponse)hwrequest.GetResponse();
                if (hwresponse.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Stream responseStream = hwresponse.GetResponseStream();
                    StreamReader reader = new StreamReader(responseStream);
                    responseData = reader.ReadToEnd();
                }
                hwresponse.Close();
            }
            catch (Exception e)
            {
                responseData = "An error occurred: " + e.Message;
            }

            return responseData;
        }
    }
}
