/*
 * Streams the pages of a recording into an HttpResponseStreamer through a chain of asynchronous
 * callbacks. RequestPages opens either the recording file itself or an SSX zip archive; for an
 * archive it walks the local headers to find where the stored video entry begins, and every later
 * read is shifted by that offset and bounded by the entry size. Each page is filled by repeated
 * BeginRead calls, then tagged with the reader's command byte and written out. After the last
 * page, or when no data remains, an end-of-stream command is written and the streamer is
 * completed, and any failure completes it with the exception instead.
 */
using System;
using System.Diagnostics;
using System.IO;

using Dramevan.Utilities;

using DramevanPlayer.Feed.Playback;

using ICSharpCode.SharpZipLib.Zip;

using Dramevan.Shared;
using Dramevan.Web.Helpers;

namespace Dramevan.Web.Feed.Playback
{
    public class StorageReader : IPlaybackSource
    {
        #region Methods

        public IAsyncResult RequestPages(
            HttpResponseStreamer streamer,
            String file,
            Int32[] pageNumbers,
            Int32 pageSize,
            Int32 session,
            String ssxPath
            )
        {
            Debug.Assert(null != streamer);
            Debug.Assert(null != file && 0 < file.Length);

            try
            {
                _responseStreamer = streamer;

                if( String.IsNullOrEmpty(ssxPath) )
                {
                    // There is no session SSX, so do it the original way
                    _stream = new FileStream(file, FileMode.Open, FileAccess.Read);
                    _fileSize = _stream.Length;
                    _fileOffset = 0;
                }
                else
                {
                    // Open the actual SSX and locate the video inside it
                    _stream = new FileStream(ssxPath, FileMode.Open, FileAccess.Read);
                    // Here _fileSize and _fileOffset describe the entry inside the archive rather
                    // than the whole file, so page positions stay relative to the start of the
                    // video.
                    _CalculateVideoOffset(file, out _fileSize, out _fileOffset);
                }

                return _BeginRequestPages(new StoragePage(pageSize, pageNumbers, session));
            }
            catch (Exception ex)
            {
                // A failure while opening the file or locating the entry completes the streamer
                // with that exception, so the request ends with the error and no callback chain is
                // started.
                _Error(_responseStreamer, ex, "RequestPages=");
            }
            return null;
        }

        private void _CalculateVideoOffset(
            string file,
            out long fileSize,
            out long fileOffset
            )
        {
            fileSize = 0;
            fileOffset = 0;

            // We delay-load the ZipStream because we don't know until now
            _zipStream = new ZipInputStream(_stream);
                
            #region ZipInputStream does not support seek, so do this manually

            // http://www.pkware.com/documents/casestudies/APPNOTE.TXT
            // Section 4.3.7  Local file header:
            //
            //local file header signature     4 bytes  (0x04034b50)
            //version needed to extract       2 bytes
            //general purpose bit flag        2 bytes
            //compression method              2 bytes
            //last mod file time              2 bytes
            //last mod file date              2 bytes
            //crc-32                          4 bytes
            //compressed size                 4 bytes
            //uncompressed size               4 bytes
            //file name length                2 bytes
            //extra field length              2 bytes
            //file name (variable size)
            //extra field (variable size)
            const int ZIP_LOCAL_FILE_HEADER_LENGTH = 30; // Total of local file header bytes

            ZipEntry entry = _zipStream.GetNextEntry();

            // For example, an entry named a.txt with no extra data and a compressed size of 100
            // moves fileOffset to 30 + 5 = 35, then past its content to 135. If the next entry
            // matches and is named v.dramevan, its data begins at 135 + 30 + 10 = 175.
            while (entry != null)
            {
                // Increment the offset past this entry's local file header
                fileOffset += ZIP_LOCAL_FILE_HEADER_LENGTH;

                // Increment the offset past the file name
                fileOffset += entry.Name.Length;

                // Increment the offset past any extra data
                if (null != entry.ExtraData)
                {
                    fileOffset += entry.ExtraData.Length;
                }

                if (entry.IsFile)
                {
                    // Matching is by suffix, and the first file entry in archive order whose name
                    // ends with the requested name wins. The break leaves fileOffset at that
                    // entry's data, just past its header, name and extra field.
                    if (entry.Name.EndsWith(file))
                    {
                        break;
                    }
                }

                // Increment past the content of the entry
                fileOffset += entry.CompressedSize;

                // Get the next entry
                entry = _zipStream.GetNextEntry();
            }
            #endregion

            // Leaving the loop without a match is reported as FileNotFoundException carrying the
            // requested name.
            if (null == entry)
            {
                throw new FileNotFoundException(AppResources.StorageReader_VideoNotFoundErrorMessage, file);
            }

            if (entry.IsCrypted)
            {
                throw new Exception(AppResources.StorageReader_CannotPlaybackEncryptedVideoErrorMessage);
            }

            // Pages are read straight from the underlying file at the computed offset, bypassing
            // the zip stream, so only entries stored without encryption or compression can be
            // served as raw bytes.
            if (entry.CompressionMethod != CompressionMethod.Stored)
            {
                throw new Exception(AppResources.StorageReader_CannotPlaybackCompressedVideoErrorMessage);
            }

            // For a stored entry the compressed size equals the data length, so it bounds how far
            // pages may read.
            fileSize = entry.CompressedSize;
        }

