/*
 * Contract for the simulation session lifecycle: creating or reusing a session, adding files,
 * starting and stopping recording, closing and recovering a session, and shutting down. It also
 * exposes the device-to-graph map, session and recording state flags, elapsed recording time and
 * comments. It raises events for HTML updates and error messages. Sessions and recordings are
 * addressed by Guid, and graphs by device id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dramevan.Poco;
using Dramevan.Web.Helpers.CustomEventArgs;

namespace Dramevan.Web.Helpers
{
	public interface ISimulationManager
	{
		void AddFile(Guid simulationGuid, string filename, Stream stream, bool recover = false);

		Dictionary<dramevan.Camera, dramevan.IGraph> DevicesAndGraphs { get; }

		SessionInfo SessionInfo { get; }

		Guid GetSimulationId();

		string SsxFile { get; set; }

		bool IsSaved { get; set; }

		dramevan.IGraph FindGraph(int deviceId);

		/// <summary>
		/// All three flags are optional and default to false.
		/// </summary>
		void SessionClose(Guid simulationGuid, bool forced = false, bool setActive = false, bool maxRecordingTime = false);

		void KeepAlive();

		Guid SessionCreate(Guid callerId = default(Guid), DateTime clientTime = default(DateTime), bool checkDiskSpace = false, string hostname = "", string username = "");

		Guid CurrentOrCreateSimulation(bool checkDiskSpace = false, string hostname = "", string username = "");

		bool IsRemoteRecording { get; set; }

		bool IsSessionActive { get; }

		bool IsRecording { get; }

		/// <summary>
		/// When omitted, notify defaults to true and restartDevices to false.
		/// </summary>
		void LoadGraphs(bool notify = true, bool restartDevices = false);

		bool ReloadGraphsNotify { get; set; }

		bool RecordingNotify { get; set; }

		void StartRecording(Guid simulationGuid);

		void StopRecording(Guid simulationGuid, bool forced = false);

		void SynchronizeGraphs();

		bool CheckAndRecoverSimulation(Guid simulationGuid);

		event EventHandler UpdateHtmlEvent;

		event EventHandler<ErrorMessageEventArgs> ErrorMessageEvent;

		void UpdateHtml();

		void ImportVideoSession(Guid id, Guid videoFragmentSession, int timestamp);

		string GetRecordingPathAndFileName(Guid recordingId);

		TimeSpan ElapsedRecordingTime { get; }

		void AddCommentToSimulation(Comment comment);

		List<Comment> GetSimulationComments();

		void Shutdown();
	}
}
