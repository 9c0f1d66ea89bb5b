// Stand-in for the Hammock REST client: the request/response types, the asynchronous BeginRequest over
// HttpWebRequest (cookies kept in the client's container) and the JSON deserializer the player calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using Hammock.Web;

namespace Hammock.Web
{
    public enum WebMethod { Get, Post, Put, Delete, Head, Options }
}

namespace Hammock
{
    public delegate void RestCallback(RestRequest request, RestResponse response, object userState);

    public class RestRequest
    {
        public string Path { get; set; }
        public WebMethod Method { get; set; } = WebMethod.Get;
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public byte[] PostContent { get; private set; }
        public void AddHeader(string name, string value) { Headers[name] = value; }
        public void AddPostContent(byte[] content) { PostContent = content; }
    }

    public class RestResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public string Content { get; set; } = "";
        public string ContentType { get; set; } = "";
        public Exception InnerException { get; set; }
    }

    public class RestClient
    {
        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Both overloads return nothing here; Hammock's return an IAsyncResult.
        /// </summary>
        public void BeginRequest(RestRequest request) { BeginRequest(request, null); }

        public void BeginRequest(RestRequest request, RestCallback callback)
        {
            // The request's Path is used as the whole URL; Hammock joins the client's Authority to
            // the request's Path.
            var web = (HttpWebRequest)WebRequest.Create(request.Path);
            web.Method = request.Method.ToString().ToUpperInvariant();
            web.CookieContainer = CookieContainer;
            foreach (var h in request.Headers)
            {
                if (h.Key.Equals("Accept", StringComparison.OrdinalIgnoreCase)) web.Accept = h.Value;
                else if (h.Key.Equals("Content-type", StringComparison.OrdinalIgnoreCase)) web.ContentType = h.Value;
                else web.Headers[h.Key] = h.Value;
            }
            if (request.PostContent != null || request.Method == WebMethod.Post || request.Method == WebMethod.Put)
            {
                var body = request.PostContent ?? new byte[0];
                web.BeginGetRequestStream(ar =>
                {
                    try { using (var s = web.EndGetRequestStream(ar)) s.Write(body, 0, body.Length); }
                    catch (WebException ex) { callback?.Invoke(request, ToResponse(ex.Response as HttpWebResponse, ex), null); return; }
                    GetResponse(web, request, callback);
                }, null);
            }
            else GetResponse(web, request, callback);
        }

        private static void GetResponse(HttpWebRequest web, RestRequest request, RestCallback callback)
        {
            web.BeginGetResponse(ar =>
            {
                RestResponse response;
                try { response = ToResponse((HttpWebResponse)web.EndGetResponse(ar), null); }
                catch (WebException ex) { response = ToResponse(ex.Response as HttpWebResponse, ex); }
                // The callback's state is always null here; Hammock passes on the userState given
                // to its BeginRequest.
                callback?.Invoke(request, response, null);
            }, null);
        }

        private static RestResponse ToResponse(HttpWebResponse web, Exception error)
        {
            var response = new RestResponse { InnerException = error, StatusDescription = error?.Message };
            if (web == null) return response;
            using (web)
            using (var reader = new StreamReader(web.GetResponseStream(), Encoding.UTF8))
            {
                response.StatusCode = web.StatusCode;
                response.StatusDescription = web.StatusDescription;
                response.ContentType = web.ContentType ?? "";
                response.Content = reader.ReadToEnd();
            }
            return response;
        }
    }
}

namespace Hammock.Serialization
{
    public class HammockDataContractJsonSerializer
    {
        public T Deserialize<T>(RestResponse response)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(response.Content)))
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
        }
    }
}