        private IAsyncResult _BeginRequestPages(
            StoragePage page
            )
        {
            Debug.Assert(null != _stream);
            // The seek adds _fileOffset because page positions count from the start of the
            // recording, which is 0 for a plain file and the entry's data start inside an SSX.
            page.MoveToNextPage();

            if (page.ShouldWeSeek)
            {
                _stream.Seek(page.PagePosition + _fileOffset, SeekOrigin.Begin);
            }

            page.Initialize(_fileSize, _stream.Position, _fileOffset);

            // When nothing is left to read, the streams are closed and ReportNoMoreData is written
            // instead of a page; its completion callback then sends ReportEndOfStream.
            if (page.HasFinished == true)
            {
                _CloseStreams();
                _BeginWriteNoMoreData();

                return null;
            }

            return _stream.BeginRead(page.Buffer, (int)page.Offset, (int)page.Capacity, _RequestPage_Complete, page);
        }

        private void _RequestPage_Complete(
            IAsyncResult result
            )
        {
            try
            {
                Debug.Assert(null != result);

                StoragePage page = (StoragePage)result.AsyncState;

                Int32 bytesRead = _stream.EndRead(result);

                page.Update(bytesRead);

                // Are we finished reading?
                if ((0 < bytesRead) && (page.HasCapacity == true))
                {
                    // A short read does not end a page: reading continues into the same buffer
                    // until it has no capacity left or a read returns 0 bytes.
                    _stream.BeginRead(page.Buffer, (int)page.Offset, (int)page.Capacity, _RequestPage_Complete, page);
                }
                else
                {
                    // The header gets the page number only once the buffer is final. The whole
                    // buffer is then sent tagged with the command chosen by the handler,
                    // ReportIndexPage or ReportDataPage.
                    page.Header.PageId = page.PageNumber;
                    page.WriteHeader();

                    _responseStreamer.BeginWrite((byte)_command, page.Buffer, _BeginWritePage_Complete, page);
                }
            }
            catch (Exception ex)
            {
                _Error(_responseStreamer, ex, "RequestPage_Complete" + ex.Message);
            }
        }

        /// <summary>
        /// Each stream is set to null after disposal, so a second call from a finish path or from
        /// _Error does nothing.
        /// </summary>
        private void _CloseStreams()
        {
            if (null != _stream)
            {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }

            if (null != _zipStream)
            {
                _zipStream.Close();
                _zipStream.Dispose();
                _zipStream = null;
            }
        }

        private void _BeginWritePage_Complete(
            IAsyncResult result
            )
        {
            try
            {
                Debug.Assert(null != result);

                StoragePage page = (StoragePage)result.AsyncState;

                _responseStreamer.EndWrite(result);

                // The next read starts only after the previous write has completed, so at most one
                // read or write is outstanding at a time.
                if (true == page.HasMorePages)
                {
                    page.UpdatePage();
                    _BeginRequestPages(page);
                }
                else
                {
                    _CloseStreams();
                  
                     // The end-of-stream payload is the single command byte of the page type just
                     // sent.
                     _BeginWriteCommand(PlaybackCommands.ReportEndOfStream, _CreatePayloadCommand(_command)); 
                }
            }
            catch (Exception ex)
            {
                _Error(_responseStreamer, ex, "BeginWritePage_Complete=" + ex.Message);
            }
        }

