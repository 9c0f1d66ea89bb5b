/*
 * Client-side proxy for a remote web service. Each public method builds a URL from the host, sends
 * the request asynchronously, and reports the outcome to a caller's callback as a
 * DramevanServiceResult: the status code, the status description, and sometimes a deserialized
 * payload or a date. Two transports are used. A single shared Hammock RestClient carries the
 * session, upload, camera, card-data and user-setting calls to the DramevanWebService base. Raw
 * HttpWebRequest objects carry the catalog, file download and multipart file upload calls to the
 * debrief base. Many URLs get a fresh Guid appended, so no two request URLs are identical.
 * Deserialization failures are logged to the server through App.LogToServer rather than thrown to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Dramevan.Web.Helpers;
using Dramevan.Web.JsonModel;
using DramevanPlayer.Model;
using DramevanPlayer.Utilities;
using Hammock;
using Hammock.Serialization;
using Hammock.Web;

namespace DramevanPlayer.Services
{
    /// <summary>
    /// Proxy using REST requests with JSON messages for client-server interaction
    /// </summary>
    public class DramevanService : IDramevanService
    {
        /// <summary>
        /// The one client used by every Hammock-based call in this class. The CookieContainer
        /// assigned in the constructor lets cookies set by one response be sent again with later
        /// requests made through this client.
        /// </summary>
        private RestClient _restclient;
        /// <summary>
        /// Prepended verbatim to every URL, with no separator added. For example, a host ending in
        /// "/" followed by "DramevanWebService" forms the web service base, so the host value must
        /// already end with whatever separator the appended parts need.
        /// </summary>
        private string _host;
        private HammockDataContractJsonSerializer _serializer;      
        /// <summary>
        /// Static, so it is shared by every instance. It is taken only around deserializing preset
        /// position lists in PTZFetchCameraPositions.
        /// </summary>
        private static object _fetchCameraPositionsLocker = new object();

        /// <summary>
        /// Default URL templates for the debrief service, used only when the matching App setting
        /// is null or empty. {0} receives the simulation activity id; the other placeholders
        /// receive values that are URI-escaped before formatting.
        /// </summary>
        private readonly string _catalogEndpoint = "/getsimulationactivitycatalog?simulationactivityid={0}";
        private readonly string _putEndpoint = "/putsimulationactivityfiles?simulationactivityid={0}&filepath={1}&changedate={2}&newdate={3}";
        private readonly string _getEndpoint = "/getsimulationactivityfile?simulationactivityid={0}&orgpath={1}";

        public DramevanService(string host)
        {            
            _restclient = new RestClient();
            _restclient.CookieContainer = new CookieContainer();
            _serializer = new HammockDataContractJsonSerializer();
            _host = host;
        }
 
        /// <summary>
        /// Example: a host of "H/" gives "H/DramevanWebService". Operation paths such as
        /// "/session_record?..." are appended to this base.
        /// </summary>
        private string DramevanWebServiceUrl { get { return string.Format("{0}DramevanWebService", _host); } }

        /// <summary>
        /// Base for the catalog, file download and file upload calls: the host followed by
        /// App.RelativeUrlEndpoint, with one of the endpoint templates appended afterwards.
        /// </summary>
        private string DramevanDebriefServiceUrl { get { return string.Format("{0}{1}", _host, App.RelativeUrlEndpoint); } }

        /// <summary>
        /// Every Hammock request in this class starts here. It always asks for JSON replies, but
        /// only POST declares a JSON content type, so the PUT in SessionAddFile sends its raw bytes
        /// without that header.
        /// </summary>
        private static RestRequest CreateRequest(WebMethod webmethod)
        {
            var restRequest = new RestRequest();
            restRequest.Method = webmethod;
            restRequest.AddHeader("Accept", "application/json");
            if (webmethod == WebMethod.Post)
            {
                restRequest.AddHeader("Content-type", "application/json");
            }
            return restRequest;
        }

        /// <summary>
        /// Validates that the response content type is "application/json", which is the expected value.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="logException">true if an exception should be logged if the content type is incorrect.</param>
        /// <returns>true if the format is valid</returns>
        private bool ValidateResponseFormat(RestResponse response, bool logException = true)
        {
            // A substring test rather than equality, so a value with parameters such as
            // "application/json; charset=utf-8" still counts as valid.
            if (!response.ContentType.Contains("application/json"))
            {
                if (logException)
                {
                    // The body is HTML-encoded before it goes into the message. Logging is queued
                    // on the UI dispatcher instead of being run inline inside the response
                    // callback.
                    InvalidJsonException ex = new InvalidJsonException("Wrong content type on response: " + HttpUtility.HtmlEncode(response.Content));
                    Deployment.Current.Dispatcher.BeginInvoke(delegate() { App.LogToServer(ex); });
                }
                // Callers treat false as "leave the result at its default". For example, the
                // session methods then pass an empty string as Result, together with the real
                // status code.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts the hostname and username and reports one string. On a 200 JSON reply it is the
        /// deserialized body; on any other JSON reply it is the Message of the fault body; on a
        /// non-JSON reply it stays empty and the mismatch is logged. The callback runs in all three
        /// cases.
        /// </summary>
        public void SessionCreate(Action<DramevanServiceResult<string>> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/session_currentorcreate?checkDiskSpace=true&hostname={0}&username={1}", App.Hostname, App.Username);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                string result = string.Empty;

                if (ValidateResponseFormat(restResponse))
                {
                    if ((int)restResponse.StatusCode == (int)System.Net.HttpStatusCode.OK)
                    {
                        result = _serializer.Deserialize<string>(restResponse);
                    }
                    else
                    {
                        result = _serializer.Deserialize<WebFaultExceptionMessage>(restResponse).Message;
                    }
                }

                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult<string>() { Result = result, ResponseMessage = restResponse.StatusDescription, ResponseCode = (int)restResponse.StatusCode, });
                }
            });
        }

        /// <summary>
        /// Follows the same result rules as SessionCreate, except that a non-JSON reply is not
        /// logged (logException is false). The lic parameter is always sent as -1.
        /// </summary>
        public void SessionRecord(Guid id, string command, Action<DramevanServiceResult<string>> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/session_record?id={0}&command={1}&lic={2}", id.ToString(), command, -1);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                string result = string.Empty;

                if (ValidateResponseFormat(restResponse, false))
                {
                    if ((int)restResponse.StatusCode == (int)System.Net.HttpStatusCode.OK)
                    {
                        result = _serializer.Deserialize<string>(restResponse);
                    }
                    else
                    {
                        result = _serializer.Deserialize<WebFaultExceptionMessage>(restResponse).Message;
                    }
                }

                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult<string>() { Result = result, ResponseMessage = restResponse.StatusDescription, ResponseCode = (int)restResponse.StatusCode, });
                }
            });
        }

        /// <summary>
        /// Sends the whole stream as the PUT body and reports only the status code and description,
        /// with no payload.
        /// </summary>
        public void SessionAddFile(Guid id, string filename, Stream stream, Action<DramevanServiceResult> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Put);
            request.Path = DramevanWebServiceUrl + string.Format("/session_add_file?id={0}&file_name={1}", id.ToString(), filename);
            // The stream is rewound and copied synchronously before the request begins, so all of
            // its content is sent whatever its position was, and it is not read again after this
            // method returns.
            request.AddPostContent(ConvertToByteArray(stream));

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                    });
                }
            });
        }

        /// <summary>
        /// The save flag appears in the query as bool.ToString() produces it, that is "True" or
        /// "False".
        /// </summary>
        public void SessionClose(Guid id, bool save, Action<DramevanServiceResult> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/session_close?id={0}&save={1}", id.ToString(), save.ToString());

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                    });
                }
            });
        }

        /// <summary>
        /// Unlike the session calls, this skips the content-type check. Instead, any exception from
        /// deserializing either the 200 body or the fault body is caught and logged, Result stays
        /// an empty string, and the callback still receives the status.
        /// </summary>
        public void SimulationUpload(Guid id, Action<DramevanServiceResult<string>> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/simulation_upload?id={0}", id.ToString());

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                string result = string.Empty;

                try
                {
                    if ((int)restResponse.StatusCode == (int)System.Net.HttpStatusCode.OK)
                    {
                        result = _serializer.Deserialize<string>(restResponse);
                    }
                    else
                    {
                        result = _serializer.Deserialize<WebFaultExceptionMessage>(restResponse).Message;
                    }
                }
                catch (Exception e)
                {
                    Exception ex = e;
                    Deployment.Current.Dispatcher.BeginInvoke(delegate() { App.LogToServer(ex); });
                }

                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult<string>() { Result = result, ResponseMessage = restResponse.StatusDescription, ResponseCode = (int)restResponse.StatusCode, });
                }
            });
        }

        public void SimulationUploadStatus(Guid id, Action<DramevanServiceResult<UploadInfo>> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/simulation_upload_status?id={0}", id.ToString());

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                // The result starts as done and failed. Any reply that is not a 200 JSON reply
                // therefore reaches the caller as a finished, failed upload; only a 200 JSON body
                // replaces these defaults.
                UploadInfo result = new UploadInfo();
                result.done = true; // finished
                result.failed = true; // default to failed

                if (ValidateResponseFormat(restResponse, true))
                {
                    if ((int)restResponse.StatusCode == (int)System.Net.HttpStatusCode.OK)
                    {
                        result = _serializer.Deserialize<UploadInfo>(restResponse);
                    }
                }

                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult<UploadInfo>() { Result = result, ResponseMessage = restResponse.StatusDescription, ResponseCode = (int)restResponse.StatusCode, });
                }
            });
        }

        /// <summary>
        /// Returns null for a null stream, which leaves the request without body content. Otherwise
        /// it rewinds the input and copies all of it, so the stream must support seeking.
        /// </summary>
        private static byte[] ConvertToByteArray(Stream input)
        {
            if (input == null)
                return null;

            using (MemoryStream ms = new MemoryStream())
            {
                input.Seek(0, SeekOrigin.Begin);
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        #region camera commands

        /// <summary>
        /// Each camera command posts to
        /// "&lt;base&gt;/&lt;command&gt;?id=&lt;cameraid&gt;&amp;&lt;guid&gt;" and starts the
        /// request with no callback, so neither success nor failure is reported to the caller.
        /// </summary>
        public void PanLeft(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "PanLeft");
            _restclient.BeginRequest(request);
        }

        public void PanRight(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "PanRight");
            _restclient.BeginRequest(request);
        }

        public void TiltUp(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "TiltUp");
            _restclient.BeginRequest(request);
        }

        public void TiltDown(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "TiltDown");
            _restclient.BeginRequest(request);
        }

        public void ZoomIn(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "ZoomIn");
            _restclient.BeginRequest(request);
        }

        public void ZoomOut(int cameraid)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "ZoomOut");
            _restclient.BeginRequest(request);
        }

        public void PTZGotoPosition(int cameraid, string presetname)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            // The preset name is URL-encoded, so spaces or '&' in it cannot split the query. It is
            // appended after the Guid item, giving "...?id=2&<guid>&presetname=Door%201" for
            // camera 2 and the name "Door 1".
            request.Path = CreateCameraCommandPath(cameraid, "ptzgotoposition") + string.Format("&presetname={0}", HttpUtility.UrlEncode(presetname));
            _restclient.BeginRequest(request);
        }

        public void PTZCameraSetPreset(int cameraid, string presetname)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "ptzsetpreset") + string.Format("&presetname={0}", HttpUtility.UrlEncode(presetname));
            _restclient.BeginRequest(request);
        }

        public void PTZCameraRemovePreset(int cameraid, string presetname)
        {
            RestRequest request = CreateRequest(WebMethod.Post);
            request.Path = CreateCameraCommandPath(cameraid, "ptzremovepreset") + string.Format("&presetname={0}", HttpUtility.UrlEncode(presetname));
            _restclient.BeginRequest(request);
        }

        /// <summary>
        /// Fetches the preset names for a camera with a GET and always hands the caller a list. The
        /// list is empty when there is no response, when the body is empty or "[]", or when
        /// deserialization throws; in the last case the exception is logged.
        /// </summary>
        public void PTZFetchCameraPositions(int cameraid, Action<List<string>> callbackAction)
        {
            RestRequest request = CreateRequest(WebMethod.Get);
            request.Path = CreateCameraCommandPath(cameraid, "fetchptzpositions");

            RestCallback callback = (restRequest, restResponse, userState) =>
                {
                    List<string> data = new List<string>();

                    if (restResponse != null && restResponse.Content != string.Empty && restResponse.Content != "[]")
                    {
                        // Only one preset list is deserialized at a time, across all instances of
                        // this class.
                        lock (_fetchCameraPositionsLocker)
                        {
                            try
                            {
                                data = _serializer.Deserialize<List<string>>(restResponse);
                            }
                            catch (Exception e) 
                            {                     
                                Exception ex = e;
                                Deployment.Current.Dispatcher.BeginInvoke(delegate() { App.LogToServer(ex); });
                            }
                        }
                    }

                    callbackAction(data);
                };

            _restclient.BeginRequest(request, callback);
        }

        #endregion camera commands

        private string CreateCameraCommandPath(int cameraid, string command)
        {
            // Example: camera 3 with the command "PanLeft" yields "<base>/PanLeft?id=3&" followed
            // by a new Guid string. The Guid stands as a bare query item with no name and makes
            // each URL distinct.
            return DramevanWebServiceUrl + "/" + command + "?id=" + cameraid + "&" + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Reads the catalog for a simulation with a raw GET. An App.CatalogEndpoint override
        /// replaces the default template and must contain {0} for the id. A Guid is appended with
        /// "&amp;", so the template must already hold a query.
        /// </summary>
        public void GetSimulationCatalog(Guid simulationid, Action<DramevanServiceResult<Catalog>> callbackaction)
        {            
            string endpoint = string.IsNullOrEmpty(App.CatalogEndpoint) ? _catalogEndpoint : App.CatalogEndpoint;            
            var uri = new StringBuilder();
            uri.Append(DramevanDebriefServiceUrl);
            uri.AppendFormat(endpoint, simulationid == Guid.Empty ? Guid.Empty : simulationid);
            uri.Append("&" + Guid.NewGuid().ToString());

            var webrequest = (HttpWebRequest)HttpWebRequest.Create(uri.ToString());
            webrequest.Method = "GET";
            webrequest.Accept = "application/json";

            webrequest.BeginGetResponse(delegate(IAsyncResult asyncResult)
            {
                // These defaults remain when the request fails without any server response
                // attached, so the callback then reports ResponseCode 0 and an empty description.
                int responsecode = 0;
                string responsedescription = string.Empty;
                HttpWebResponse httpwebresponse = null;

                try
                {
                    httpwebresponse = (HttpWebResponse)webrequest.EndGetResponse(asyncResult);
                    responsecode = (int)httpwebresponse.StatusCode;
                    responsedescription = httpwebresponse.StatusDescription;
                }
                catch (WebException e)
                {
                    // When a WebException carries the server's response, its status code and
                    // description are reported instead of throwing.
                    HttpWebResponse errorResponse = (HttpWebResponse)e.Response;
                    if (errorResponse != null)
                    {
                        responsecode = (int)errorResponse.StatusCode;
                        responsedescription = errorResponse.StatusDescription;
                    }
                }
                finally
                {
                    if (callbackaction != null)
                    {
                        var result = new DramevanServiceResult<Catalog>();

                        result.ResponseCode = responsecode;
                        result.ResponseMessage = responsedescription;

                        // The body is parsed as a Catalog only for a status of 200. For any other
                        // code, Result stays null, and the caller must check ResponseCode before
                        // using it.
                        if (result.ResponseCode == (int)System.Net.HttpStatusCode.OK)
                        {
                            DataContractJsonSerializer jsonserializer = new DataContractJsonSerializer(typeof(Catalog));
                            // The body is copied into memory first and the network stream is
                            // closed, then the DataContractJsonSerializer reads from the in-memory
                            // copy.
                            result.Result = (Catalog)jsonserializer.ReadObject(Buffered(httpwebresponse.GetResponseStream()));
                        }

                        callbackaction(result);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Builds the download URL and leaves the request and reply handling to the private
        /// overload. The file path is escaped whole, so "a b/c.xml" becomes "a%20b%2Fc.xml" inside
        /// the {1} placeholder.
        /// </summary>
        public void GetSimulationFile(Guid simulationid, string filepath, Action<DramevanServiceResult<Stream>> callbackaction)
        {            
            string endpoint = string.IsNullOrEmpty(App.GetEndpoint) ? _getEndpoint : App.GetEndpoint; 
            var uri = new StringBuilder();
            uri.Append(DramevanDebriefServiceUrl);
            uri.AppendFormat(endpoint, simulationid == Guid.Empty ? Guid.Empty : simulationid, Uri.EscapeDataString(filepath));            
            uri.Append("&" + Guid.NewGuid().ToString());

            GetSimulationFile(callbackaction, uri.ToString());
        }

        /// <summary>
        /// Uploads several files in one multipart POST. simFileNames and content are paired by
        /// index, and the array is sized by simFileNames.Count, so content needs at least that many
        /// streams. A null filePath becomes an empty parameter. Both dates use
        /// DateHelper.DramevanDateFormat and are then escaped.
        /// </summary>
        public void PutSimulationFiles(Guid simulationActivityId, string filePath, List<string> simFileNames, DateTime changeDate, DateTime newDate, List<System.IO.Stream> content, Action<DramevanServiceResult> callbackaction)
        {            
            string endpoint = string.IsNullOrEmpty(App.PutEndpoint) ? _putEndpoint : App.PutEndpoint;             
            var uri = new StringBuilder();
            uri.Append(DramevanDebriefServiceUrl);
            uri.AppendFormat(endpoint, simulationActivityId, filePath == null ? string.Empty : Uri.EscapeDataString(filePath), Uri.EscapeDataString(changeDate.ToString(DateHelper.DramevanDateFormat)), Uri.EscapeDataString(newDate.ToString(DateHelper.DramevanDateFormat)));

            // Ten dashes followed by the current tick count in hex. The same string must be used
            // in the Content-Type header and in the body that HttpUploadHelper builds, which is
            // why it is passed to both.
            var boundaryString = "----------" + DateTime.Now.Ticks.ToString("x");      
            var webrequest = (HttpWebRequest)HttpWebRequest.Create(uri.ToString());
            webrequest.Method = "POST";
            webrequest.Accept = "application/json";
            webrequest.ContentType = "multipart/form-data; boundary=" + boundaryString;

            // build up the uploadFile array, where each element contains one simulation file 
            var uploadFiles = new UploadFile[simFileNames.Count];
            for (int i = 0; i < uploadFiles.Length; ++i)
            {
                uploadFiles[i] = new UploadFile(content[i], simFileNames[i]);
            }

            // The entire multipart body is built in memory before the request stream is opened,
            // with no extra form fields (the dictionary is empty).
            var postContent = HttpUploadHelper.Upload(uploadFiles, new Dictionary<string, string>(), boundaryString);

            // The upload runs in two asynchronous steps: obtain the request stream and write the
            // body, then ask for the response. The request travels as AsyncState into each step.
            webrequest.BeginGetRequestStream(new AsyncCallback(delegate(IAsyncResult asyncResult)
            {
                var request = (HttpWebRequest)asyncResult.AsyncState;
                var newStream = request.EndGetRequestStream(asyncResult);

                newStream.Write(postContent, 0, postContent.Length);
                // Closing the stream completes the body. The response is requested only after
                // that, inside this same callback.
                newStream.Close();

                request.BeginGetResponse(new AsyncCallback(delegate(IAsyncResult postResult)
                {
                    // ChangeDate reported to the caller is the CreatedDate found in the response
                    // metadata. It stays DateTime.MinValue when no metadata is present or the call
                    // fails.
                    DateTime createdDate = DateTime.MinValue;
                    int responseCode = 0;
                    string responseMessage = string.Empty;
                    Stream responseStream = null;
                    HttpWebResponse httpwebresponse = null;
                    HttpWebRequest actualRequest = null;

                    try
                    {
                        actualRequest = (HttpWebRequest)postResult.AsyncState;
                        httpwebresponse = (HttpWebResponse)actualRequest.EndGetResponse(postResult);

                        // The response is buffered so that SimulationFileStreamHelper can first
                        // test for metadata and then read the date from the same in-memory data.
                        responseStream = Buffered(httpwebresponse.GetResponseStream());

                        // Does the stream contain the meta-data containing 'CreatedDate'?
                        if (SimulationFileStreamHelper.ContainsMetaData(responseStream))
                        {
                            createdDate = SimulationFileStreamHelper.ExtractFileDate(responseStream);
                        }

                        responseCode = (int)httpwebresponse.StatusCode;
                        responseMessage = httpwebresponse.StatusDescription;
                    }
                    catch (WebException e)
                    {
                        HttpWebResponse errorResponse = (HttpWebResponse)e.Response;
                        // Returning from inside the catch still runs the finally block, so with no
                        // server response the callback gets code 0, an empty message and
                        // DateTime.MinValue.
                        if (errorResponse == null)
                        {
                            return;
                        }
                        responseCode = (int)errorResponse.StatusCode;
                        responseMessage = errorResponse.StatusDescription;

                        // The error body is read as XML. The text of its first element named
                        // "Message" replaces the status description; if there is no such element,
                        // the description stays as it was.
                        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(e.Response.GetResponseStream()))
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == System.Xml.XmlNodeType.Element &&
                                    reader.Name == "Message")
                                {
                                    responseMessage = reader.ReadElementContentAsString();
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The callback fires before the response streams are closed. It receives
                        // only the code, the message and the date, never the response body itself.
                        if (callbackaction != null)
                        {
                            callbackaction(new DramevanServiceResult()
                            {
                                ResponseCode = responseCode,
                                ResponseMessage = responseMessage,
                                ChangeDate = createdDate
                            });
                        }

                        if (responseStream != null)
                        {
                            responseStream.Close();
                        }

                        if (httpwebresponse != null)
                        {
                            httpwebresponse.Close();
                        }
                    }
                }), asyncResult.AsyncState);
            }), webrequest);
        }

        /// <summary>
        /// The response read into memory and closed, as the browser buffered it: the stream helpers read
        /// it again from its start, and its connection is free for the next call.
        /// </summary>
        private static Stream Buffered(Stream response)
        {
            var buffer = new MemoryStream();
            using (response)
                response.CopyTo(buffer);
            // CopyTo leaves the position at the end, so without this rewind any reader of the
            // returned stream would see no data.
            buffer.Position = 0;
            return buffer;
        }

        /// <summary>
        /// Downloads a file whose response may carry metadata ahead of the file bytes. When
        /// SimulationFileStreamHelper finds that metadata, it supplies both the CreatedDate and the
        /// extracted file stream. Without it, Result stays null even on a 200, so callers must
        /// check Result as well as ResponseCode.
        /// </summary>
        private void GetSimulationFile(Action<DramevanServiceResult<Stream>> callbackaction, string uriPath)
        {
            var webrequest = (HttpWebRequest)HttpWebRequest.Create(uriPath);
            webrequest.Method = "GET";

            webrequest.BeginGetResponse(delegate(IAsyncResult asyncResult)
            {
                DateTime createdDate = DateTime.MinValue;
                int responseCode = 0;
                string responseMessage = string.Empty;
                Stream fileStream = null;
                HttpWebResponse httpwebresponse = null;

                try
                {
                    // The request was passed as the state argument of BeginGetResponse, so
                    // AsyncState is that same HttpWebRequest.
                    var actualRequest = asyncResult.AsyncState as HttpWebRequest;
                    httpwebresponse = actualRequest.EndGetResponse(asyncResult) as HttpWebResponse;

                    Stream responseStream = Buffered(httpwebresponse.GetResponseStream());

                    // Does the stream contain the meta-data containing 'CreatedDate'?
                    if (SimulationFileStreamHelper.ContainsMetaData(responseStream))
                    {
                        createdDate = SimulationFileStreamHelper.ExtractFileDate(responseStream);
                        fileStream = SimulationFileStreamHelper.ExtractFile(responseStream);
                    }

                    responseCode = (int)httpwebresponse.StatusCode;
                    responseMessage = httpwebresponse.StatusDescription;
                }
                catch (WebException e)
                {
                    // When the exception carries no response, the code stays 0 and Result stays
                    // null; the callback in the finally block still reports this.
                    HttpWebResponse errorResponse = (HttpWebResponse)e.Response;
                    if (errorResponse != null)
                    {
                        responseCode = (int)errorResponse.StatusCode;
                        responseMessage = errorResponse.StatusDescription;
                    }
                }
                finally
                {
                    if (callbackaction != null)
                    {
                        callbackaction(new DramevanServiceResult<Stream>()
                        {
                            ResponseCode = responseCode,
                            ResponseMessage = responseMessage,
                            ChangeDate = createdDate,
                            Result = fileStream
                        });
                    }
                }
            }, webrequest);
        }

        /// <summary>
        /// A GET with a Guid query and no check of content type or status. If deserialization
        /// throws, the exception is logged and the caller receives a freshly constructed
        /// CardDataResult rather than null.
        /// </summary>
        public void ImportCPRCardData(Action<DramevanServiceResult<CardDataResult>> callbackaction)
        {
            RestRequest request = CreateRequest(WebMethod.Get);
            request.Path = DramevanWebServiceUrl + "/importcprcarddata?" + Guid.NewGuid().ToString();

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                CardDataResult result = new CardDataResult();
                try
                {
                    result = _serializer.Deserialize<CardDataResult>(restResponse);
                }
                catch (Exception e)
                {
                    Exception ex = e;
                    Deployment.Current.Dispatcher.BeginInvoke(delegate() { App.LogToServer(ex); });
                }

                if (callbackaction != null)
                {
                    callbackaction(new DramevanServiceResult<CardDataResult>() { Result = result, ResponseMessage = restResponse.StatusDescription, ResponseCode = (int)restResponse.StatusCode, });
                }
            });
        }

        #region Save user info
        public void PutSelectedLayout(Action<DramevanServiceResult> callback, string selectedLayoutId, ViewerType type)
        {
            // When App.SimViewInSimManager is set, no request is sent. The callback gets an empty
            // result immediately and synchronously, with ResponseCode left at its default.
            if (App.SimViewInSimManager)
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult());
                }
                return;
            }

            var request = CreateRequest(WebMethod.Post);
            // The ViewerType is formatted with ToString(), so the query carries the enum member's
            // name.
            request.Path = DramevanWebServiceUrl + string.Format("/putSelectedLayout?username={0}&id={1}&type={2}", App.Username, selectedLayoutId, type);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                    });
                }
            });
        }

        /// <summary>
        /// Reads the saved layout id with a POST. Result is null when App.SimViewInSimManager is
        /// set, the deserialized string otherwise, and an empty string if deserialization fails.
        /// </summary>
        public void GetSelectedLayout(Action<DramevanServiceResult<string>> callback, ViewerType type)
        {
            if (App.SimViewInSimManager)
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult<string>() { Result = null });
                }
                return;
            }

            var request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/getSelectedLayout?username={0}&type={1}", App.Username, type);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                string result = string.Empty;

                try
                {
                    result = _serializer.Deserialize<string>(restResponse);
                }
                catch(Exception ex)
                {
                    // Logged directly on the callback thread, unlike the session and camera calls,
                    // which queue logging through the UI dispatcher.
                    App.LogToServer(new Exception("Could not deserialize response from getSelectedLayout", ex));
                }

                if (callback != null)
                {
                    callback(new DramevanServiceResult<string>()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                        Result = result
                    });
                }
            });
        }

        /// <summary>
        /// Same pattern as GetSelectedLayout, keyed by device name instead of viewer type: null in
        /// SimManager mode, an empty string when deserialization fails.
        /// </summary>
        public void GetSelectedVideoStretch(Action<DramevanServiceResult<string>> callback, string deviceName)
        {
            if (App.SimViewInSimManager)
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult<string>() { Result = null });
                }
                return;
            }

            var request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/getSelectedVideoStretch?username={0}&deviceName={1}", App.Username, deviceName);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                string result = string.Empty;

                try
                {
                    result = _serializer.Deserialize<string>(restResponse);
                }
                catch (Exception ex)
                {
                    App.LogToServer(new Exception("Could not deserialize response from getSelectedVideoStretch", ex));
                }

                if (callback != null)
                {
                    callback(new DramevanServiceResult<string>()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                        Result = result
                    });
                }
            });
        }

        /// <summary>
        /// Stores the stretch value for a device; it is skipped, with an immediate empty result, in
        /// SimManager mode. Only the status code and description are reported back.
        /// </summary>
        public void PutSelectedVideoStretch(Action<DramevanServiceResult> callback, string deviceName, string stretch)
        {
            if (App.SimViewInSimManager)
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult());
                }
                return;
            }

            var request = CreateRequest(WebMethod.Post);
            request.Path = DramevanWebServiceUrl + string.Format("/putSelectedVideoStretch?username={0}&deviceName={1}&stretch={2}", App.Username, deviceName, stretch);

            _restclient.BeginRequest(request, (restRequest, restResponse, userState) =>
            {
                if (callback != null)
                {
                    callback(new DramevanServiceResult()
                    {
                        ResponseCode = (int)restResponse.StatusCode,
                        ResponseMessage = restResponse.StatusDescription,
                    });
                }
            });
        }
        #endregion Save user info
    }
}
