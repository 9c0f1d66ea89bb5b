/*
 * Declares the service calls for sessions, simulation files, camera pan, tilt and zoom, and layout
 * and stretch settings. Methods return void; results come back through Action callbacks, mostly
 * wrapped in DramevanServiceResult, so callers must continue their work inside the callback.
 * Sessions and simulations are addressed by Guid, cameras by int id.
 */
namespace DramevanPlayer.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using DramevanPlayer.Model;

    using Dramevan.Web.JsonModel;

    /// <summary>The service for sessions, simulations, cameras and layouts.</summary>
    public interface IDramevanService
    {
        void SessionCreate(Action<DramevanServiceResult<string>> callbackaction);

        void SessionRecord(Guid id, string command, Action<DramevanServiceResult<string>> callbackaction);

        void SessionAddFile(Guid id, string filename, Stream stream, Action<DramevanServiceResult> callbackaction);

        void SessionClose(Guid id, bool save, Action<DramevanServiceResult> callbackaction);

        void SimulationUpload(Guid id, Action<DramevanServiceResult<string>> callbackaction);

        void SimulationUploadStatus(Guid id, Action<DramevanServiceResult<UploadInfo>> callbackaction);

        /// <summary>
        /// The pan, tilt and zoom commands take no callback, so callers get no report of completion
        /// or failure.
        /// </summary>
        void PanLeft(int cameraid);

        void PanRight(int cameraid);

        void TiltUp(int cameraid);

        void TiltDown(int cameraid);

        void ZoomIn(int cameraid);

        void ZoomOut(int cameraid);

        void PTZGotoPosition(int cameraid, string presetname);

        void PTZCameraSetPreset(int cameraid, string presetname);

        void PTZCameraRemovePreset(int cameraid, string presetname);

        /// <summary>
        /// The only camera method with a callback; it hands back the positions as a list of
        /// strings.
        /// </summary>
        void PTZFetchCameraPositions(int cameraid, Action<List<string>> positions);

        void GetSimulationCatalog(Guid simulationid, Action<DramevanServiceResult<Catalog>> callbackaction);

        void GetSimulationFile(Guid simulationid, string filepath, Action<DramevanServiceResult<Stream>> callbackaction);

        void PutSimulationFiles(Guid simulationActivityId, string filePath, List<string> pathAndFileName, DateTime changeDate, DateTime newDate, List<Stream> content, Action<DramevanServiceResult> callbackaction);

        void ImportCPRCardData(Action<DramevanServiceResult<CardDataResult>> callbackaction);

        /// <summary>
        /// Here and in the three methods below, the callback comes first rather than last.
        /// </summary>
        void PutSelectedLayout(Action<DramevanServiceResult> callback, string selectedLayoutId, ViewerType type);

        void GetSelectedLayout(Action<DramevanServiceResult<string>> callback, ViewerType type);

        /// <summary>
        /// Stretch settings are stored per device name and passed as strings.
        /// </summary>
        void GetSelectedVideoStretch(Action<DramevanServiceResult<string>> callback, string deviceName);

        void PutSelectedVideoStretch(Action<DramevanServiceResult> callback, string deviceName, string stretch);
    }
}