        private IAsyncResult _BeginWriteCommand(
            PlaybackCommands command,
            Byte[] payload
            )
        {
            try
            {
                return _responseStreamer.BeginWrite((byte)command, payload, _BeginWriteCommand_Complete, _responseStreamer);
            }
            catch(Exception ex)
            {
                _Error("BeginWriteCommand: " + ex.Message);
            }
            return null;
        }

        private void _BeginWriteCommand_Complete(
            IAsyncResult result
            )
        {
            try
            {
                Debug.Assert(null != result);

                HttpResponseStreamer streamer = (HttpResponseStreamer)result.AsyncState;

                streamer.EndWrite(result);

                // Completing the streamer finishes the asynchronous request that
                // BeginProcessRequest returned.
                streamer.Complete();
            }
            catch(Exception ex)
            {
                _Error(_responseStreamer, ex, "BeginWriteCommand_Complete: " + ex.Message);
            }
        }

        private IAsyncResult _BeginWriteNoMoreData()
        {
            try
            {
                Byte[] payload = new Byte[1];

                return _responseStreamer.BeginWrite((byte)PlaybackCommands.ReportNoMoreData, payload, _BegineWriteNoMoreData_Complete,_responseStreamer);
            }
            catch(Exception ex)
            {
                _Error("BegineWriteNoMoreData: " + ex.Message);
            }
            return null;

        }

        private void _BegineWriteNoMoreData_Complete(
            IAsyncResult result
            )
        {
            try
            {
                Debug.Assert(null != result);

                HttpResponseStreamer streamer = (HttpResponseStreamer)result.AsyncState;

                streamer.EndWrite(result);

                // On this path end-of-stream carries ReportNoMoreData, unlike the normal finish,
                // where it carries the page command.
                _BeginWriteCommand(PlaybackCommands.ReportEndOfStream,
                    _CreatePayloadCommand(PlaybackCommands.ReportNoMoreData));  
            }
            catch(Exception ex)
            {
                _Error(_responseStreamer, ex, "BegineWriteNoMoreData_Complete: " + ex.Message);
            }
        }

        private Byte[] _CreatePayloadCommand(
            PlaybackCommands command
            )
        {
            return new Byte[] { (Byte)command };
        }

        private void _Error(
            String message
            )
        {
            try
            {
                // Exceptions raised while closing are passed to Application.UnhandledException
                // rather than thrown.
                _CloseStreams();
            }
            catch (Exception ex)
            {
                Application.UnhandledException(ex);
            }
        }

        private void _Error(
            Utilities.AsyncResult result,
            Exception exception,
            string message
            )
        {
            try
            {
                // The streamer is completed with the exception before the streams are closed, so
                // the request ends with the original error even if closing then fails.
                result.Complete(exception);
            }
            catch (Exception ex)
            {
                Application.UnhandledException(ex);
            }
            _Error(message);
        }



        #endregion

        #region Fields
        private const int ZIP_LOCAL_FILE_HEADER_LENGTH = 30;
        /// <summary>
        /// The command byte written before every page is set once by the constructor.
        /// </summary>
        private PlaybackCommands _command;

        private HttpResponseStreamer _responseStreamer;
        private Stream _stream;
        private ZipInputStream _zipStream;

        /// <summary>
        /// These hold the recording's length and where it starts inside _stream: the whole file
        /// with offset 0, or the stored zip entry's size and data offset.
        /// </summary>
        private Int64 _fileSize;
        private Int64 _fileOffset;
        #endregion

        #region Constructor

        public StorageReader(
            PlaybackCommands command
            )
        {
            _command = command;

            _responseStreamer = null;
            _stream = null;
            _zipStream = null;

            _fileSize = 0;
            _fileOffset = 0;
        }

        #endregion
    }
}
