// Stand-in for the Axis camera API: reads the camera's properties through its HTTP parameter interface
// (http://<host>/axis-cgi/param.cgi?action=list&group=Properties, "name=value" lines, HTTP basic or digest login).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Axis.API
{
    public class AxisAPI
    {
        private readonly string _host, _user, _password;
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public AxisAPI(string host, string user, string password)
        {
            _host = host; _user = user; _password = password;
        }

        public string ModelName => Get("root.Brand.ProdShortName") ?? Get("root.Brand.ProdNbr") ?? "";

        /// <summary>A camera with an image source, and a firmware recent enough to have the properties group.</summary>
        public bool IsCameraSupported => Get("root.Properties.Image.Format") != null;

        public bool IsPTZSupported => Get("root.Properties.PTZ.PTZ") == "yes";

        public List<string> SupportedResolutions => (Get("root.Properties.Image.Resolution") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).ToList();

        /// <summary>Reads the Properties and Brand parameter groups; a camera that does not answer leaves them empty.</summary>
        public void GetProperties()
        {
            var properties = new Dictionary<string, string>();
            foreach (var group in new[] { "Properties", "Brand" })
            {
                var request = WebRequest.Create("http://" + _host + "/axis-cgi/param.cgi?action=list&group=" + group);
                request.Credentials = new NetworkCredential(_user, _password);
                request.Timeout = 5000;
                try
                {
                    using (var response = request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                        {
                            var equals = line.IndexOf('=');
                            if (equals > 0) properties[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                        }
                }
                catch (WebException) { }
            }
            _properties = properties;
        }

        private string Get(string name) => _properties.TryGetValue(name, out var value) ? value : null;
    }
}
