/*
 * Answers playback feed requests asynchronously: the action query value selects an index or a data
 * request, and each one builds a StorageReader that streams the requested pages of a recording
 * into an HttpResponseStreamer. When ssxpath is absent, the simulation manager's current SSX file
 * is used instead. That outcome also decides whether the recording is named by a full path or by
 * an entry name inside the SSX archive. The streamer returned from BeginProcessRequest is the
 * async result that is later passed to EndProcessRequest.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dramevan.Web.Helpers;
using Dramevan.Shared;
using Dramevan.Utilities;

using CSharp.Library.Log;
using CSharp.Library.Helpers.WebHelpers;
using DramevanPlayer.Feed.Playback;
using Dramevan.Infrastructure;
using Unity;
using CSharp.Library.Enums;

namespace Dramevan.Web.Feed.Playback
{
    public class PlaybackSource : IHttpAsyncHandler
    {
        #region Methods

        public IAsyncResult BeginProcessRequest(
            HttpContext context,
            AsyncCallback callback,
            Object state
            )
        {
            string action = context.Request.QueryString["action"];

            switch (action)
            {
                case "request_index":
                    return _RequestIndex(context, callback, state);
                case "request_data":
                    return _RequestData(context, callback, state);
            }
            // Any action other than request_index or request_data, including a missing one, throws
            // InvalidOperationException with the action as its message.
            throw new InvalidOperationException(action);
        }

        public void EndProcessRequest(
            IAsyncResult result
            )
        {
            // The result is the streamer, which the StorageReader completes either normally after
            // its end-of-stream command or with the exception it caught.
            Utilities.AsyncResult.GetResult(result);
        }

        private IAsyncResult _RequestIndex(
    HttpContext context,
    AsyncCallback callback,
    Object state
    )
        {
            HttpResponseStreamer streamer = new HttpResponseStreamer(context, callback, state, 3); 
            // Query values are parsed without checks, so a missing or malformed file, pages or
            // session value makes Guid.Parse, Split or int.Parse throw before any streaming
            // starts.
            string file = context.Request.QueryString["file"];
            string pages = context.Request.QueryString["pages"];
            string session = context.Request.QueryString["session"];
            string ssxPath = context.Request.QueryString["ssxpath"];
            ssxPath = checkSSXPath(ssxPath);

            StorageReader storageReader = new StorageReader(PlaybackCommands.ReportIndexPage);
           
            String Result = FixFilename(Guid.Parse(file), ssxPath);
            // Index pages use a fixed pageSize of 524288 and are tagged with ReportIndexPage.
            storageReader.RequestPages(streamer, Result, ExtractPages(pages), 524288, int.Parse(session), ssxPath);
            return streamer;
        }

        private IAsyncResult _RequestData(
            HttpContext context,
            AsyncCallback callback,
            Object state
            )
        {
            HttpResponseStreamer streamer = new HttpResponseStreamer(context, callback, state, 3);
            string file = context.Request.QueryString["file"];
            string pages = context.Request.QueryString["pages"];
            string size = context.Request.QueryString["size"];
            string session = context.Request.QueryString["session"];
            string ssxPath = context.Request.QueryString["ssxpath"];
            ssxPath = checkSSXPath(ssxPath);

            StorageReader storageReader = new StorageReader(PlaybackCommands.ReportDataPage);
           
            String Result = FixFilename(Guid.Parse(file),ssxPath);
            // Data pages take their size from the size value and are tagged with ReportDataPage;
            // apart from that the flow matches _RequestIndex.
            storageReader.RequestPages(streamer, Result, ExtractPages(pages), int.Parse(size), int.Parse(session), ssxPath);
            return streamer;
        }

        private string checkSSXPath(string ssxPath)
        {
            string tmpSsxPath = ssxPath;
            ISimulationManager mgr = Bootstrapper.Container.Resolve<ISimulationManager>();
            // The manager's SsxFile is used only when the query gives no path and the manager
            // reports a non-empty one; otherwise the query value, possibly empty, is returned
            // unchanged.
            if( string.IsNullOrEmpty(ssxPath) && mgr != null && !string.IsNullOrEmpty(mgr.SsxFile))
            {
                Logger.Instance.LogTrace(LogFilter.ApplicationSimulation, string.Format("*****************************************************************************"));
                Logger.Instance.LogTrace(LogFilter.ApplicationSimulation, string.Format("context.Request.QueryString[\"ssxpath\"] is NULL or \"\"..."));
                Logger.Instance.LogTrace(LogFilter.ApplicationSimulation, string.Format("...so using simulationManager.SsxFile = {0}", mgr.SsxFile));
                Logger.Instance.LogTrace(LogFilter.ApplicationSimulation, string.Format("*****************************************************************************"));
                tmpSsxPath = mgr.SsxFile;
            }
            return tmpSsxPath;
        }

        private int[] ExtractPages(
      String listOfPages
      )
        {
            List<int> pages = new List<int>();

            // The input "3,4,7" becomes {3, 4, 7}, while an empty item, such as the trailing one
            // in "3,4,", throws FormatException.
            foreach (string number in listOfPages.Split(','))
            {
                pages.Add(int.Parse(number));
            }

            return pages.ToArray();
        }

        private string FixFilename(Guid recordingId, string ssxPath)
        {
            // An empty path here means no SSX came from either the query or the manager, so the
            // manager returns a full path that StorageReader opens directly. Otherwise a name such
            // as Recordings/<guid>.dramevan is matched as a suffix of an entry name inside the
            // SSX.
            if (string.IsNullOrEmpty(ssxPath))
            {
                var simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
                return simulationManager.GetRecordingPathAndFileName(recordingId);
           }
            return "Recordings/" + recordingId.ToString() + ".dramevan";
        }

        private void LogContextRequest(
            HttpContext context
            )
        {
            string action = context.Request.QueryString["action"];
            string file = context.Request.QueryString["file"];
            string pages = context.Request.QueryString["pages"];
            string size = context.Request.QueryString["size"];
            string session = context.Request.QueryString["session"];
            string ssxPath = context.Request.QueryString["ssxpath"];

            Logger.Instance.LogTrace(LogFilter.ApplicationSimulation, string.Format("action : {0}, file : {1}, pages : {2}, size : {3}, session : {4}, ssxPath : {5}",
                new object[] { action, file, pages, size, session, ssxPath }));
        }
        #endregion

        #region IHttpAsyncHandler

        public bool IsReusable
        {
            get
            {
                // The handler holds no per-request state, since each request creates its own
                // streamer and StorageReader, so one instance can serve many requests.
                return true;
            }
        }

        public void ProcessRequest(
            HttpContext context
            )
        {
            // Only the asynchronous Begin/End pair is used, and the synchronous entry point always
            // throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
