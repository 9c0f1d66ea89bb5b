/*
 * Splits a multipart request body into its file parts, keeping each part's content type, file name
 * and raw bytes. The whole stream is buffered into one byte array, then decoded once into a string
 * so regular expressions can find headers and delimiters. Two cursors advance together through the
 * loop: a character position in the decoded string and a byte position in the raw array, so file
 * bytes are copied from the original data rather than from decoded text. All parsing happens in
 * the constructor; callers then read Success and Content.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dramevan.Web.Helpers
{
    public class MultipartParser
    {
        public MultipartParser(Stream stream)
        {
            this.Parse(stream, Encoding.UTF8);
        }

        public MultipartParser(Stream stream, Encoding encoding)
        {
            this.Parse(stream, encoding);
        }

        private void Parse(Stream stream, Encoding encoding)
        {
            this.Success = false;

            // Read the stream into a byte array
            var data = this.ToByteArray(stream);

            // Copy to a string for header parsing
            var content = encoding.GetString(data);

            // The first line should contain the delimiter
            var delimiterEndIndex = content.IndexOf("\r\n");

            // Without a line break there is no delimiter line, so parsing stops with Success false
            // and Content left unset.
            if (delimiterEndIndex <= -1) return;

            var delimiter = content.Substring(0, content.IndexOf("\r\n"));

            int pos = 0;
            int bytePos = 0;
            this.Content = new List<MultipartContent>();

            while (true)
            {
                // Find the content type
                var parameterRegex = new Regex(@"(?<=Content\-Type\:)(.*?)(?=\r\n\r\n)");
                var parameterMatch = parameterRegex.Match(content, pos);

                // Find the file name parameter
                var filenameRegex = new Regex(@"(?<=filename\=\"")(.*?)(?=\"")");
                var filenameMatch = filenameRegex.Match(content, pos);

                // A part needs both a Content-Type header and a filename attribute at or after the
                // cursor; the first search that misses either one ends the loop.
                if (!parameterMatch.Success || !filenameMatch.Success) break;

                var contentType = parameterMatch.Value.Trim();
                var filename = filenameMatch.Value.Trim();
                var contentStartPos = parameterMatch.Index + parameterMatch.Length + "\r\n\r\n".Length;
                // The byte start is found by encoding the characters between the cursor and the
                // content start and adding that count to bytePos, which keeps the two cursors
                // aligned when headers contain multibyte characters.
                var contentStartByte = bytePos + encoding.GetByteCount(content.Substring(pos, contentStartPos - pos));
                var contentDelimiter = "\r\n" + delimiter;

                var contentEndPos = content.IndexOf(contentDelimiter, contentStartPos);
                var contentSize = contentEndPos - contentStartPos;

                var fcontent = content.Substring(contentStartPos, contentSize);
                var contentDelimiterBytes = encoding.GetBytes(contentDelimiter);
                var contentEndByte = this.IndexOf(data, contentDelimiterBytes, contentStartByte);
                var fileContents = new byte[contentEndByte - contentStartByte];
                Array.Copy(data, contentStartByte, fileContents, 0, fileContents.Length);

                this.Content.Add(new MultipartContent{ContentType = contentType, FileName = filename, FileContents = fileContents});

                // Both cursors move past the delimiter so the next regex and byte searches start
                // after this part.
                pos = contentEndPos + contentDelimiter.Length;
                bytePos = contentEndByte + contentDelimiterBytes.Length;
            }
            // Reached after any number of parts, including none.
            this.Success = true;
        }

        /// <summary>
        /// Naive byte search returning the index of the first full match of serachFor at or after
        /// startIndex, or -1. Example: searching {13,10,45} in {13,13,10,45} matches 13 at index 0,
        /// fails on the next byte, resumes at index 1 and returns 1.
        /// </summary>
        private int IndexOf(byte[] searchWithin, byte[] serachFor, int startIndex)
        {
            int index = 0;
            int startPos = Array.IndexOf(searchWithin, serachFor[0], startIndex);

            if (startPos != -1)
            {
                while ((startPos + index) < searchWithin.Length)
                {
                    if (searchWithin[startPos + index] == serachFor[index])
                    {
                        index++;
                        if (index == serachFor.Length)
                        {
                            return startPos;
                        }
                    }
                    else
                    {
                        startPos = Array.IndexOf<byte>(searchWithin, serachFor[0], startPos + index);
                        if (startPos == -1)
                        {
                            return -1;
                        }
                        index = 0;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Reads in 32 KB chunks until Read returns zero, accumulating everything in a memory
        /// stream.
        /// </summary>
        private byte[] ToByteArray(Stream stream)
        {
            var buffer = new byte[32768];

            using (var ms = new MemoryStream())
            {
                while (true)
                {
                    var read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        return ms.ToArray();
                    ms.Write(buffer, 0, read);
                }
            }
        }

        public bool Success { get; private set; }
        public List<MultipartContent> Content;
    }
}
