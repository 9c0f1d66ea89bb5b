using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DramevanPlayer.Services
{
    /// <summary>The outcome of a call to the server: HTTP status code and text, and the file date it reports.</summary>
    public class DramevanServiceResult
    {
        public int ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public DateTime ChangeDate { get; set; }
    }

    public class DramevanServiceResult<T> : DramevanServiceResult
    {
        public T Result { get; set; }
    }

    /// <summary>The server answered with something other than JSON.</summary>
    public class InvalidJsonException : Exception
    {
        public InvalidJsonException(string message) : base(message) { }
    }

    /// <summary>One file of a multipart upload.</summary>
    public class UploadFile
    {
        public UploadFile(Stream content, string name) { Content = content; Name = name; }
        public Stream Content { get; }
        public string Name { get; }
    }

    public static class HttpUploadHelper
    {
        /// <summary>The multipart/form-data body: the form fields, then each file, closed by the boundary.</summary>
        public static byte[] Upload(UploadFile[] files, Dictionary<string, string> fields, string boundary)
        {
            using (var body = new MemoryStream())
            {
                Action<string> write = text => { var bytes = Encoding.UTF8.GetBytes(text); body.Write(bytes, 0, bytes.Length); };
                foreach (var field in fields)
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
                foreach (var file in files)
                {
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Name + "\"; filename=\"" + file.Name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    file.Content.Position = 0;
                    file.Content.CopyTo(body);
                    write("\r\n");
                }
                write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }
}

namespace Dramevan.Web.JsonModel
{
    /// <summary>The server's upload state of a session: finished, and whether it failed.</summary>
    [System.Runtime.Serialization.DataContract]
    public class UploadInfo
    {
        [System.Runtime.Serialization.DataMember] public bool done { get; set; }
        [System.Runtime.Serialization.DataMember] public bool failed { get; set; }
    }
}
