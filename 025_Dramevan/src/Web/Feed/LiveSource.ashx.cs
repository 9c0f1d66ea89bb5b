using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Dramevan.Web.Feed
{
    /// <summary>
    /// The live feed of one device to the player, Feed/LiveSource.ashx?source=..&amp;cameraid=..[&amp;devicetype=..&amp;usb_device_id=..]
    /// &amp;action=start|stop&amp;id=(the player's reader id). Start streams until the source closes or the player stops
    /// the same id: a USB device named by its directory id streams from the device directory (DirectoryStream), any
    /// other device from its graph (GraphStream).
    /// </summary>
    public class LiveSource : IHttpAsyncHandler
    {
        private static readonly Dictionary<string, Tuple<IStreamSource, IAsyncResult>> _sources = new Dictionary<string, Tuple<IStreamSource, IAsyncResult>>();

        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback callback, object state)
        {
            var query = context.Request.QueryString;
            string id = query["id"];
            switch (query["action"])
            {
                case "start":
                    var streamer = new HttpResponseStreamer(context, callback, state, 1);
                    string usbDevice = query["usb_device_id"];
                    bool directory = "usb".Equals(query["devicetype"], StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(usbDevice);
                    IStreamSource source = directory ? (IStreamSource)new DirectoryStream() : new GraphStream();
                    lock (_sources) _sources[id] = Tuple.Create(source, (IAsyncResult)streamer);
                    source.Connect(directory ? usbDevice : query["cameraid"], streamer);
                    return streamer;
                case "stop":
                    Tuple<IStreamSource, IAsyncResult> started;
                    lock (_sources) _sources.TryGetValue(id, out started);
                    if (started != null) started.Item1.Close();
                    var stopped = new Utilities.AsyncResult(callback, state);
                    stopped.Complete();
                    return stopped;
            }
            throw new InvalidOperationException(query["action"]);
        }

        public void EndProcessRequest(IAsyncResult result)
        {
            lock (_sources)
                foreach (var ended in _sources.Where(s => s.Value.Item2 == result).ToList()) _sources.Remove(ended.Key);
            Utilities.AsyncResult.GetResult(result);
        }

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            throw new NotSupportedException();
        }
    }
}
