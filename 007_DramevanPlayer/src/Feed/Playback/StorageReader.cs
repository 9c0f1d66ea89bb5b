/*
 * Streams log data from a file server into a MediaSampleQueue, one session at a time. SetMasterUri
 * must run first, because it builds the Position that every later call reads. BeginStreaming then
 * opens a new session and either fetches the current file's index page or reuses the one already
 * loaded. That index page maps the start time to a page number, and data pages are then requested
 * in ranges. Server replies come back through _OnMessage, which drops pages from other sessions
 * and cuts the rest into samples. GenerateSamples takes one sample per call and asks for more
 * pages when the queue runs low.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;

using Dramevan.Utilities;
using Dramevan.Storage;

using DramevanPlayer.Helpers;

namespace DramevanPlayer.Feed.Playback
{

    /// <summary>
    /// Reads from file server on live logs.
    /// </summary>
    public class StorageReader
    {
        /// <summary>
        /// Replaced on every BeginStreaming call. It completes without error once
        /// _ProcessCurrentIndexPage finds a page number above zero, and completes with the
        /// exception when a request fails.
        /// </summary>
        public AsyncResult _arOpened;

        /// <summary>
        /// Start time for a new session. The time it started to write
        /// this log. Except if seeking - the time we are seeking to.
        /// </summary>
        private ulong _startTime;
        /// <summary>
        /// Counts samples the queue accepted (Enqueue result of zero or more). Only the first one,
        /// while the count is still 0, is flagged as first in its MediaSample. Nothing in this
        /// class resets the count.
        /// </summary>
        private int _frameNumber;
        /// <summary>
        /// Holds the pages of the current data request for the current session. _BeginRequest
        /// re-initialises it for each data request and _HandleDataPages dequeues one entry per
        /// handled page. RequestMoreDatapages reads CanRequestMore and LastPageNumber from it.
        /// </summary>
        private RequestState _requestState = new RequestState();
        /// <summary>
        /// Lock object for when we need to split pages into samples
        /// </summary>
        private object _pageSplitLocker = new object();
        /// <summary>
        /// .NET flag for checking whether we are already waiting for a result from 
        /// beginrequest/EndRequest. If this is the case the result should be
        /// queued and fired off when the current request completes.
        /// </summary>
        private System.Threading.AutoResetEvent _requestEvent = new System.Threading.AutoResetEvent(true);
        /// <summary>
        /// Sync queue used to queue requests while waiting for other beginrequests
        /// to complete
        /// </summary>
        private SyncQueue<SeekRequest> _requestQueue = new SyncQueue<SeekRequest>(100);

        /// <summary>
        /// Created by SetMasterUri from the URI's "files" list. It supplies the current file id,
        /// the page size and the loaded index page, so it is null until SetMasterUri runs.
        /// </summary>
        private Position _position;

        private IDiagnosticsTracer _tracer;
        private SegmentDataBuffer _segmentDataBuffer;
        private MediaSampleQueue _sampleQueue;
        private System.Uri _masterUri;
        private ReaderHelper _readerHelper;
        private int _parentId;
        /// <summary>
        /// Incremented once per BeginStreaming call. The value is sent in every request URI and
        /// compared with each data page header and each queued seek request, so anything from an
        /// earlier session is discarded.
        /// </summary>
        private int _currentSessionId;
        /// <summary>
        /// Set by BeginStreaming and cleared by the first accepted data page of the new session.
        /// While it is set, RequestMoreDatapages sends nothing, so no top-up request overtakes the
        /// seek request.
        /// </summary>
        private bool _firstPageNewSession;
        private string _ssxPath;
        /// <summary>
        /// Written by Close and read by GenerateSamples, both under _sampleQueueLock.
        /// </summary>
        private bool _closing;
        private object _sampleQueueLock = new object();

        public event EventHandler<DiscontinuityEventArgs> RaiseDiscontinuity;
        public event EventHandler<StreamDescriptionsEventArgs> RaiseStreamDescriptions;

        // ****************************************************************************

        public Position Position
        {
            get
            {
                return _position;
            }
        }

        public IndexPage CurrentIndexPage
        {
            get
            {
                // Returns null before SetMasterUri has created the position.
                if (_position == null)
                {
                    return null;
                }
                return _position.CurrentIndexPage;
            }
        }

        public StorageReader(int parentId, IDiagnosticsTracer tracer, MediaSampleQueue.tOnMediaSample onMediaSample, MediaSampleQueue.tOnBufferingProgress onBufferingProgress)
        {
            // Create the queue where MediaSamples are stored
            this._sampleQueue = new MediaSampleQueue(MediaType.Video, onMediaSample, onBufferingProgress);
            // The queue is started before the reader helper exists, so samples produced by any
            // reply already have a running queue to go into.
            this._sampleQueue.Start();

            _parentId = parentId;
            this._tracer = tracer;
            this._segmentDataBuffer = new SegmentDataBuffer();
            // _OnMessage is handed to the reader helper here, and every server reply (index page,
            // data page, end of stream, no more data) reaches this class through that callback.
            this._readerHelper = new ReaderHelper(_OnMessage, this._parentId);
        }

        // Destructor
        ~StorageReader()
        {
            // Releases the helper's connections when the reader is finalized.
            if (_readerHelper != null)
                this._readerHelper.CleanupConnections();
        }

        public void SetMasterUri(System.Uri masterUri)
        {
            this._masterUri = masterUri;

            Parameters uriParam = new Parameters(this._masterUri);
            string[] files = uriParam.Files("files");
            this._position = new Position(files);

            // Get the SsxPath as well
            if (uriParam.KeyValues.ContainsKey("ssxpath"))
            {
                // Stored unescaped here; _ConstructUri escapes it again when it builds each
                // request.
                this._ssxPath = Uri.UnescapeDataString(uriParam.KeyValues["ssxpath"]);
            }
        }

        /// <summary>
        /// Returns _arOpened, which completes later from a reply callback rather than inside this
        /// call.
        /// </summary>
        public IAsyncResult BeginStreaming(ulong startTime, AsyncCallback callback, object state)
        {
            _arOpened = new AsyncResult(callback, state);

            // The session id and the first-page flag change together under the same lock
            // _HandleDataPages holds, so a page being handled sees either the old pair or the new
            // pair, never a mix.
            lock (_pageSplitLocker)
            {
                // Increment the session id
                System.Threading.Interlocked.Increment(ref this._currentSessionId);
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "BeginStreaming", string.Format("Incremented session {0}", this._currentSessionId));
                this._firstPageNewSession = true;
            }

            _startTime = startTime;

            // With no index page loaded yet, only page 0 of the current file is requested;
            // processing continues in _HandleIndexPage when it arrives. Otherwise the loaded page
            // is searched again for the new start time, as in a seek within the same file.
            if (this._position.CurrentIndexPage == null)
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "BeginStreaming", "Calling _RequestIndexFile");
                _RequestIndexFile();
            }
            else
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "BeginStreaming", "Calling _ProcessCurrentIndexPage");
                _ProcessCurrentIndexPage();
            }
            return _arOpened;
        }

        public void Close()
        {
            lock (this._sampleQueueLock)
            {
                // Only sets the flag. Later GenerateSamples calls still dequeue, but stop
                // requesting pages.
                this._closing = true;
            }
        }

        public void GenerateSamples()
        {
            lock (this._sampleQueueLock)
            {
                // One sample leaves the queue per call, even when closing.
                this._sampleQueue.Dequeue();
                if (this._closing)
                {
                    return;
                }

                // Keep the queue filled
                if (this._sampleQueue.Count < 50)
                {
                    RequestMoreDatapages(5);
                }
            }
        }

        public void RequestMoreDatapages(int requestedPages)
        {
            // Returns silently in two cases: when the request state cannot take more pages, and
            // when a new session has not yet received its first page.
            if (!this._requestState.CanRequestMore)
            {
                return;
            }

            if (this._firstPageNewSession)
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "RequestMoreDatapages", "_firstPageNewSession = true");
                return;
            }

            try
            {
                // Pages follow the last requested one. If LastPageNumber is 12, the range comes
                // from CreatePageRange(13, 5).
                int[] pageRange = Helper.CreatePageRange(this._requestState.LastPageNumber + 1, requestedPages);
                // Passed as not seeking. If another request is still in flight, _BeginRequest
                // neither sends nor queues it.
                _BeginRequest(false, pageRange, false);
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "RequestMoreDatapages", "After call to BeginRequest");
            }
            catch (Exception ex)
            {
                // Failures here are traced and logged but do not complete _arOpened.
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "RequestMoreDatapages", "Caught exception: " + ex.Message);
                App.LogToServer(ex);
            }
        }

        public MediaSampleQueue Queue
        {
            get
            {
                return _sampleQueue;
            }
        }

        /// <summary>
        /// Builds scheme and server, then "/" and the path (UriComponents.Path comes without its
        /// leading slash). It then adds the query fields action, pages, file, optional ssxpath and
        /// simmanager, size (data requests only), reader id and session.
        /// </summary>
        static Uri _ConstructUri(Uri masterUri, bool isIndex, int sessionId, string fileId, uint pageSize, string readerId,
            int[] pages, string ssxPath)
        {
            StringBuilder uri = new StringBuilder();
            uri.Append(masterUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped));
            uri.Append("/");
            uri.Append(masterUri.GetComponents(UriComponents.Path, UriFormat.SafeUnescaped));
            uri.AppendFormat("?action={0}", isIndex ? "request_index" : "request_data");
            uri.AppendFormat("&pages={0}", Helper.PageRange(pages));
            uri.AppendFormat("&file={0}", fileId);
            if (ssxPath != null)
            {
                uri.AppendFormat("&ssxpath={0}", System.Uri.EscapeDataString(ssxPath));
            }
            if (App.SimViewInSimManager)
            {
                uri.AppendFormat("&simmanager={0}", 1);
            }
            if (!isIndex)
            {
                // Insert the puge size in the request string
                uri.AppendFormat("&size={0}", pageSize);
            }
            uri.AppendFormat("&id={0}", readerId);
            uri.AppendFormat("&session={0}", sessionId);

            return new System.Uri(uri.ToString());
        }

        private IAsyncResult _RequestIndexFile()
        {
            // With no files left, nothing is requested and null is returned.
            if (this._position.HasFiles == false)
            {
                _tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_RequestIndexFile", "*** No more files ***");
            }

            if (this._position.HasFiles)
            {
                try
                {
                    // Only ask for the first page in the file - the index page!
                    int[] pageRange = Helper.CreatePageRange(0, 1);
                    return _BeginRequest(true, pageRange, false);
                }
                catch (Exception ex)
                {
                    App.LogToServer(ex);
                    // A failure while the index is being requested completes the stream start with
                    // that exception.
                    _arOpened.Complete(ex);
                }
            }
            return null;
        }

        private IAsyncResult _BeginRequest(bool isIndex, int[] pages, bool isSeeking)
        {
            try
            {
                // Only data requests reset the request state. An index request leaves the page
                // bookkeeping of the current data request as it is.
                if (!isIndex)
                {
                    lock (_pageSplitLocker)
                    {
                        this._requestState.Initialize(pages, _currentSessionId);
                    }
                }

                // The connection is allocated before the busy check, and its id goes into the URI.
                AsyncReader reader = this._readerHelper.AllocateConnection();

                System.Uri uri = _ConstructUri(this._masterUri, isIndex, this._currentSessionId, this._position.CurrentFileId, this._position.PageSize, reader.Id.ToString(),
                    pages, this._ssxPath);

                string str = $"{(isIndex ? "INDEX" : "DATA ")} ";
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_ConstructUri", str + " URI : " + uri.ToString());

                // The AutoResetEvent starts signalled and acts as a single token. WaitOne(0) takes
                // it without waiting, and it stays taken until _BeginRequest_Complete or a failure
                // path sets it, so only one server request runs at a time.
                if (this._requestEvent.WaitOne(0))
                {
                    this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_BeginRequest", "No outstanding BeginRequests on Async Reader - Calling server");
                    // Call server with request
                    return _BeginRequestImpl(reader, uri);
                }
                else if (isSeeking)
                {
                    // Avoid seeking back and forth quickly
                    bool queued = this._requestQueue.TryEnqueue(new SeekRequest(uri, this._currentSessionId), 0);
                    if (queued)
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_BeginRequest", "Outstanding BeginRequests on Async Reader - Queueing seek request");
                    }
                }
            }
            catch (Exception e)
            {
                App.LogToServer(e);
                // Any exception, including one from URI building, completes the stream start with
                // that error; null is returned.
                this._arOpened.Complete(e);
            }
            return null;
        }

        /// <summary>
        /// AsyncReader.BeginRequest call back, i.e. we got the content of a file
        /// </summary>
        private void _BeginRequest_Complete(IAsyncResult result)
        {
            try
            {
                // The reader arrives as the async state because _BeginRequestImpl passes it as the
                // state argument.
                AsyncReader reader = (AsyncReader)result.AsyncState;
                reader.EndRequest(result);

                SeekRequest request = null;
                // A seek queued while this request was running is started now.
                if (this._requestQueue.Flush(out request))
                {
                    // We have a queued request - make sure it is from the current
                    // session first - we might have seeked during the time we
                    // were waiting for the request to complete
                    if (request.SessionId != this._currentSessionId)
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_BeginRequest_Complete", "Ignoring queued request from prior session");
                        // A stale queued request only releases the token, so the next caller can
                        // send.
                        this._requestEvent.Set();
                    }
                    else
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_BeginRequest_Complete", "Beginning outstanding queued request from current session");
                        AsyncReader newReader = this._readerHelper.AllocateConnection();
                        // The token is not released here; it passes straight to the queued
                        // request, whose own completion will release it or start the next queued
                        // one.
                        _BeginRequestImpl(newReader, request.Uri);
                    }
                }
                else
                {
                    bool ret = this._requestEvent.Set();
                    if (!ret)
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_BeginRequest_Complete", string.Format("_requestEvent.Set() failed"));
                    }
                }
            }
            catch (Exception e)
            {
                // The token is released first, so one failed request does not block every later
                // one.
                this._requestEvent.Set();
                App.LogToServer(e);
                this._arOpened.Complete(e);
            }
        }

        private IAsyncResult _BeginRequestImpl(AsyncReader reader, System.Uri uri)
        {
            try
            {
                // Completion runs _BeginRequest_Complete with this reader, which must call
                // EndRequest on the same object.
                return reader.BeginRequest(uri, new AsyncCallback(_BeginRequest_Complete), reader);
            }
            catch (Exception ex)
            {
                // A request that could not be started releases the token, since no completion will
                // arrive to do it.
                this._requestEvent.Set();
                App.LogToServer(ex);
                _arOpened.Complete(ex);
            }
            return null;
        }

        private bool _OnMessage(Message message, Guid readerId)
        {
            try
            {
                switch ((PlaybackCommands)message.Command)
                {
                    case PlaybackCommands.ReportIndexPage:
                        _HandleIndexPage(message);
                        break;

                    case PlaybackCommands.ReportDataPage:
                        _HandleDataPages(message);
                        break;

                    case PlaybackCommands.ReportEndOfStream:
                        // End of stream returns this reader's connection to the helper and is the
                        // only case that returns false.
                        this._readerHelper.ReleaseConnection(readerId);
                        return false;

                    case PlaybackCommands.ReportNoMoreData:
                        _HandleNoMoreData(message);
                        break;

                    default:
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_OnMessage", string.Format("Received unknown message: command={0}, payload={1}", message.Command, message.Payload.Length));
                        break;
                }
            }
            catch(Exception e)
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_OnMessage", e.Message);
                App.LogToServer(e);
                // Exceptions from page handling are traced, logged and passed to the application's
                // unhandled-exception handler, and the method still returns true.
                Dramevan.Utilities.Application.UnhandledException(e);
            }
            return true;
        }

        private void _HandleIndexPage(Message message)
        {
            // The payload is parsed starting after the PageHeader.Length header bytes.
            this._position.CurrentIndexPage = new IndexPage(message.Payload, PageHeader.Length);
            // This page size is sent as the size of each data request. It also caps the segment
            // and sample sizes accepted while splitting pages.
            this._position.PageSize = (uint)this._position.CurrentIndexPage.FileDescription.PageSize;

            this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleIndexPage", "Calling _ProcessCurrentIndexPage");
            _ProcessCurrentIndexPage();
        }

        private void _ProcessCurrentIndexPage()
        {
            // Stream descriptions are raised each time an index page is processed, including when
            // a loaded page is reused on a seek.
            if (this.RaiseStreamDescriptions != null)
            {
                this.RaiseStreamDescriptions(this, new StreamDescriptionsEventArgs(this._position.CurrentIndexPage.StreamDescriptions));
            }

            // A result of 0 is treated as the start time not lying on a later page of this file.
            int pageNumber = this._position.CurrentIndexPage.FindPagenumberFromTimestamp(_startTime);

            if (pageNumber == 0)
            {
                // If this is the first page in this file, move on to the next file
                ulong oldStart = _startTime;
                // JumpToFileAndPage may move to another file and rewrite _startTime through the
                // ref argument. This is why the old value is kept for the trace below.
                pageNumber = this._position.JumpToFileAndPage(ref _startTime);

                if ((oldStart - _startTime) > 0)
                {
                    this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_ProcessCurrentIndexPage", "Gap in data detected - Fast forwarding to the next file in search of the requested start time");
                }

                // If the position moved to a file whose index page is not loaded yet, that index
                // page is fetched and processing restarts from _HandleIndexPage.
                if (pageNumber == 0 && this._position.HasFiles && this._position.CurrentIndexPage == null)
                {
                    this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_ProcessCurrentIndexPage", "Calling _RequestIndexFile");
                    _RequestIndexFile();
                    return;
                }
            }

            // A page number of zero or below here ends the call with no request sent and _arOpened
            // still pending.
            if(pageNumber > 0)
            {
                this._arOpened.Complete();
                // The first request after a seek asks for RequestState.Capacity pages from the
                // found page. It goes as a seek request, so it is queued rather than dropped when
                // another request is busy.
                int[] pageRange = Helper.CreatePageRange(pageNumber, RequestState.Capacity);
                _BeginRequest(false, pageRange, true);
            }
        }

        private void _HandleDataPages(Message message)
        {
            try
            {
                // The payload after the PageHeader.Length bytes is parsed into the page.
                DataPage dataPage = new DataPage(message.Payload, PageHeader.Length);

                // Avoid reporting data pages for prior sessions that arrived late
                lock (_pageSplitLocker)
                {
                    // Late pages from an earlier session are dropped here, under the same lock
                    // BeginStreaming uses to change the session.
                    if (dataPage.Header.SessionId != this._currentSessionId)
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleDataPages", string.Format("Session {0} page {1} ignored", dataPage.Header.SessionId, dataPage.Header.PageId));
                        return;
                    }

                    if (!this._requestState.IsPagePresent(dataPage.Header.SessionId, dataPage.Header.PageId))
                    {
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleDataPages", string.Format("_requestState does not contain session {0} and page {1}", dataPage.Header.SessionId, dataPage.Header.PageId));

                        // Note: the _requestState keeps a record of received pages, so samples
                        // are not extracted from a page it does not know about
                        return;
                    }

                    // Flush the old stuff when the first page arrives for a new session
                    string traceMessage = string.Format("Handle page: id={0}, session={1}, clear SegmentBuffer={2}, pages={3}",
                        dataPage.Header.PageId, dataPage.Header.SessionId, this._firstPageNewSession, this._requestState.Count);
                    // The first accepted page of a new session discards queued samples and any
                    // partial segment left from the previous position, so old and new data are
                    // never joined.
                    if (this._firstPageNewSession == true)
                    {
                        int removedSamples = this._sampleQueue.Flush();
                        this._segmentDataBuffer.Clear();
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleDataPages", string.Format("{0} samples flushed from sample queue", removedSamples));
                        this._firstPageNewSession = false;
                    }

                    this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleDataPages", traceMessage); 

                    // Compute start index
                    _ComputeStartIndexOnDataPage(dataPage);

                    // Split the datapage into segments and samples
                    _SplitDataPageIntoSamples(dataPage);

                    // Remove the received page from the _requestState so we know if we are missing pages
                    this._requestState.Dequeue();
                }
            }
            catch (SegmentError ex)
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleDataPages", "Error=" + ex.Message);
                App.LogToServer(ex);
            }
        }

        private void _HandleNoMoreData(Message message)
        {
            _tracer.Debug(_parentId, (int)TraceLevel.Verbose, "_HandleNoMoreData");

            // Moves the start time one past the last timestamp of the finished file, so the next
            // file is searched from just after data already read. For example, LastTimeStamp 5000
            // gives 5001.
            this._startTime = this._position.CurrentIndexPage.LastTimeStamp + 1;
            // When MoveForward returns false, there is nothing further to read and no request is
            // made.
            if (this._position.MoveForward())
            {
                if (this._position.CurrentIndexPage == null)
                {
                    this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_HandleNoMoreData", "Calling _RequestIndexFile()");
                    _RequestIndexFile();
                }
                else
                {
                    _ProcessCurrentIndexPage();
                }
            }
        }

        private void _ComputeStartIndexOnDataPage(DataPage dataPage)
        {
            // Page 0 is the starting page found from the index, so the exact start time is looked
            // up inside it.
            if (dataPage.Header.PageId == 0)
            {
                // First page on file it our starting position, but
                // this can be anywhere in the page
                int startIndex = dataPage.FindIndexFromTimestamp(_startTime);
                if (startIndex != -1)
                {
                    dataPage.StartIndex = startIndex;
                }
                else
                {
                    // Find the first occuring index in the Dataset
                    if (0 == this._startTime)
                    {
                        // With a start time of 0, playback starts at the first data block instead.
                        dataPage.StartIndex = dataPage.FindIndexForFirstDataBlock(false);
                    }
                    else
                    {
                        // Here StartIndex is not assigned, so the page keeps whatever StartIndex
                        // it already had.
                        this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_ComputeStartIndexOnDataPage", string.Format("The start time: {0} does not exist in the data page", this._startTime));
                    }
                }
            }
            else
            {
                // Not first page on a file, start from the beginning of the page
                dataPage.StartIndex = dataPage.FindIndexForFirstDataBlock(false);
            }
        }

        private void _SplitDataPageIntoSamples(DataPage dataPage)
        {
            // Segments are read back to back from the start index. Each one carries its own
            // header, and segment.Size advances to the next.
            int index = dataPage.StartIndex;
            while (index < dataPage.Length)
            {
                Segment segment = new Segment(dataPage.Data, index);
                // A stream value of 0 ends the segment list for this page.
                if (segment.Stream <= 0)
                {
                    break;
                }
                else if (segment.Stream > (UInt32)(PlaybackStreams.File))
                {
                    // Always a timstamp between DataBlocks
                    return;
                }
                else if (segment.IsValid == false)
                {
                    return;
                }
                else if (segment.DataSize > this._position.PageSize)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("Trying to create segmentdata with an invalid size: {0}", segment.DataSize);
                    sb.AppendFormat(" - DataPage={0}, Index={1}", dataPage.Header.PageId, index);
                    throw new SegmentError(sb.ToString());
                }

                // 1. Check availability in the segment buffer
                if (this._segmentDataBuffer.IsEmpty && segment.Sequence == 0)
                {
                    //Copy the data page buffer into a segment buffer
                    byte[] buffer = new byte[segment.DataSize];
                    Buffer.BlockCopy(dataPage.Data, index + Segment.Length, buffer, 0, segment.DataSize);
                    this._TraverseSegment(buffer, dataPage.Header.PageId);
                }

                // 2. Used for splitted SegmentData
                if (this._segmentDataBuffer.HasData && segment.IsSequence)
                {
                    byte[] data = this._segmentDataBuffer.CreateSegmentData(dataPage.Data, index + Segment.Length,
                        segment.DataSize);
                    this._TraverseSegment(data, dataPage.Header.PageId);
                }

                // 3. Next Segment..
                index += segment.Size;
            }
        }

        private void _TraverseSegment(byte[] buffer, int pageId)
        {
            try
            {
                // Split the SegmentData into samples..
                int index = 0;
                int length = buffer.Length;
                // Each sample has a Sample.Length header. FullSize covers header plus payload, and
                // Size is the payload alone.
                while (index < length)
                {
                    int space = length - index;
                    if (space >= Sample.Length)
                    {
                        Sample sample = new Sample(buffer, index);
                        // A sample claiming more than a page is rejected, as for segments.
                        if (sample.FullSize > this._position.PageSize)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat("Trying to create sample with an invalid size: {0}", sample.FullSize);
                            sb.AppendFormat(" - DataPage={0}, Index={1}, Space={2}", pageId, index, space);
                            throw new SegmentError(sb.ToString());
                        }
                        if (space >= sample.FullSize)
                        {
                            // Sample is fully available in the segment, then add the sample
                            byte[] sampleBuffer = new byte[sample.Size];
                            Buffer.BlockCopy(buffer, index + Sample.Length, sampleBuffer, 0, sample.Size);
                            this._AddSample(sample, sampleBuffer);

                            // Clear segment buffer if any
                            this._segmentDataBuffer.Clear();

                            // Move to next sample
                            index += sample.FullSize;
                        }
                        else
                        {
                            // Sample not fully in this segment, update the segment buffer
                            this._segmentDataBuffer.Add(space, buffer, index);
                            break;
                        }
                    }
                    else
                    {
                        // Sample not fully in this segment, update the segment buffer
                        this._segmentDataBuffer.Add(space, buffer, index);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                this._tracer.Debug(this._parentId, (int)TraceLevel.Verbose, "_TraverseSegment", "Caught exception: " + ex.Message);
                App.LogToServer(ex);
                // The exception is rethrown after logging, so a SegmentError still reaches
                // _HandleDataPages and stops the page being dequeued.
                throw;
            }
        }

        // If sample already exists we just continue.
        // If the sample is located in a new datapage, we let the mediasampleQueue decide what is right

        // 1) Sample does not exist in current data buffer (seek and fload). The queue will then flush its content and raise discontinuity
        // 2) Sample already exists. Just return.  If the sample did not arrive..from a file, we dont care..

        private void _AddSample(Sample sample, byte[] frameData)
        {
            MediaSample mediaSample = new MediaSample(sample, frameData, (_frameNumber == 0));
            // A negative Enqueue result means the sample is not counted. Zero counts it and raises
            // a discontinuity at the current start time. A positive result only counts it.
            int raiseDiscontinuity = this._sampleQueue.Enqueue(mediaSample);
            if (raiseDiscontinuity >= 0)
            {
                _frameNumber++;

                if (raiseDiscontinuity == 0 && this.RaiseDiscontinuity != null)
                {
                    // Discontinuity signal is called only from within player thread so no need to lock
                    this.RaiseDiscontinuity(this, new DiscontinuityEventArgs((long)_startTime));
                }
            }
        }
    }
}
