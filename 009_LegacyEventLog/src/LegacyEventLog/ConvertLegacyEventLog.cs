using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using static Zalrevel.DrugFileLib.Enumerations;
using Zalrevel.DrugFileLib;
using System.Resources;
using System.Globalization;
using System.IO;

namespace Dramevan
{
    public partial class ConvertLegacyEventLog
    {

        /// <summary>
        /// Maps route names to administration types; lookups use the default case-sensitive
        /// comparer, so "oral" would not match "Oral". Several names share a target: "Tablet" and
        /// "Oral" both give Oral_Solid, "Spray" and "Inhaler" both give Inh_Spray_Aerosol, and
        /// "Dermal" maps to AdminTypeEnum.Invalid.
        /// </summary>
        readonly Dictionary<string, AdminTypeEnum> routeMap = new Dictionary<string, AdminTypeEnum> {
            { "Infusion", AdminTypeEnum.IV },
            { "IV/IO bolus", AdminTypeEnum.IV_Bolus },
            { "Rectal", AdminTypeEnum.Rectal_Gel },
            { "Autoinjector", AdminTypeEnum.Orn_Syringe_Inj },
            { "Intramuscular", AdminTypeEnum.Inj_IM },
            { "Tablet", AdminTypeEnum.Oral_Solid },
            { "Gastric tube", AdminTypeEnum.Gastric_Tube },
            { "Subcutaneous", AdminTypeEnum.Inj_SubQ },
            { "Nebulized", AdminTypeEnum.InhNebulized_Sol },
            { "Gas", AdminTypeEnum.Inh_Gas },
            { "Spray", AdminTypeEnum.Inh_Spray_Aerosol },
            { "Oral", AdminTypeEnum.Oral_Solid },
            { "Inhaler", AdminTypeEnum.Inh_Spray_Aerosol },
            { "Dermal", AdminTypeEnum.Invalid }, //LD_Not_Defined
            { "Endotracheal", AdminTypeEnum.Inj_ET_Bolus },
            { "IV/IO push", AdminTypeEnum.Inj_IV_Push }
    };

        private TimeSpan instructorApplicationManikinLag = TimeSpan.FromSeconds(1d);

        /// <summary>
        /// The whole conversion runs in the constructor: it reads the legacy XML from input, writes
        /// the converted log to output, then rewrites output in place. That means output must be
        /// readable, writable and seekable, and the caller must check getValid and the description
        /// methods afterwards.
        /// </summary>
        public ConvertLegacyEventLog(Stream input, Stream output, DateTime? serverStartTime = null, TimeSpan instructorApplicationClockOffset = new TimeSpan(), XmlWriterSettings settings = null)
        {
            this.instructorApplicationClockOffset = instructorApplicationClockOffset;
            this.serverStartTime = serverStartTime;
            // Caller settings are used unchanged; only when none are given are indented default
            // settings created.
            if (settings == null)
            {
                settings = new XmlWriterSettings();
                settings.Indent = true;
            }
            translator = Translations.ResourceManager;
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                // Comments, processing instructions and whitespace are skipped, so the loops below
                // only ever see elements, text and end tags.
                XmlReaderSettings rsettings = new XmlReaderSettings();
                rsettings.IgnoreComments = true;
                rsettings.IgnoreProcessingInstructions = true;
                rsettings.IgnoreWhitespace = true;
                try
                {
                    using (XmlReader reader = XmlReader.Create(input, rsettings))
                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Only a root named "simtest" is converted; any other element is
                                // passed to appendError together with the reader.
                                switch (reader.Name)
                                {
                                    case "simtest":
                                        parseSimTest(reader, writer);
                                        break;
                                    default:
                                        appendError("Unknown element: " + reader.Name, reader);
                                        break;
                                }
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    // A malformed document returns here, so fixStartTime is skipped; the using
                    // block still disposes the writer on the way out.
                    appendError(e.Message);
                    return;
                }
            }

            // This runs after the writer's using block, so the writer has been disposed and its
            // output flushed before the stream is read back.
            fixStartTime(output);
        }

        /// <summary>
        /// Set from the product element's lang attribute; stays null until a product element has
        /// been read.
        /// </summary>
        private CultureInfo culture;
        private ResourceManager translator;

