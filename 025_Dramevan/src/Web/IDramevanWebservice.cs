using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Dramevan.Repositories;
using Dramevan.Storage;
using Dramevan.Web.Helpers;
using Dramevan.Web.JsonModel;
using dramevan.Interfaces;

namespace Dramevan.Web
{
	/// <summary>
	/// DRAMEVAN Webservice contract
	/// </summary>
	[ServiceContract(Namespace = "http://www.zalrevel.com/dramevan")]
	public interface IDramevanWebservice
	{
		#region Recording

		/// <summary>
		/// Generates ids used by devices in recording, must be called first by teacher before devices join the recording
		/// </summary>
		[WebInvoke(Method = "POST",
			UriTemplate = "session_create?caller_id={callerId}&clientTime={utcFileTime}&checkDiskSpace={checkDiskSpace}&hostname={hostname}&username={username}&command={command}")]
		[OperationContract]
		Guid SessionCreate(Guid callerId, Int64 utcFileTime, bool checkDiskSpace, string hostname = "", string username = "", string command = "");

		/// <summary>
		/// Returns a session id like SessionCreate, but takes no caller id or client time, so a
		/// caller can join the session already open instead of always starting a new one.
		/// </summary>
		[WebInvoke(Method = "POST",
					UriTemplate = "session_currentorcreate?checkDiskSpace={checkDiskSpace}&hostname={hostname}&username={username}")]
		[OperationContract]
		Guid CurrentOrCreateSimulation(bool checkDiskSpace, string hostname = "", string username = "");

		/// <summary>
		/// Start/stop DRAMEVAN. Command can be "start" or "stop".
		/// </summary>
		/// <param name="command">start/stop</param>
		[OperationContract] 
		[WebInvoke(Method = "POST",
			UriTemplate = "session_record?id={id}&command={command}&lic={lic}")]  
		void SessionRecord(Guid id, string command, Int32 lic);

		/// <summary>
		/// Adds a file metadata or sample session to a session. 
		/// </summary>
		[WebInvoke(Method = "PUT",
			UriTemplate = "session_add_file?id={id}&file_name={filename}")]
		[OperationContract]
		void SessionAddFile(Guid id, string filename, Stream stream);
        
        
		/// <summary>
		/// Close session ids
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST",
			UriTemplate = "session_close?id={id}")]
		void SessionClose(Guid id);

		/// <summary>
		/// Tell the server that the user is in the process of requesting data for a particular simulation session. 
		/// </summary>
		[WebInvoke(Method = "POST",
			UriTemplate = "session_debrief?id={id}&lic={lic}")]
		[OperationContract]
		void SessionDebrief(Guid id, Int32 lic );

		#region Camera

		#region PTZ
		/// <summary>
		/// All PTZ operations take the camera id from the "id" query parameter, not "cameraid"; the
		/// URI template and the parameter name must stay paired.
		/// </summary>
		[WebInvoke(Method = "POST",
							UriTemplate = "panleft?id={cameraid}")]
		[OperationContract]
		void PanLeft(int cameraid);

		[OperationContract]
		[WebInvoke(Method = "POST",
					UriTemplate = "panright?id={cameraid}")]
		void PanRight(int cameraid);

		[WebInvoke(Method = "POST",
					UriTemplate = "tiltup?id={cameraid}")]
		[OperationContract]
		void TiltUp(int cameraid);

		[WebInvoke(Method = "POST",
					UriTemplate = "tiltdown?id={cameraid}")]
		[OperationContract]
		void TiltDown(int cameraid);

		[WebInvoke(Method = "POST",
					UriTemplate = "zoomin?id={cameraid}")]
		[OperationContract]
		void ZoomIn(int cameraid);

		[OperationContract]
		[WebInvoke(Method = "POST",
					UriTemplate = "zoomout?id={cameraid}")]
		void ZoomOut(int cameraid);

		/// <summary>
		/// The preset name comes from the query string, so clients must URL-encode names containing
		/// spaces or reserved characters.
		/// </summary>
		[WebInvoke(Method = "POST",
					UriTemplate = "ptzgotoposition?id={cameraid}&presetname={presetname}")]
		[OperationContract]
		void PTZGotoPosition(int cameraid, string presetname);

		[OperationContract]
		[WebInvoke(Method = "POST",
					UriTemplate = "ptzsetpreset?id={cameraid}&presetname={presetname}")]
		void PTZCameraSetPreset(int cameraid, string presetname);

		[WebInvoke(Method = "POST",
					UriTemplate = "ptzremovepreset?id={cameraid}&presetname={presetname}")]
		[OperationContract]
		void PTZCameraRemovePreset(int cameraid, string presetname);

		/// <summary>
		/// The only PTZ call bound to GET, so it should not change camera state; it returns the
		/// preset names that PTZGotoPosition and PTZCameraRemovePreset accept.
		/// </summary>
		[WebInvoke(Method = "GET",
					UriTemplate = "fetchptzpositions?id={cameraid}")]
		[OperationContract]
		List<string> PTZFetchCameraPositions(int cameraid);
		#endregion

		#endregion

		/// <summary>
		/// GET with WrappedRequest has no body to wrap, so the setting only matters if this becomes
		/// a POST.
		/// </summary>
		[WebInvoke(Method = "GET",
				UriTemplate = "importcprcarddata",
				BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[OperationContract]
		CardDataResult ImportCPRCardData();

		/// <summary>
		/// Send to server that session is a copy of a already recorded video session
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "session_importvideo?id={id}&videoId={videoId}&time={time}")]
			void ImportVideoSession(Guid id, Guid videoId, int time);

		/// <summary>
		/// Send a keep alive so the connection does not die.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "keepalive")]
		[OperationContract]
		void KeepAlive();

		/// <summary>
		/// Gets the recording status. A client is expected to poll this service periodically.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET",
					UriTemplate = "getstatus?filter={filterName}",
					BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		SimViewStatus GetStatus(string filterName);

		/// <summary>
		/// Closes a recording session with one or two devices alive.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "session_reset?caller_id={callerId}&hostname={hostname}&username={username}")]
		[OperationContract]
		void Reset(string callerId, string hostname = "", string username = "");

		#endregion

		#region Configure

		/// <summary>
		/// Returned through WCF web binding, so About must stay serializable by the data contract
		/// serializer.
		/// </summary>
		[WebInvoke(Method = "GET", UriTemplate = "about")]
		[OperationContract]
		About About();

        /// <summary>
        /// The layout id arrives as a string here but GetSelectedLayout returns a Guid, so clients
        /// should send a Guid-formatted id for the round trip to work.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "putSelectedLayout?username={username}&id={id}&type={type}")]
        void PutSelectedLayout(string username, string id, string type);

        /// <summary>
        /// Bound to POST although it only reads, so clients must not issue a GET for it.
        /// </summary>
        [WebInvoke(Method = "POST",
			UriTemplate = "getSelectedLayout?username={username}&type={type}")]
		[OperationContract]
        Guid GetSelectedLayout(string username, string type);

		#endregion

	}

}
