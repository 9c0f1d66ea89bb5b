/*
 * Converts the elements of a legacy event log, read through an XmlReader, into LogElement/LogItem
 * records written to an XmlWriter. parseLogElement reads nodes until the reader runs out. It sends
 * each element to one handler, chosen by the kind that elementInfo gives for the element name;
 * names not found there produce a warning and are handled as text events. Each handler opens the
 * two wrapper elements with writeLogElementLogItemBegin, writes one inner element, then closes
 * both with writeLogElementLogItemEnd. LogHeader carries the next event id and any pending
 * fast-forward start time from one call to the next, so elements must be passed in log order.
 * Event ids come from the log2Id mapping, or else from translated text.
 */
using System;
using System.IO.Compression;
using System.Text;
using System.Resources;
using System.Xml;
using System.Net;
using DrugLib;
using static Zalrevel.DrugFileLib.Enumerations;

namespace Dramevan
{
    public partial class ConvertLegacyEventLog
    {
        /// <summary>
        /// Convenience overload for callers that only need the id and not the unset flag; it
        /// forwards to the four-argument version and discards the flag.
        /// </summary>
        private string unifiedEventIdFromLogElement(string elementName, string elementText, string value)
        {
            bool isUnset;
            return unifiedEventIdFromLogElement(elementName, elementText, value, out isUnset);
        }

        // Filter out unset events; we need to know which elements are unset events 
        private string unifiedEventIdFromLogElement(string elementName, string elementText, string value, out bool isUnsetEvent)
        {
            // The flag starts false so that every path that does not find an unset event reports
            // false, including the null return.
            isUnsetEvent = false;
            EventIdMapping map;
            if (!string.IsNullOrEmpty(elementName))
            {
                // The element name is tried first; when it matches, the element text is never
                // consulted, even if the text has a mapping of its own.
                if (log2Id.TryGetValue(elementName, out map))
                {
                    // A value of exactly "0" counts as unset only when the mapping has a UnitName.
                    // For example, value "0" with UnitName set returns UnitName and sets the flag,
                    // while value "1", or "0" with no UnitName, returns SourceName.
                    if (!string.IsNullOrEmpty(value) && value == "0" && !string.IsNullOrEmpty(map.UnitName))
                    {
                        isUnsetEvent = true;
                        return map.UnitName;
                    }
                    else
                        return map.SourceName;
                }
            }

            // Fallback lookup by element text. It only ever yields SourceName, so an element
            // matched this way can never be reported as unset.
            if (!string.IsNullOrEmpty(elementText))
            {
                if (log2Id.TryGetValue(elementText, out map))
                    return map.SourceName;
            }

            // Null means neither the name nor the text has a mapping; callers then build the id
            // from translated text.
            return null;
        }