        private bool isAutoMode;
        private TimeSpan instructorApplicationClockOffset;
        private DateTime? serverStartTime;
        /// <summary>
        /// Both builders stay null until something is reported; getValid and the description
        /// methods treat null as nothing to report.
        /// </summary>
        private StringBuilder error;
        private StringBuilder warning;

        public bool getValid()
        {
            return error == null;
        }

        public string getErrorDescription()
        {
            if (error != null)
            {
                return error.ToString();
            }
            return "";
        }

        public string getWarningDescription()
        {
            if (warning != null)
            {
                return warning.ToString();
            }
            return "";
        }

        /// <summary>
        /// With both present the result reads
        /// "Errors:\n&lt;errors&gt;\n\nWarnings:\n&lt;warnings&gt;\n"; with neither it is the empty
        /// string.
        /// </summary>
        public string getErrorAndWarningDescription()
        {

            StringBuilder builder = new StringBuilder();
            if (error != null)
            {
                builder.Append("Errors:\n");
                builder.Append(error);
                builder.Append("\n");
            }
            if (warning != null)
            {
                if (error != null)
                {
                    builder.Append("\n");
                }
                builder.Append("Warnings:\n");
                builder.Append(warning);
                builder.Append("\n");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Walks the children of simtest and fills one LogHeader that is shared by all of them.
        /// Each subtree reader's first Read lands on the element itself, so the parse methods start
        /// at that element. Because the header is only written when the first logElement is met,
        /// product and modeltrace data count only if they come before the Log element.
        /// </summary>
        private void parseSimTest(XmlReader reader, XmlWriter writer)
        {
            LogHeader logHeader = new LogHeader();
            logHeader.debriefVersion = reader.GetAttribute("CompatibleDebriefVersion");
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "product":
                            logHeader.productId = reader.GetAttribute("id");
                            logHeader.lang = reader.GetAttribute("lang");
                            // new CultureInfo throws CultureNotFoundException for a name the
                            // platform does not know; that exception is not an XmlException, so
                            // the constructor does not catch it.
                            culture = new CultureInfo(GetWantedCultureFromString(logHeader.lang));
                            break;
                        case "metainfo":
                            XmlReader subReader = reader.ReadSubtree();
                            if (subReader.Read())
                            {
                                parseMetaInfo(subReader, logHeader);
                            }
                            break;
                        case "modeltrace":
                        case "debriefing":
                            XmlReader subReader2 = reader.ReadSubtree();
                            // parseModelTrace stops at each "mold" element it meets, so this loop
                            // calls it again to go on from there until the subtree ends.
                            while (subReader2.Read())
                            {
                                parseModelTrace(subReader2, logHeader);
                            }
                            break;
                        case "Log":
                            XmlReader subReader3 = reader.ReadSubtree();
                            if (subReader3.Read())
                            {
                                parseLog(subReader3, writer, logHeader);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Examples: null or "" gives "en", "US" gives "en-us", "ZH" or "zh-cn" gives "zh-CN". Any
        /// other value is only lowercased, so "DE" gives "de".
        /// </summary>
        private static string GetWantedCultureFromString(string lang)
        {
            string newCultureName = lang;
            if (string.IsNullOrEmpty(newCultureName))
            {
                newCultureName = "en";
            }

            newCultureName = newCultureName.ToLower();
            switch (newCultureName)
            {
                case "us": newCultureName = "en-us"; break;
                case "zh":
                case "zh-cn": newCultureName = "zh-CN"; break;
            }
            return newCultureName;
        }

        private void parseMetaInfo(XmlReader reader, LogHeader logHeader)
        {
            // Reads the metainfo subtree to its end and extracts nothing, so the outer reader
            // moves past it.
            while (reader.Read())
            {
            }
        }

        /// <summary>
        /// Each call reads forward to the next "mold" element and then returns. Auto mode is set
        /// only by a pckPatientFileName element whose value is not "Healthyadult.patient". Once
        /// isAutoMode is true, nothing in this class resets it.
        /// </summary>
        private void parseModelTrace(XmlReader reader, LogHeader logHeader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "mold")
                {
                    string var = reader.GetAttribute("var");
                    if (var != "pckPatientFileName")
                    {
                        break;
                    }
                    string val = reader.GetAttribute("value");
                    if (val == "Healthyadult.patient")
                    {
                        break;
                    }
                    isAutoMode = true;
                    return;
                }
            }

        }

        /// <summary>
        /// The output Log element is started lazily at the first logElement, so a Log with no
        /// logElement children writes nothing. Attributes must be written before the first child
        /// element, which is why SessionDateTime_UTC comes first.
        /// </summary>
        private void parseLog(XmlReader reader, XmlWriter writer, LogHeader logHeader)
        {
            bool writeHeader = false;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {

                    switch (reader.Name)
                    {
                        case "startDateTime":
                            // The six attributes are read as local wall-clock time and converted
                            // to UTC. For example, 14:00 in a UTC+2 zone becomes 12:00Z. An
                            // out-of-range value such as month 13 makes the DateTime constructor
                            // throw.
                            logHeader.startDate = new DateTime(
                                                parseIntAttribute(reader, "year"),
                                                parseIntAttribute(reader, "month"),
                                                parseIntAttribute(reader, "day"),
                                                parseIntAttribute(reader, "hours"),
                                                parseIntAttribute(reader, "minutes"),
                                                parseIntAttribute(reader, "seconds"),
                                                DateTimeKind.Local).ToUniversalTime();
                            break;
                        case "filenamebase":
                            logHeader.filenameBase = parseTextElement(reader);
                            break;
                        case "scenarioInfo":
                        case "miscellaneous":
                        case "ScenarioComment":
                        case "initialState":
                            // These sections carry nothing for the output; each is read to its end
                            // only so the loop resumes after it.
                            XmlReader subReader = reader.ReadSubtree();
                            while (subReader.Read())
                            {
                            }
                            break;
                        case "logElement":
                            if (!writeHeader)
                            {
                                writeHeader = true;
                                writer.WriteStartElement("Log");
                                writer.WriteAttributeString("GeneratedBy", "LegacyConverter");

                                if (logHeader.startDate.HasValue)
                                {
                                    // The "s" sortable format with invariant info gives a
                                    // culture-independent value such as 2000-01-02T03:04:05.
                                    writer.WriteAttributeString("SessionDateTime_UTC", ajustInstructroApplicationTime(logHeader.startDate.Value)
                                        .ToString("s", DateTimeFormatInfo.InvariantInfo));
                                }

                                insertHeaderTimeOffsetComment(writer, logHeader);

                                writer.WriteElementString("ScenarioName", logHeader.filenameBase);
                                writer.WriteElementString("ScenarioLanguage", logHeader.lang);
                                writer.WriteElementString("SessionLanguage", logHeader.lang);
                                writer.WriteElementString("Instructors", "");
                                writer.WriteElementString("Students", "");
                                string manikin = string.Empty;
                                // Only the listed product ids are mapped to a manikin name; any
                                // other id, including a missing one, writes an empty ManikinUsed.
                                switch (logHeader.productId)
                                {
                                    case "sm3g":
                                        manikin = "SimMan 3G";
                                        break;
                                    case "ALS":
                                        manikin = "ALS Simulator Advanced";
                                        break;
                                    case "SimBaby":
                                    case "SimMan":
                                    case "SimJunior":
                                    case "SimMom":
                                    case "SimNewB":
                                        manikin = logHeader.productId;
                                        break;
                                    default:
                                        break;
                                }
                                writer.WriteElementString("ManikinUsed", manikin);
                                writer.WriteElementString("DeviceUsed", "");
                                writer.WriteStartElement("LogElements");
                            }
                            ElementHeader elementHeader = new ElementHeader();
                            initElementHeader(reader, elementHeader);
                            // The first logElement's timestamp is stored in the shared header, and
                            // the element offset comment is written just once, ahead of that
                            // element's output.
                            if (!logHeader.firstTimestamp.HasValue)
                            {
                                logHeader.firstTimestamp = elementHeader.timestamp;
                                insertElementTimeOffsetComment(writer, logHeader);
                            }

                            XmlReader actionReader = reader.ReadSubtree();
                            if (actionReader.Read())
                            {
                                parseLogElement(actionReader, writer, elementHeader, logHeader);
                            }
                            break;
                    }
                }
            }
            // Closes LogElements and then Log, in reverse order of opening; both were opened
            // together, so this is needed only if a header was written.
            if (writeHeader)
            {
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Among LogElement nodes with When_msec of 0, this finds the one with the largest
        /// Timestamp and remembers its Id. Every element with a smaller Id then gets that
        /// Timestamp. Example: Id 1 ts 100 when 0, Id 2 ts 150 when 0, Id 3 ts 90 when 5000 gives
        /// last_timestamp 150 and last_id 2, so Id 1's Timestamp becomes 150 and Ids 2 and 3 keep
        /// theirs.
        /// </summary>
        private void fixStartTime(Stream output)
        {
            try
            {
                output.Seek(0, SeekOrigin.Begin);
                XmlDocument doc = new XmlDocument();
                doc.Load(output);

                long last_timestamp = 0;
                long last_id = 0;

                XmlNodeList logElementNodeList = doc.GetElementsByTagName("LogElement");
                foreach (XmlNode node in logElementNodeList)
                {
                    try
                    {
                        // A node without one of these attributes, or with a non-numeric value,
                        // throws here and is skipped by the empty catch.
                        long timestamp = Convert.ToInt64(node.Attributes.GetNamedItem("Timestamp").Value);
                        long when = Convert.ToInt64(node.Attributes.GetNamedItem("When_msec").Value);
                        long id = Convert.ToInt64(node.Attributes.GetNamedItem("Id").Value);
                        if (when == 0 && timestamp > last_timestamp)
                        {
                            last_id = id;
                            last_timestamp = timestamp;
                        }
                    }
                    catch (Exception) { };
                }

                // If no element has When_msec 0 with a positive Timestamp, the timestamps are left
                // as they are, but the document is still saved back below.
                if (last_timestamp > 0)
                {
                    foreach (XmlNode node in logElementNodeList)
                    {
                        try
                        {
                            long id = Convert.ToInt64(node.Attributes.GetNamedItem("Id").Value);
                            if (id < last_id)
                            {
                                node.Attributes.GetNamedItem("Timestamp").Value = last_timestamp.ToString();
                            }
                        }
                        catch (Exception) { };
                    }
                }

                // Truncation is needed because the saved document can be shorter than what was
                // written first, and leftover bytes would otherwise trail it.
                output.Seek(0, SeekOrigin.Begin);
                output.SetLength(0);
                doc.Save(output);

            }
            catch (XmlException e)
            {
                appendError(e.Message);
            }
        }

        /// <summary>
        /// Fills the per-element header from the logElement attributes: the parsed timestamp, the
        /// elapsed time from hours, minutes and seconds, a grade taken from the marker, and the
        /// priority as Level.
        /// </summary>
        private void initElementHeader(XmlReader reader, ConvertLegacyEventLog.ElementHeader h)
        {
            h.timestamp = parseTimeStampDateTimeAttribute(reader, "timestamp");
            // TimeSpan(h, m, s) accepts values beyond their usual range. For example, 0 h 90 m 0 s
            // becomes 1:30:00.
            h.whenTime = new TimeSpan(
              parseIntAttribute(reader, "hours"),
              parseIntAttribute(reader, "minutes"),
              parseIntAttribute(reader, "seconds"));
            string marker = reader.GetAttribute("marker");
            // Markers "0,1" and "2,0" grade WRONG; a missing marker, "0,0", "1,0", "1,1" and "2,1"
            // grade CORRECT. An unrecognised marker only adds a warning and leaves grade at
            // whatever the ElementHeader already holds.
            switch (marker)
            {
                case null:
                case "0,0":
                    h.grade = "CORRECT"; // default is correct for training gradings
                    break;
                case "0,1":
                case "2,0":
                    h.grade = "WRONG";
                    break;
                case "2,1":
                case "1,0":
                    h.grade = "CORRECT";
                    break;
                case "1,1":
                    h.grade = "CORRECT"; // the only differenc is that with 1,1 the frame is not displayed - so same as 1,0
                    break;
                default:
                    appendWarning("Unknown marker attribute: \"" + marker + "\"", reader);
                    break;
            }
            h.Level = reader.GetAttribute("priority");
        }
    }

}
