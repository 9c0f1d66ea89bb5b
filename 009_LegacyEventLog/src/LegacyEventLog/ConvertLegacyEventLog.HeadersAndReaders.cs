/*
 * Supplies the header records, element lookup tables, value parsers, time-alignment helpers and
 * message collection used while converting a legacy event log. The parsers read from an XmlReader
 * placed on an element or attribute. On empty or unparsable input they record a warning and return
 * 0 or null instead of throwing. Warnings and errors build up in two StringBuilder fields through
 * the appendMessage overloads, which add a "Line N: " prefix when the reader reports a position.
 * The time helpers shift manikin and instructor timestamps using offsets held on the instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Resources;
using System.Diagnostics.CodeAnalysis;


namespace Dramevan {
    /// <summary>
    /// Reads a Debrief event log and converts that log to version 6.9 format.
    /// </summary>
    public partial class ConvertLegacyEventLog {
        /// <summary>
        /// Timing and identity values taken from a log's header; the DateTime fields are nullable,
        /// and the time helpers below check them for null before using them.
        /// </summary>
        private class LogHeader {
            public String debriefVersion;
            public String productId;
            public String lang;
            public DateTime? startDate;
            public DateTime? firstTimestamp;
            public String filenameBase;
            public int nextEventId;
            public DateTime? fastForwardStartTime;
        }

        private class ElementHeader {
            public DateTime? timestamp;
            public TimeSpan whenTime;
            public String grade;
            public String Level;
        }

        /// <summary>
        /// Describes how one kind of legacy element is handled: Kind selects the category of
        /// conversion and ValueMode the format of its value.
        /// </summary>
        private struct ElementInfo {
            public enum ElementKind {
                Ignore,
                InstructorFeedback,
                InstructorFeedbackArg1,
                VideoInstructorFeedback,
                FastForward,
                EventValue,
                EventValueDefib,
                EventValuePacing,
                EventText,
                EventPacing,
                EventMapText,
                EventBP,
                EventCPR,
                DrugEvent,
                EventEnum,
                Parameter,
                Comment,
                ScenarioPatientInfo
            };

            public enum ParameterKind {
                Default,
                Airway,
                Auscultate,
                Pacing,
                BP,
                CO2,
                CmH2O,
                Convulsion,
                Ecg,
                Eyelid,
                Moderate,
                Pupil,
                StomacDecompression,
                Temp,
                TextTrueFalse,
                TrueFalse,
                UpperCase,
                Urine,
                MapText,
                MapValue,
                Volume,
                // Parameters in the Default mode carry their value as the element's text.
                Text = Default
            };

            public string text;
            public ElementKind Kind;
            public ParameterKind ValueMode;
            public bool? start;
            public bool mapDefault;
            public Dictionary<string, string> map;
        }

        /// <summary>
        /// Built once by makeElementInfo when the type is initialized and shared by every converter
        /// instance.
        /// </summary>
        private static Dictionary<string, ElementInfo> elementInfo = makeElementInfo();

        private struct EventIdMapping {
            public string SourceName;
            public string UnitName;
        }

        /// <summary>
        /// Built once by makeLog2IdMap at type initialization and shared by all instances, like
        /// elementInfo.
        /// </summary>
        private static Dictionary<string, EventIdMapping> log2Id = makeLog2IdMap();

        /// <summary>
        /// Returns 0 with a warning when the attribute is missing or empty. A value that fails to
        /// parse, such as "12a" or one past int.MaxValue, also gives 0, because TryParse sets its
        /// out value to 0 on failure, plus a warning.
        /// </summary>
        private int parseIntAttribute(XmlReader reader, String attribute) {
            String s = reader.GetAttribute(attribute);
            if( String.IsNullOrEmpty(s) ) {
                appendWarning("Int attribute: \"" + attribute + "\" of element: \"" + reader.Name + "\" is empty", reader);
                return 0;
            }
            int i = 0;
            if( !int.TryParse(s, out i) ) {
                appendWarning("Int attribute: \"" + attribute + "\" of element: \"" + reader.Name + "\" with value \"" + s + "\" can not be converted to int", reader);
            }
            return i;
        }


        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", MessageId = "System.Xml.XmlReader.Read(System.String)")]
        private DateTime? parseTimeStampDateTimeAttribute(XmlReader reader, String attribute) {
            String s = reader.GetAttribute(attribute);
            if( String.IsNullOrEmpty(s) ) {
                appendWarning("Attribute: \"" + attribute + "\" of element: \"" + reader.Name + "\" is empty", reader);
                return null;
            }
            // Everything from the first '+' on is discarded rather than applied, so
            // "2010-05-03T10:20:30+02:00" is read as 10:20:30 UTC.
            int pos = s.IndexOf('+');
            if( pos >= 0 ) {
                // Old style +00:00 signifies UTC time
                s = s.Substring(0,pos);
            } else if( s.Length > 16 ) {
                // Strings of 16 characters or fewer skip this suffix trimming and are parsed as
                // they are.
                if( s.EndsWith("00:00") ) {
                    // toUTCString puts the literal UTC at -05:00 on the end so we have to replace it
                    s = s.Substring(0,s.Length-5);
                } else if( s[s.Length-5]=='-' && s.EndsWith(":00") ) {
                    // Reached when the fifth character from the end is '-' and the string ends in
                    // ":00", for example a suffix "-5:00"; those five characters are dropped and
                    // the rest is read as UTC.
                    s = s.Substring(0,s.Length-5);
                }
            }
            DateTime dt;
            // Invariant culture keeps parsing independent of the machine's locale; AssumeUniversal
            // makes a string without an offset count as UTC, and AdjustToUniversal returns it with
            // UTC kind.
            if( DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt) ) {
                return dt;
            }
            appendWarning("Attribute: \"" + attribute + "\" of element: \"" + reader.Name + "\" with value \"" + s + "\" can not be converted to DateTime", reader);
            return null;
        }


        private DateTime ajustInstructroApplicationTime(DateTime utc) {
            return utc + this.instructorApplicationClockOffset;
        }


        /// <summary>
        /// In auto mode with both times known, the manikin clock is pinned to the server start and
        /// the instructor clock offset is not added: with firstTimestamp 10:00:00, serverStartTime
        /// 10:00:05 and manikinTime 10:01:00 the result is 10:01:05. Otherwise the header lag is
        /// added, for example startDate 10:00:03 minus firstTimestamp 10:00:00 gives 3 s, then the
        /// clock offset; with neither header time, only the offset is added.
        /// </summary>
        private DateTime ajustManikinTime(DateTime manikinTime,LogHeader header) {
            if( this.isAutoMode && header.firstTimestamp!=null && this.serverStartTime!=null ) {
                // Alignment to server is exact
                return manikinTime + (this.serverStartTime.Value-header.firstTimestamp.Value);
            }
            if( header.firstTimestamp!=null && header.startDate!=null ) {
                TimeSpan manikinMainLag = header.startDate.Value - header.firstTimestamp.Value;
                return manikinTime + manikinMainLag + this.instructorApplicationClockOffset;
            }
            return manikinTime + this.instructorApplicationClockOffset;
        }

        /// <summary>
        /// Writes XML comments only for values that are present: a nonzero clock offset and a known
        /// start date, the date in the sortable "s" format.
        /// </summary>
        private void insertHeaderTimeOffsetComment(XmlWriter writer, LogHeader header) {
            if( this.instructorApplicationClockOffset!=default(TimeSpan) ) {
                writer.WriteComment("Instructor Application/SimView offset: " + this.instructorApplicationClockOffset.ToString("G", CultureInfo.InvariantCulture));
            }
            if( header.startDate!=null ) {
                writer.WriteComment("Orginal Instructor Application StartTime (UTC): " + header.startDate.Value.ToString("s", CultureInfo.InvariantCulture));
            }
        }

        private void insertElementTimeOffsetComment(XmlWriter writer, LogHeader header) {
            if( header.firstTimestamp!=null ) {
                writer.WriteComment("Orginal Manikin StartTime (UTC): " + header.firstTimestamp.Value.ToString("s", CultureInfo.InvariantCulture));
                if( header.startDate!=null ) {
                    writer.WriteComment("Manikin/Instructor Application Lag: " + this.instructorApplicationManikinLag.ToString("G", CultureInfo.InvariantCulture));
                    // Example: startDate 10:00:03, firstTimestamp 10:00:00 and a lag of 1 s give
                    // 00:00:02, written in "G" format as "0:00:00:02.0000000".
                    TimeSpan manikinMainOffset = header.startDate.Value - header.firstTimestamp.Value - this.instructorApplicationManikinLag;
                    writer.WriteComment("Manikin/Instructor Application Offset: " + manikinMainOffset.ToString("G", CultureInfo.InvariantCulture));
                }
            }
        }



        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", MessageId = "System.Xml.XmlReader.Read(System.String)")]
        private int parseIntElement(XmlReader reader) {
            String s = parseTextElement(reader);
            if( String.IsNullOrEmpty(s) ) {
                appendWarning("Int value of element: \"" + reader.Name + "\" is empty", reader);
                return 0;
            }
            int i = 0;
            if( !int.TryParse(s,out i) ) {
                appendWarning("The element: \"" + reader.Name + "\" with value \"" + s + "\" can not be converted to int", reader);
            }
            return i;
        }

        /// <summary>
        /// Trims and lowercases first, so " True " and "1" both give true. Empty text gives null
        /// without a warning, while any other unrecognised text gives null with a warning.
        /// </summary>
        private bool? parseBoolElementEmpty(XmlReader reader) {
            String s = parseTextElement(reader).Trim().ToLowerInvariant();
            if( String.IsNullOrEmpty(s) ) {
                return null;
            }
            if( s=="true" || s=="1" ) {
                return true;
            }
            if( s=="false" || s=="0" ) {
                return false;
            }
            appendWarning("Bool value: \"" + s + "\" of element: \"" + reader.Name + "\" can not be converted to bool", reader);
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", MessageId = "System.Xml.XmlReader.Read(System.String)")]
        private static String parseTextElement(XmlReader reader) {
            StringBuilder builder = new StringBuilder();
            while( reader.Read() ) {
                if( reader.NodeType==XmlNodeType.EndElement ) {
                    break;
                }
                if( reader.NodeType==XmlNodeType.Text || reader.NodeType==XmlNodeType.CDATA ) {
                    builder.Append(reader.Value);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The error and warning overloads differ only in which StringBuilder field, error or
        /// warning, receives the text.
        /// </summary>
        private void appendError(String s) {
            appendMessage(ref this.error,s);
        }

        private void appendError(String s, int lineNumber) {
            appendMessage(ref this.error,s,lineNumber);
        }

        private void appendError(String s, XmlReader reader) {
            appendMessage(ref this.error,s,reader);
        }

        private void appendWarning(String s) {
            appendMessage(ref this.warning, s);
        }

        private void appendWarning(String s, int lineNumber) {
            appendMessage(ref this.warning, s, lineNumber);
        }

        private void appendWarning(String s, XmlReader reader) {
            appendMessage(ref this.warning, s, reader);
        }


        /// <summary>
        /// The builder is created on the first non-empty message, so a null field means nothing was
        /// recorded; null or empty messages are ignored, and later messages are separated by '\n'.
        /// </summary>
        private void appendMessage(ref StringBuilder message,String s) {
            if( message==null ) {
                if( String.IsNullOrEmpty(s) ) {
                    return;
                }
                message = new StringBuilder(s);
            } else if( !String.IsNullOrEmpty(s) ) {
                message.Append('\n');
                message.Append(s);
            }
        }

        private void appendMessage(ref StringBuilder message, String s, int lineNumber) {
            if( lineNumber>0) {
                if( !String.IsNullOrEmpty(s) ) {
                    appendMessage(ref message,"Line " + lineNumber + ": " + s);
                }
            } else {
                appendMessage(ref message, s);
            }
        }

        private void appendMessage(ref StringBuilder message, String s, XmlReader reader) {
            IXmlLineInfo info = reader as IXmlLineInfo;
            if( info==null ) {
                appendMessage(ref message, s);
            } else {
                appendMessage(ref message, s, info.LineNumber);
            }
        }
    }
}