        private void parseLogElement(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader)
        {
            // Consumes the reader to its end. Only Element nodes are dispatched, and a matched
            // element's kind alone decides which handler writes its record.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    ElementInfo c;
                    if (elementInfo.TryGetValue(reader.Name, out c))
                    {
                        switch (c.Kind)
                        {
                            // Ignore writes nothing for this element; the loop simply goes on with
                            // the next node the reader returns.
                            case ElementInfo.ElementKind.Ignore:
                                break;
                            case ElementInfo.ElementKind.FastForward:
                                parseFastForward(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.InstructorFeedback:
                            case ElementInfo.ElementKind.InstructorFeedbackArg1:
                            case ElementInfo.ElementKind.VideoInstructorFeedback:
                                parseInstructorFeedback(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.EventValue:
                            case ElementInfo.ElementKind.EventValueDefib:
                            case ElementInfo.ElementKind.EventValuePacing:
                            case ElementInfo.ElementKind.EventText:
                            case ElementInfo.ElementKind.EventPacing:
                            case ElementInfo.ElementKind.EventMapText:
                            case ElementInfo.ElementKind.EventBP:
                            case ElementInfo.ElementKind.EventCPR:
                            case ElementInfo.ElementKind.EventEnum:
                                parseEventValue(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.DrugEvent:
                                parseDrugEvent(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.Parameter:
                                parseParameter(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.Comment:
                                parseComment(reader, writer, elementHeader, logHeader, c);
                                break;
                            case ElementInfo.ElementKind.ScenarioPatientInfo:
                                parseScenarioPatientInfo(reader, writer, elementHeader, logHeader, c);
                                break;
                        }
                    }
                    else
                    {
                        // An unknown element is not dropped: after the warning it is written as an
                        // EventText event, so it still gets an id and a LogElement record.
                        appendWarning("Unknown Log Element type: \"" + reader.Name + "\"", reader);
                        parseEventValue(reader, writer, elementHeader, logHeader, new ElementInfo { Kind = ElementInfo.ElementKind.EventText });
                    }
                }
            }
        }

        /// <summary>
        /// Opens LogElement and LogItem and leaves both open for the caller's inner element;
        /// writeLogElementLogItemEnd must be called afterwards to close them in reverse order.
        /// </summary>
        private void writeLogElementLogItemBegin(XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader)
        {
            writer.WriteStartElement("LogElement");
            // Ids are taken from the shared counter and then incremented, so consecutive records
            // get consecutive ids; for example 5, then 6.
            writer.WriteAttributeString("Id", logHeader.nextEventId.ToString());
            logHeader.nextEventId++;
            // Timestamp is written only when the element carries one. It is adjusted by
            // ajustManikinTime and then written as Windows file time (100-nanosecond ticks since
            // 1601, UTC).
            if (elementHeader.timestamp != null)
            {
                writer.WriteAttributeString("Timestamp", ajustManikinTime(elementHeader.timestamp.Value, logHeader).ToFileTimeUtc().ToString());
            }
            writer.WriteAttributeString("When_msec", elementHeader.whenTime.TotalMilliseconds.ToString());
            writer.WriteAttributeString("EditStatus", "ORIGINAL");
            writer.WriteAttributeString("Level", elementHeader.Level);
            writer.WriteStartElement("LogItem");
        }

        private void writeLogElementLogItemEnd(XmlWriter writer)
        {
            // The two closes match the two opens in writeLogElementLogItemBegin, innermost first.
            writer.WriteEndElement(); // LogItem.
            writer.WriteEndElement(); // LogElement.
        }

        private void parseFastForward(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo c)
        {
            writeLogElementLogItemBegin(writer, elementHeader, logHeader);
            // Start and stop are told apart only by element name; any other FastForward-kind
            // element name is treated as a stop.
            if (reader.Name == "FastForwardStart")
            {
                // The start time is stored on the shared LogHeader so that a later FastForwardStop
                // can measure the real time that passed.
                logHeader.fastForwardStartTime = elementHeader.timestamp;

                writer.WriteStartElement("FastForwardStart");
                writer.WriteAttributeString("Reporter", "UNKNOWN");
                writer.WriteAttributeString("Seconds", "60");
            }
            else
            {
                writer.WriteStartElement("FastForwardStop");
                writer.WriteAttributeString("Seconds", parseTextElement(reader));
                // Both a pending start and the stop's own timestamp are required. For example, a
                // start at 10:00:00 and a stop at 10:00:45 give ReallyElapsed_msec 45000.
                if (logHeader.fastForwardStartTime != null && elementHeader.timestamp != null)
                {
                    TimeSpan elapsed = elementHeader.timestamp.Value - logHeader.fastForwardStartTime.Value;
                    // Clearing the start pairs each stop with exactly one start, so a second stop
                    // without a new start goes to the error branch.
                    logHeader.fastForwardStartTime = null;
                    writer.WriteAttributeString("ReallyElapsed_msec", elapsed.TotalMilliseconds.ToString());
                }
                else
                {
                    // Reached when no start is pending or when this stop has no timestamp; in the
                    // second case a pending start stays stored.
                    appendError("FastForwardStop without a FastForwardStart", reader);
                    writer.WriteAttributeString("ReallyElapsed_msec", "60");
                }
            }
            writer.WriteEndElement();
            writeLogElementLogItemEnd(writer);
        }

        private void parseInstructorFeedback(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo c)
        {
            writeLogElementLogItemBegin(writer, elementHeader, logHeader);
            writer.WriteStartElement("InstructorFeedback");
            writer.WriteAttributeString("Reporter", "UNKNOWN");
            if (c.Kind == ElementInfo.ElementKind.VideoInstructorFeedback)
            {
                writer.WriteAttributeString("Tag", "DRAMEVAN video recording started");
            }
            writer.WriteStartElement("Feedback");

            // Only the Arg1 kind adds the placeholder suffix. For example, text "Check pulse"
            // becomes the key "Check pulse: {Arg1}", and the argument value is written separately
            // under Arguments.
            bool hasArg1 = c.Kind == ElementInfo.ElementKind.InstructorFeedbackArg1;
            string key;
            if (hasArg1)
                key = c.text + ": {Arg1}";
            else
                key = c.text;

            string translation = translator.GetString(key, culture);
            // When a translation exists it is tagged with the log's language; otherwise the
            // untranslated key is written and tagged "en".
            if (translation != null)
            {
                writer.WriteAttributeString("Lang", logHeader.lang);
                writer.WriteString(translation);
            }
            else
            {
                writer.WriteAttributeString("Lang", "en");
                writer.WriteString(key);
            }
            writer.WriteEndElement(); // Feedback
            if (hasArg1)
            {
                writer.WriteStartElement("Arguments");
                writer.WriteStartElement("NameValue");
                writer.WriteAttributeString("Name", "Arg1");
                // The argument value is read from the element's text only after Feedback has been
                // written; the element's text supplies no other part of the record.
                writer.WriteAttributeString("Value", parseTextElement(reader));
                writer.WriteEndElement(); // NameValue
                writer.WriteEndElement(); // Arguments
            }
            writer.WriteEndElement(); // InstructorFeedback
            writeLogElementLogItemEnd(writer);
        }

        private string translate(string text)
        {
            // Falls back to the input when the translation is null, empty or whitespace, so the
            // result is never blank unless the input is.
            string translation = translator.GetString(text, culture);
            if (string.IsNullOrWhiteSpace(translation))
                return text;
            return translation;
        }

        private void parseEventValue(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo c)
        {
            writeLogElementLogItemBegin(writer, elementHeader, logHeader);
            writer.WriteStartElement("Event");
            writer.WriteAttributeString("Role", "UNKNOWN");
            writer.WriteAttributeString("Reporter", "UNKNOWN");
            // Each branch below sets the EventId attribute exactly once and may add an EventValue
            // child before the shared Event close.
            if (c.Kind == ElementInfo.ElementKind.EventText)
            {
                string value = reader.GetAttribute("value");
                // The element text is HTML-decoded before lookup. A mapped unified id wins;
                // otherwise the decoded text itself, translated, becomes the EventId.
                string text = WebUtility.HtmlDecode(parseTextElement(reader));
                string eventId;
                if (!string.IsNullOrEmpty(eventId = unifiedEventIdFromLogElement(reader.Name, text, value)))
                    writer.WriteAttributeString("EventId", eventId);
                else
                    writer.WriteAttributeString("EventId", translate(text));
            }
            else
            {
                if (c.Kind == ElementInfo.ElementKind.EventPacing)
                {
                    string level = reader.GetAttribute("level");
                    string melody = parseTextElement(reader);
                    string text;
                    // Four fixed words are turned into translated sentences; any other word is
                    // kept as written and logs a warning.
                    switch (melody)
                    {
                        case "start":
                            text = translate("Pacing started");
                            break;
                        case "nocapture":
                            text = translate("Pacing capture stopped");
                            break;
                        case "stop":
                            text = translate("Pacing stopped");
                            break;
                        case "capture":
                            // With a level the text includes the threshold. For example, level
                            // "45" gives "Pacing capture. Threshold45 mA", with no space added
                            // between the label and the number.
                            if (!string.IsNullOrEmpty(level))
                            {
                                text = translate("Pacing capture.");
                                text = text + " " + translate("Threshold") + level + " mA";
                            }
                            else
                                text = translate("Pacing Capture");
                            break;
                        default:
                            appendWarning("Unknown pacing text: \"" + melody + "\"", reader);
                            text = melody;
                            break;
                    }
                    writer.WriteAttributeString("EventId", text);
                }
                else if (c.Kind == ElementInfo.ElementKind.EventMapText)
                {
                    string elementName = reader.Name;
                    string text = parseTextElement(reader);
                    // When mapDefault is set, an unmapped value falls back to the text itself;
                    // otherwise the fallback is empty and the last argument is true.
                    string mappedValue = mapValue(reader, elementName, text, c.map, c.mapDefault ? text : "", !c.mapDefault);
                    // Values that are already unified ids, starting with "Zalrevel.Event", are
                    // written untranslated, while all other values go through translation.
                    if (mappedValue.StartsWith("Zalrevel.Event"))
                        writer.WriteAttributeString("EventId", mappedValue);
                    else
                        writer.WriteAttributeString("EventId", translate(mappedValue));
                }
                else if (c.Kind == ElementInfo.ElementKind.EventEnum)
                {
                    bool isUnset;
                    // An unset event gets the mapping's UnitName as its id and no EventValue; any
                    // other value gets SourceName, with c.text as the value.
                    string eventId = unifiedEventIdFromLogElement(reader.Name, null, reader.GetAttribute("value"), out isUnset);
                    writer.WriteAttributeString("EventId", eventId);
                    if (!isUnset)
                        writer.WriteElementString("EventValue", c.text);
                }
                else if (c.Kind == ElementInfo.ElementKind.EventBP)
                {
                    writer.WriteAttributeString("EventId", translate(c.text));
                    // Written as systolic over diastolic, for example "120/80"; a missing
                    // attribute leaves its side empty.
                    writer.WriteElementString("EventValue", reader.GetAttribute("Systolic") + "/" + reader.GetAttribute("Diastolic"));
                }
                else if (c.Kind == ElementInfo.ElementKind.EventCPR)
                {
                    string format = reader.GetAttribute("format");
                    // Only the QCPR summary format is built from attributes. Any other format uses
                    // the decoded element text as the EventId and writes no value.
                    if (!string.IsNullOrEmpty(format) && format == "QCPRPerformanceLogFormat")
                    {
                        writer.WriteAttributeString("EventId", translate(c.text));
                        // QCPR complex performance summary CPR feedback
                        string rate = reader.GetAttribute("rate");
                        string depth = reader.GetAttribute("depth");
                        string release = reader.GetAttribute("release");
                        string handsOn = reader.GetAttribute("handsOn");

                        // Labels and numbers are joined without spaces, apart from those inside
                        // the labels. For example, rate 110, depth 55, release 90 and handsOn 85
                        // give "Rate110/min, Depth55mm, OK rel90, Hands on85" when no translation
                        // applies.
                        StringBuilder builder = new StringBuilder();
                        builder.Append(translate("Rate"));
                        builder.Append(rate);
                        builder.Append(translate("/min, Depth"));
                        builder.Append(depth);
                        builder.Append(translate("mm, OK rel"));
                        builder.Append(release);
                        builder.Append(translate(", Hands on"));
                        builder.Append(handsOn);

                        string EventValue = builder.ToString();
                        if (!string.IsNullOrEmpty(EventValue))
                            writer.WriteElementString("EventValue", EventValue);
                    }
                    else
                    {
                        string text = WebUtility.HtmlDecode(parseTextElement(reader));
                        writer.WriteAttributeString("EventId", text);
                    }
                }
                else
                {
                    StringBuilder EventId = new StringBuilder();
                    string eventId;
                    // A mapped id is used as it stands. Otherwise the translated c.text is used,
                    // with the unit in brackets when present; for example, "Heart rate" and "bpm"
                    // give "Heart rate [bpm]".
                    if (!string.IsNullOrEmpty(eventId = unifiedEventIdFromLogElement(reader.Name, null, null)))
                    {
                        EventId.Append(eventId);
                    }
                    else
                    {
                        EventId.Append(translate(c.text));
                        string unit = reader.GetAttribute("unit");
                        if (!string.IsNullOrEmpty(unit))
                        {
                            EventId.Append(" [");
                            EventId.Append(translate(unit));
                            EventId.Append("]");
                        }
                    }
                    writer.WriteAttributeString("EventId", EventId.ToString());

                    StringBuilder EventValue = new StringBuilder();
                    if (c.Kind == ElementInfo.ElementKind.EventValue)
                    {
                        string value = reader.GetAttribute("value");
                        // The value attribute takes priority; the element text is read only when
                        // the attribute is missing or empty.
                        if (string.IsNullOrEmpty(value))
                            EventValue.Append(parseTextElement(reader));
                        else
                            EventValue.Append(value);
                    }
                    else if (c.Kind == ElementInfo.ElementKind.EventValueDefib)
                    {
                        string energy = reader.GetAttribute("energy");
                        string biphasic = reader.GetAttribute("biphasic");
                        string text = parseTextElement(reader);
                        // When the text is "999", the energy and "J" are left out and only the
                        // waveform word is written. For example, energy 150 with biphasic "true"
                        // gives "150J biphasic".
                        if (text != "999")
                        {
                            EventValue.Append(energy);
                            EventValue.Append(translate("J"));
                            EventValue.Append(" ");
                        }
                        // Any biphasic value other than exactly "true", including a missing one,
                        // is reported as monophasic.
                        if (biphasic == "true")
                            EventValue.Append(translate("biphasic"));
                        else
                            EventValue.Append(translate("monophasic"));
                    }
                    else if (c.Kind == ElementInfo.ElementKind.EventValuePacing)
                    {
                        string enabled = reader.GetAttribute("enabled");
                        // Only an enabled value of exactly "true" writes the value attribute;
                        // anything else writes the translated "Pacing disabled".
                        if (enabled == "true")
                            EventValue.Append(reader.GetAttribute("value"));
                        else
                            EventValue.Append(translate("Pacing disabled"));
                    }
                    else
                    {
                        appendError("Unknown Event: " + c.Kind, reader);
                    }

                    string v;
                    // An empty value leaves out the EventValue element entirely rather than
                    // writing an empty one.
                    if (!string.IsNullOrEmpty(v = EventValue.ToString()))
                        writer.WriteElementString("EventValue", v);
                }
            }
            writer.WriteEndElement(); // Event
            writeLogElementLogItemEnd(writer);
        }

        private void parseDrugEvent(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo c)
        {
            writeLogElementLogItemBegin(writer, elementHeader, logHeader);

            string drugEnumString = reader.GetAttribute("drug");
            // With no drug attribute, non-empty element content is written as a plain Event and
            // the method returns early. Empty content falls through to the DrugEvent path with the
            // missing drug string.
            if (drugEnumString == null || drugEnumString.Length == 0)
            {
                // Both Event and the two wrappers are closed before the return, so the early exit
                // still leaves the output balanced.
                string s = reader.ReadString();
                if (s.Length > 0)
                {
                    writer.WriteStartElement("Event");
                    writer.WriteAttributeString("Reporter", "UNKNOWN");
                    writer.WriteAttributeString("Role", "UNKNOWN");
                    writer.WriteAttributeString("EventId", s);
                    writer.WriteEndElement();

                    writeLogElementLogItemEnd(writer);
                    return;
                }
            }

            // The drug string is HTML-decoded for lookup. A found drug is written as
            // "Zalrevel.Drug." plus its id; otherwise the undecoded attribute is written as is.
            Drug drug = DrugList.get().getDrugFromDrugEnumString(WebUtility.HtmlDecode(drugEnumString));
            writer.WriteStartElement("DrugEvent");
            writer.WriteAttributeString("Reporter", "UNKNOWN");
            writer.WriteAttributeString("Role", "UNKNOWN");
            if (drug != null)
                writer.WriteAttributeString("DrugId", "Zalrevel.Drug." + drug.getId().ToString());
            else
                writer.WriteAttributeString("DrugId", drugEnumString);

            string route = reader.GetAttribute("route");
            AdminTypeEnum routeId;
            // A known route is written as its AdminTypeEnum name; an unknown or missing route is
            // written as it stands.
            if (route != null && routeMap.TryGetValue(route, out routeId))
                writer.WriteAttributeString("RouteEnumId", routeId.ToString());
            else
                writer.WriteAttributeString("RouteEnumId", route);

            // Dose and unit are joined by one space whether or not either attribute is present;
            // for example, value "1" and unit "mg" give "1 mg".
            StringBuilder print = new StringBuilder();
            print.Append(reader.GetAttribute("value"));
            print.Append(' ');
            print.Append(reader.GetAttribute("unit"));
            writer.WriteAttributeString("DoseAndUnit", print.ToString());

            // Started is written only when the element's info defines start; otherwise the
            // attribute is left out.
            if (c.start != null)
                writer.WriteAttributeString("Started", c.start.Value ? "true" : "false");

            writer.WriteEndElement();

            writeLogElementLogItemEnd(writer);
        }
    }
}
