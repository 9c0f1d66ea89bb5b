/*
 * Converts legacy event-log XML elements into the new log format one element at a time, reading
 * from an XmlReader positioned on the source element and writing to an XmlWriter. parseParameter
 * picks a conversion by the element's ParameterKind and emits one or more ParameterValue entries,
 * while parseComment and parseScenarioPatientInfo emit Comment entries with an INSTRUCTOR
 * reporter. Each item is wrapped by writeLogElementLogItemBegin and writeLogElementLogItemEnd, so
 * the writer must be at a point where a log item may start. Input problems go to appendWarning or
 * appendError along with the reader, and the shown code follows each such call with a fallback
 * value rather than returning. The two utilities map strings through lookup tables and read
 * numeric attributes with the invariant culture.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dramevan
{
public partial class ConvertLegacyEventLog
{
	#region private background worker

	/// <summary>
	/// Writes one log item holding a ParameterValues element, and elementInfo.ValueMode picks the
	/// branch. Every branch must leave exactly one ParameterValue element open, because the two
	/// WriteEndElement calls at the end close it and then ParameterValues. Branches that emit
	/// several values close the current ParameterValue and open a new one. The ECG and Airway
	/// branches consume child nodes up to the end tag of the parameter element.
	/// </summary>
	private void parseParameter(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo elementInfo)
	{
		writeLogElementLogItemBegin(writer, elementHeader, logHeader);

		writer.WriteStartElement("ParameterValues");
		writer.WriteAttributeString("Reporter", "MANIKIN");

		// Captured before any Read call, so the child loops can still recognise the matching end
		// tag after the reader has moved on.
		string name = reader.Name;


		writer.WriteStartElement("ParameterValue");

		// Blood pressure yields two values from the Systolic and Diastolic attributes, each
		// ParamId being elementInfo.text plus a fixed suffix.
		if (elementInfo.ValueMode == ElementInfo.ParameterKind.BP)
		{
			writer.WriteAttributeString("ParamId", elementInfo.text+".Systolic_mmHg");
			writer.WriteAttributeString("ParamValue", reader.GetAttribute("Systolic"));

			writer.WriteEndElement();
			writer.WriteStartElement("ParameterValue");

			writer.WriteAttributeString("ParamId", elementInfo.text+".Diastolic_mmHg");
			writer.WriteAttributeString("ParamValue", reader.GetAttribute("Diastolic"));
		}
		else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Auscultate)
		{
			string soundLocation = reader.GetAttribute("soundLocation");
			string paramValueId = elementInfo.text;
			// An unknown location is logged as an error, yet a value is still written, with a
			// ParamId that carries only the .PresetName suffix after elementInfo.text.
			switch (soundLocation)
			{
				case "bowel": paramValueId += ".Bowel"; break;
				case "heart": paramValueId += ".Heart"; break;
				case "leftLung": paramValueId += ".LungLeft"; break;
				case "rightLung": paramValueId += ".LungRight"; break;
				default: appendError("Unknown soundLocation: \""+soundLocation+"\"", reader); break;
			}
			paramValueId += ".PresetName";
			writer.WriteAttributeString("ParamId", paramValueId);
			writer.WriteAttributeString("ParamValue", parseTextElement(reader));
		}
		else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Pacing)
		{
			writer.WriteAttributeString("ParamId", elementInfo.text);
			var enabled = reader.GetAttribute("enabled");
			writer.WriteAttributeString("ParamValue", enabled);

			// Only the exact string "true" adds a second entry, the pacing threshold taken from
			// the value attribute; any other or missing enabled value writes just the first entry.
			if (enabled == "true")
			{
				writer.WriteEndElement();
				writer.WriteStartElement("ParameterValue");

				writer.WriteAttributeString("ParamId", "Zalrevel.Response.Pacing.Threshold_mA");
				writer.WriteAttributeString("ParamValue", reader.GetAttribute("value"));
			}
		}
		else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Ecg)
		{
			string rhythm = null;
			string extrasystole = null;
			string extrasystoleRate = null;
			string heartRate = null;

			// Collects up to four child values until the parameter's end tag. A later child with
			// the same name overwrites an earlier one, so the last one wins.
			while(reader.Read())
			{
				if (reader.NodeType==XmlNodeType.Element)
				{
					switch (reader.Name)
					{
					case "Rhythm":
						string valueRhythm = parseTextElement(reader);
						// An unknown rhythm is warned about but passed through unchanged, so it
						// still counts as present in the check below.
						switch (valueRhythm)
						{
							case "Sinus Rhythm": rhythm = "SINUS"; break;
							case "Sinus Rhythm with Ischemia": rhythm = "SINUS_ISCHAEMIA"; break;
							case "Sinus Rhythm, Post Ischemia": rhythm = "SINUS_POST_ISCHAEMIA"; break;
							case "Sinus with Inferior AMI, ST elevation": rhythm = "SINUS_AMI_INFERIOR"; break;
							case "Sinus with Anterior AMI, ST elevation": rhythm = "SINUS_AMI_ANTERIOR"; break;
							case "Sinus with Anterior AMI, Late": rhythm = "SINUS_AMI_ANTERIOR_LATE"; break;
							case "Sinus with LBBB": rhythm = "SINUS_LBBB"; break;
							case "Sinus with RBBB": rhythm = "SINUS_RBBB"; break;
							case "Sinus with Left Ventricular Hypertrophy": rhythm = "SINUS_HYPERTROPHIA"; break;
							case "Sinus with Hyperkalemia": rhythm = "HYPER_KALEMIA"; break;
							case "Sinus WPW": rhythm = "SINUS_WPW"; break;
							case "Sinus with right axis deviation": rhythm = "SINUS_RIGHT_HYPERTROPHIA"; break;
							case "Sinus with right ventricular hypertrophy": rhythm = "SINUS_RIGHT_HYPERTROPHIA_STRESSED"; break;
							case "Sinus with prolonged QT time": rhythm = "SINUS_PROLONGED_QT"; break;
							case "1° AV-Block": rhythm = "AV_BLOCK1"; break;
							case "2° AV-Block type 1": rhythm = "AV_BLOCK2I"; break;
							case "2° AV-Block type 2": rhythm = "AV_BLOCK2II"; break;
							case "3° AV-Block": rhythm = "AV_BLOCK3"; break;
							case "Ventricular Standstill": rhythm = "VENTRICULAR_STANDSTILL"; break;
							case "Supraventricular Tachycardia (SVT)": rhythm = "SVT"; break;
							case "Atrial Tachycardia with Wandering Pacem.": rhythm = "WANDERING_PACEMAKER"; break;
							case "Atrial Flutter (AF)": rhythm = "A_FLUTTER"; break;
							case "Atrial Fibrillation (AFib)": rhythm = "A_FIB"; break;
							case "Junctional Rhythm": rhythm = "JUNCTIONAL_RHYTHM"; break;
							case "Idioventricular": rhythm = "ASYSTOLE_IDIOVENTRICULAR"; break;
							case "Ventricular Tachycardia (VT)": rhythm = "VT"; break;
							case "Torsade de Pointes": rhythm = "TORSADE_DE_POINT"; break;
							case "Ventricular Fibrillation (VF)": rhythm = "VF"; break;
							case "Asystole": rhythm = "ASYSTOLE"; break;
							case "Pacemaker Ventr.": rhythm = "PACER_VVI"; break;
							case "Pacemaker A-V seq.": rhythm = "PACER_DDD"; break;
							case "Pacemaker LOC": rhythm = "PACER_VVI_MALE_FUNCTION"; break;
							default: appendWarning("Unknown rhythm type: \""+valueRhythm+"\"", reader); rhythm = valueRhythm; break;
						}
						break;

					case "Extrasystole":
						string valueExtrasystole = parseTextElement(reader);
						// Unlike rhythm, an unknown extrasystole stays null and is therefore not
						// written at all.
						switch (valueExtrasystole)
						{
							case "Unifocal PVC": extrasystole = "UNIFOCAL_PVC"; break;
							case "Coupled PVC": extrasystole = "COUPLED_PVC"; break;
							case "PVC RonT": extrasystole = "PVC_R_ON_T"; break;
							case "SVES": extrasystole = "PAC_PJC"; break;
							default: appendWarning("Unknown extrasystole type: \""+valueExtrasystole+"\"", reader); break;
						}
						break;

					case "ExtrasystoleRate":
						extrasystoleRate = parseTextElement(reader); break;

					case "HR":
						heartRate = parseTextElement(reader); break;

					// Unknown children only produce a warning; the loop keeps reading.
					default: // reader.Name
						appendWarning("Unknown ECG Element type: \""+reader.Name+"\"", reader);
						break;
					}
				}
				else if (reader.NodeType==XmlNodeType.EndElement && reader.Name==name) break;
			}

			// Without a rhythm an error is logged and the first ParameterValue gets no attributes,
			// while the optional values below are still written after it.
			if (rhythm==null)
			{
				appendError("No rhythm for ECG element", reader);
			}
			else
			{
				writer.WriteAttributeString("ParamId", elementInfo.text);
				writer.WriteAttributeString("ParamValue", rhythm);
			}

			// Each optional value closes the current ParameterValue and opens a new one. Entries
			// therefore appear in the fixed order extrasystole, rate, heart rate, each only when
			// its child was present.
			if (extrasystole!=null)
			{
				writer.WriteEndElement();
				writer.WriteStartElement("ParameterValue");
				writer.WriteAttributeString("ParamId", "Zalrevel.Response.Ecg.Extrasystole");
				writer.WriteAttributeString("ParamValue", extrasystole);
			}

			if (extrasystoleRate!=null)
			{
				writer.WriteEndElement();
				writer.WriteStartElement("ParameterValue");
				writer.WriteAttributeString("ParamId", "Zalrevel.Response.Ecg.ExtrasystoleFrequency");
				writer.WriteAttributeString("ParamValue", extrasystoleRate);
			}

			if (heartRate!=null)
			{
				writer.WriteEndElement();
				writer.WriteStartElement("ParameterValue");
				writer.WriteAttributeString("ParamId", "Zalrevel.Response.Ecg.HeartRate_bpm");
				writer.WriteAttributeString("ParamValue", heartRate);
			}
		}
		else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Airway)
		{
			string elementName = null;
			string elementValue = null;

			// Stops after the first airwayElement that has a name or a value attribute. Because
			// Read runs before the null checks, one more node is read before the loop ends.
			while(reader.Read() && elementName==null && elementValue==null)
			{
				if (reader.NodeType==XmlNodeType.Element)
				{
					switch (reader.Name)
					{
					case "airwayElement":
						elementName = reader.GetAttribute("name");
						elementValue = reader.GetAttribute("value");
						break;

					default: // reader.Name
						appendWarning("Unknown Airway Element type: \""+reader.Name+"\"", reader);
						break;
					}
				}
				else if (reader.NodeType==XmlNodeType.EndElement && reader.Name==name) break;
			}

			if(elementName==null)
			{
				appendError("Missing airwayElement name attribute", reader);
			}
			else
			{
				string nameParamId = null;
				string valueParamId = null;
				// Shared lookup for on/off elements: "100" becomes "true" and "0" becomes "false".
				// Any other value is warned about and mapped to the empty default.
				var trueFalseMap = new Dictionary<string,string>() { { "100", "true" }, { "0", "false" } };
				// Turns the legacy name into a ParamId and a value. SeeSaw Breathing, Retractions
				// and Breathing pattern all write to the same BreathingPattern ParamId. The
				// two-way cases treat "0" as NORMAL and everything else, a missing value included,
				// as the alternative. Percent-style entries copy the value unchanged. An unknown
				// name logs an error and leaves both ids null.
				switch (elementName)
				{
				case "Chest Rise": nameParamId = "Zalrevel.Response.Respiration.ChestRise"; valueParamId = mapValue(reader, name, elementValue, new Dictionary<string,string>() { { "0", "NORMAL" }, { "1", "SHALLOW" }, { "2", "DEEP" }, { "3", "IRREGULAR" } }, defaultValue:"", useWarning:true); break;
				case "SeeSaw Breathing": nameParamId = "Zalrevel.Response.Respiration.BreathingPattern"; valueParamId = elementValue=="0" ? "NORMAL" : "SEESAW"; break;
				case "Left Decr. Lung Compliance": nameParamId = "Zalrevel.Response.Airway.LungComplianceLeft_Percent"; valueParamId = elementValue; break;
				case "Right Decr. Lung Compliance": nameParamId = "Zalrevel.Response.Airway.LungComplianceRight_Percent"; valueParamId = elementValue; break;
				case "Left lung resistance": nameParamId = "Zalrevel.Response.Airway.LungResistanceLeft_Percent"; valueParamId = elementValue; break;
				case "Right lung resistance": nameParamId = "Zalrevel.Response.Airway.LungResistanceRight_Percent"; valueParamId = elementValue; break;
				case "Left Pneumothorax": nameParamId = "Zalrevel.Response.Airway.PneumothoraxLeft"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Right Pneumothorax": nameParamId = "Zalrevel.Response.Airway.PneumothoraxRight"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Tongue": nameParamId = "Zalrevel.Response.Airway.TongueEdema_Percent"; valueParamId = elementValue; break;
				case "Retractions": nameParamId = "Zalrevel.Response.Respiration.BreathingPattern"; valueParamId = elementValue=="0" ? "NORMAL" : "RETRACTION"; break;
				case "Torso Motion": nameParamId = "Zalrevel.Response.TorsoMotion_Percent"; valueParamId = elementValue; break;
				case "Laryngospasm": nameParamId = "Zalrevel.Response.Airway.Laryngospasm"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Pharyngeal Obstruction": nameParamId = "Zalrevel.Response.Airway.PharyngealObstruction"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				// Cyanosis maps "100" to "80" and "0" to "0"; other values warn, since useWarning
				// defaults to true, and become empty.
				case "Cyanosis": nameParamId = "Zalrevel.Response.SpO2.CyanosisThreshold_Percent"; valueParamId = mapValue(reader, name, elementValue, map:new Dictionary<string,string>() { { "100", "80" }, { "0", "0" } }); break;
				case "Fontanelle": nameParamId = "Zalrevel.Response.Fontanelle.IsFull"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Trismus": nameParamId = "Zalrevel.Response.Airway.Trismus"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Breathing pattern": nameParamId = "Zalrevel.Response.Respiration.BreathingPattern"; valueParamId = mapValue(reader, name, elementValue, map:new Dictionary<string,string>() { { "0", "NORMAL" }, { "1", "RETRACTION" }, { "2", "SEESAW" } }); break;
				case "Decr. Cervical ROM": nameParamId = "Zalrevel.Response.Airway.DecreasedCervicalMotion"; valueParamId = mapValue(reader, name, elementValue, useWarning:true, map:trueFalseMap); break;
				case "Stomach decompression": nameParamId = "Zalrevel.Response.Airway.StomachDistentionVer2"; valueParamId = mapValue(reader, name, elementValue, map:new Dictionary<string,string>() { { "100", "ENABLED" }, { "0", "DISABLED" } }); break;
				// Stomach rise keeps its legacy name as the ParamId and maps 0, 50 and 100 to Off,
				// Shallow and Deep.
				case "Stomach rise": nameParamId = "Stomach rise"; valueParamId = mapValue(reader, name, elementValue, map:new Dictionary<string,string>() { { "0", "Off" }, { "50", "Shallow" }, { "100", "Deep" } }); break;
				default: appendError("Unknown airwayElement name: \""+elementName+"\"", reader); break;
				}
				writer.WriteAttributeString("ParamId", nameParamId);
				writer.WriteAttributeString("ParamValue", valueParamId);
			}
		}
		else
		{
			// All remaining kinds write a single value under elementInfo.text, so each branch
			// below only has to set value.
			writer.WriteAttributeString("ParamId", elementInfo.text);

			string value;
			if (elementInfo.ValueMode == ElementInfo.ParameterKind.MapText)
			{
				string t = parseTextElement(reader);
				// Unmapped text is warned about and then written unchanged, because the text
				// itself is the default.
				value = mapValue(reader, name, t, elementInfo.map, defaultValue:t, useWarning:true);
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.MapValue)
			{
				// The value attribute takes precedence; the element text is read only when the
				// attribute is absent.
				var mapValue = reader.GetAttribute("value");
				if (mapValue!=null)
				{
					// The this. prefix is required because the local mapValue variable hides the
					// method of the same name.
					value = this.mapValue(reader, name, mapValue, elementInfo.map, defaultValue:mapValue, useWarning:true);
				}
				else
				{
					var text = parseTextElement(reader);
					// The greedy match takes whatever follows the last colon, e.g. "a:b: 3"
					// captures " 3", which is trimmed to "3" and then mapped. Text without a
					// colon, or spanning several lines, does not match and is written unchanged.
					var m = Regex.Match(text, @"^.*:(.*)$");
					if (m.Success)
					{
						mapValue = m.Groups[1].ToString().Trim();
						value = this.mapValue(reader, name, mapValue, elementInfo.map, defaultValue:mapValue, useWarning:true);
					}
					else
					{
						value = text;
					}
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Temp)
			{
				// A missing or unparsable value reads as 0 with a warning. Fahrenheit becomes
				// Celsius, e.g. 212 F gives (212-32)*5/9 = 100. Any other or missing unit passes
				// the number through unchanged.
				double temp = parseDoubleAttribute(reader, "value");
				if (reader.GetAttribute("unit")=="F")
				{
					double c2 = (temp-32)*5/9;
					value = c2.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					value = temp.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.CO2)
			{
				double co2 = parseDoubleAttribute(reader, "value");
				string unit = reader.GetAttribute("unit");
				// kPa becomes mmHg via 760/101.325, e.g. 5 kPa gives about 37.5. Percent is
				// multiplied by 7.13, e.g. 5 % gives 35.65. Any other unit leaves the number
				// unchanged. The invariant culture keeps a point as decimal separator.
				if (unit=="kPa")
				{
					double co2_mmHg = co2*760/101.325;
					value = co2_mmHg.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (unit=="%")
				{
					double co2_mmHg = co2*7.13;
					value = co2_mmHg.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					value = co2.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.CmH2O)
			{
				double v = parseDoubleAttribute(reader, "value");
				string unit = reader.GetAttribute("unit");
				// Both spellings, with the letter O and with a zero, are accepted. Dividing by
				// about 1.3595 gives mmHg, e.g. 27.19 cmH2O becomes about 20.
				if (unit=="cmH2O" || unit=="cmH20")
				{
					double mmHg = v/ 1.35951025002753020;
					value = mmHg.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					value = v.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.TrueFalse)
			{
				string v = reader.GetAttribute("value");
				// An empty attribute counts as true. A missing attribute is null, so it falls to
				// the warning branch and is written as it stands.
				if (v=="1" || v=="enabled" || v=="") value = "true";
				else if (v=="0" || v=="disabled") value = "false";
				else { appendWarning("Unknown ParameterTrueFalse Value: \""+v+"\"", reader); value = v; }
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.TextTrueFalse)
			{
				string v = parseTextElement(reader);
				// Only these four exact texts are recognised; anything else warns and is written
				// unchanged.
				if (v=="on" || v=="FBAO detected") value = "true";
				else if (v=="off" || v=="FBAO removed") value = "false";
				else { appendWarning("Unknown ParameterTrueFalse Value: \""+v+"\"", reader); value = v; }
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Eyelid)
			{
				string v = parseTextElement(reader);
				if (v=="Eyelid status: Right wide open, left closed") value = "RIGHT_OPEN_LEFT_CLOSED";
				else if (v=="Eyelid status: Right closed, left wide open") value = "RIGHT_CLOSED_LEFT_OPEN";
				else if (v=="Eyelid status: Closed") value = "CLOSED";
				else if (v=="Eyelid status: Half open") value = "HALF_OPEN";
				else if (v=="Eyelid status: Wide open") value = "WIDE_OPEN";
				else { appendWarning("Unknown ParameterEyelid Value: \""+v+"\"", reader); value = v; }
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Moderate)
			{
				string v = parseTextElement(reader);
				// The checks run in this order and match substrings, so surrounding text is
				// allowed. The four levels map to 0, 33, 67 and 100, and anything else warns and
				// falls back to 0.
				if (v.Contains("lung resistance normal")) value = "0";
				else if (v.Contains("lung resistance moderate")) value = "33";
				else if (v.Contains("lung resistance high")) value = "67";
				else if (v.Contains("lung resistance maximal")) value = "100";
				else { appendWarning("Unknown ParameterModerate Value: \""+v+"\"", reader); value = "0"; }
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.StomacDecompression)
			{
				string v = reader.GetAttribute("value");
				// Only the exact strings 0, 50 and 100 are recognised. Anything else, a missing
				// attribute included, warns and falls back to DISABLED.
				if (v=="0") value = "DISABLED";
				else if (v=="50") value = "ENABLED";
				else if (v=="100") value = "INFLATED";
				else { appendWarning("Unknown ParameterStomacDecompression Value: \""+v+"\"", reader); value = "DISABLED"; }
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.UpperCase)
			{
				// A missing attribute yields an empty string rather than null.
				value = (reader.GetAttribute("value") ?? "").ToUpperInvariant();
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Pupil)
			{
				var leftResponse = reader.GetAttribute("leftResponse");
				var rightResponse = reader.GetAttribute("rightResponse");
				// Order matters: equal pairs are checked first, then right "direct only" before
				// left. If both sides are "direct only" the result is RIGHT_DIRECT_ONLY_LEFT_NONE.
				if (leftResponse=="none" && rightResponse=="none") value = "NONE";
				else if (leftResponse=="normal" && rightResponse=="normal") value = "NORMAL";
				else if (leftResponse=="slow" && rightResponse=="slow") value = "SLOW";
				else if (rightResponse=="direct only") value = "RIGHT_DIRECT_ONLY_LEFT_NONE";
				else if (leftResponse=="direct only") value = "RIGHT_NONE_LEFT_DIRECT_ONLY";
				else // mix and match left and right
				{
					// Other combinations are spelled out, e.g. left normal with right slow gives
					// "Left normal, Right slow". If both attributes are missing or empty the value
					// is an empty string.
					var sb = new StringBuilder();
					if (!String.IsNullOrEmpty(leftResponse))
					{
						sb.Append("Left ");
						sb.Append(leftResponse);
					}
					if (!String.IsNullOrEmpty(rightResponse))
					{
						if (!String.IsNullOrEmpty(leftResponse)) sb.Append(", ");
						sb.Append("Right ");
						sb.Append(rightResponse);
					}
					value = sb.ToString();
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Urine)
			{
				var urineValue = reader.GetAttribute("value");
				// Only the exact, case-sensitive "Disabled" becomes OFF. Other values are
				// upper-cased, and a missing one becomes empty.
				if (urineValue=="Disabled")
				{
					value = "OFF";
				}
				else
				{
					value = (urineValue ?? "").ToUpperInvariant();
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Volume)
			{
				value = parseTextElement(reader);
				// if we get a number, translate it to VOLUME_NN2000 because that is what our mapping UI expects
				int v;
				// Scales by 10/9 and rounds to a multiple of ten, e.g. 45 gives round(50.0)*10 =
				// 500 and 100 gives round(111.1)*10 = 1110. Non-numeric text is written unchanged.
				if (Int32.TryParse(value, out v))
				{ 
					int nn2kV = (int)Math.Round((v*10.0/9.0))*10;
					value = nn2kV.ToString();
				}
			}
			else if (elementInfo.ValueMode == ElementInfo.ParameterKind.Text)
			{
				value = parseTextElement(reader);
			}
			else
			{
				// An unhandled kind logs an error and writes an empty value, so the attribute is
				// still present.
				value = "";
				appendError("Unknown C.T value: "+elementInfo.Kind, reader);
			}
			writer.WriteAttributeString("ParamValue", value);
		}

		// Closes the last open ParameterValue and then ParameterValues, matching the two start
		// calls at the top.
		writer.WriteEndElement();
		writer.WriteEndElement();

		writeLogElementLogItemEnd(writer);
	}

	/// <summary>
	/// Writes one log item holding an INSTRUCTOR Comment. A DebriefComment element is read child by
	/// child until its own end tag. Any other element takes its type from elementHeader.grade and
	/// its message from its text.
	/// </summary>
	private void parseComment(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo elementInfo)
	{
		writeLogElementLogItemBegin(writer, elementHeader, logHeader);

		writer.WriteStartElement("Comment");

		// Decided before any Read, while the reader still sits on the source element.
		var isDebriefComment = reader.Name=="DebriefComment";
		string messageText = null;
		string commentType = null;
		int? numericGrade = null;
		string gradeLogText = null;

		if (isDebriefComment)
		{
			while(reader.Read())
			{
				if (reader.NodeType==XmlNodeType.Element)
				{
					switch (reader.Name)
					{
					case "DCComment": // DebriefComment
						messageText = parseTextElement(reader);
						break;

					// not used in the new version of the application, but just in case
					case "DCEvent": // DebriefComment
						parseTextElement(reader);
						break;

					case "DCCorrect": // DebriefComment
						var p = parseBoolElementEmpty(reader); // legacy files have this as an empty element depending on value
						// A true value gives CORRECT, false gives WRONG, and no value gives
						// NOT_APPLICABLE.
						if (p!=null && p.Value)
						{
							commentType = "CORRECT";
						}
						else if (p!=null)
						{
							commentType = "WRONG";
						}
						else
						{
							commentType = "NOT_APPLICABLE";
						}
						break;

					case "DCGrade": // DebriefComment
						numericGrade = parseIntElement(reader);
						break;

					case "DCGradeDescription": // DebriefComment (2.0.3.357)
						// Trimmed so that whitespace-only text counts as empty in the
						// GradeLogMessage check below.
						gradeLogText = parseTextElement(reader).Trim();
						break;

					default: // reader.Name
						// ignore other elements
						break;
					}
				}
				else if (reader.NodeType==XmlNodeType.EndElement && reader.Name=="DebriefComment") break;
			}
		}
		else
		{
			commentType = elementHeader.grade;
			messageText = parseTextElement(reader);
		}

		// comment type is optional in XML
		if (commentType!=null)
		{
			writer.WriteAttributeString("CommentType", commentType); // strings (see above)
		}

		writer.WriteAttributeString("Reporter", "INSTRUCTOR");

		// The attribute is omitted unless a DCGrade child was read.
		if (numericGrade!=null)
		{
			writer.WriteAttributeString("NumericGrade", numericGrade.Value.ToString()); // 0-100 percentage
		}

		// Message is written in every case, even when no DCComment child supplied text.
		writer.WriteStartElement("Message");
		writer.WriteAttributeString("Lang", logHeader.lang);
		writer.WriteString(messageText);
		writer.WriteEndElement(); // Message

		// GradeLogMessage appears only when DCGradeDescription left non-empty text after trimming.
		if (!String.IsNullOrEmpty(gradeLogText))
		{
			writer.WriteStartElement("GradeLogMessage");
			writer.WriteAttributeString("Lang", logHeader.lang);
			writer.WriteString(gradeLogText);
			writer.WriteEndElement(); // GradeLogMessage
		}

		writer.WriteEndElement(); // Comment

		writeLogElementLogItemEnd(writer);
	}

	/// <summary>
	/// Gathers patient fields from the children of ScenarioPatientInfo and, if any text results,
	/// writes them as one INSTRUCTOR Comment. Child names are compared in lower case, so Age and
	/// age are handled alike.
	/// </summary>
	private void parseScenarioPatientInfo(XmlReader reader, XmlWriter writer, ElementHeader elementHeader, LogHeader logHeader, ElementInfo elementInfo)
	{
		string patInfo = null;

		string name = null;
		string age = null;
		string ageUnit = null;
		string weight = null;
		string weightUnit = null;
		string height = null;
		string heightUnit = null;
		string gender = null;
		string description = null;

		while(reader.Read())
		{
			if (reader.NodeType==XmlNodeType.Element)
			{
				string eName = reader.Name.ToLowerInvariant();
				switch (eName)
				{
				case "name": // ScenarioPatientInfo
					name = parseTextElement(reader).Trim(); break;

				case "age": // ScenarioPatientInfo
					age = parseTextElement(reader).Trim(); break;

				case "ageunit": // ScenarioPatientInfo
					ageUnit = parseTextElement(reader).Trim(); break;

				case "weight": // ScenarioPatientInfo
					weight = parseTextElement(reader).Trim(); break;

				case "weightunit": // ScenarioPatientInfo
					weightUnit = parseTextElement(reader).Trim(); break;

				case "height": // ScenarioPatientInfo
					height = parseTextElement(reader).Trim(); break;

				case "heightunit": // ScenarioPatientInfo
					heightUnit = parseTextElement(reader).Trim(); break;

				case "gender": // ScenarioPatientInfo
					gender = parseTextElement(reader).Trim(); break;

				case "description": // ScenarioPatientInfo
					description = parseTextElement(reader).Trim(); break;

				default: // reader.Name
					// ignore other elements
					break;
				}
			}
			else if (reader.NodeType==XmlNodeType.EndElement && reader.Name=="ScenarioPatientInfo")
			{
				// Built only on reaching the ScenarioPatientInfo end tag; if the reader runs out
				// first, patInfo stays null and nothing is written. Age, weight and height appear
				// only when both number and unit are present, e.g. age 7 with unit years gives a
				// line with the translated label followed by "7 years".
				patInfo = (!String.IsNullOrEmpty(name) ? String.Format("{0}: {1}",translate("\nName"), name) : String.Empty)
					+ (!String.IsNullOrEmpty(age) && !String.IsNullOrEmpty(ageUnit) ? String.Format("\n{0}: {1} {2}", translate("Age"), age, ageUnit) : String.Empty)
					+ (!String.IsNullOrEmpty(weight) && !String.IsNullOrEmpty(weightUnit) ? String.Format("\n{0}: {1} {2}", translate("Weight"), weight, weightUnit) : String.Empty)
					+ (!String.IsNullOrEmpty(height) && !String.IsNullOrEmpty(heightUnit) ? String.Format("\n{0}: {1} {2}", translate("Height"), height, heightUnit) : String.Empty)
					+ (!String.IsNullOrEmpty(gender) ? String.Format("{0}: {1}", translate("\nGender"), gender) : String.Empty)
					+ (!String.IsNullOrEmpty(description) ? String.Format("{0}: {1}", translate("\nDescription"), description) : String.Empty);

				break;
			}
		}

		// Unlike the other parsers, the log item is opened only here, so an element with no usable
		// fields leaves nothing in the output.
		if (!String.IsNullOrWhiteSpace(patInfo))
		{
			writeLogElementLogItemBegin(writer, elementHeader, logHeader);

			writer.WriteStartElement("Comment");
			writer.WriteAttributeString("Reporter", "INSTRUCTOR");

			writer.WriteStartElement("Message");
			writer.WriteAttributeString("Lang", logHeader.lang);
			// Trim drops the line break that precedes the first part.
			writer.WriteString(patInfo.Trim());
			writer.WriteEndElement(); // Message
			writer.WriteEndElement(); // Comment

			writeLogElementLogItemEnd(writer);
		}
	}
	#endregion

	#region utils

	/**
	@param map to map string to string
	@param defaultValue when key does not exists  
	@return  mapped value or defaultValue
	*/
	private string mapValue(XmlReader reader, string location, string value, Dictionary<string,string> map, string defaultValue="", bool useWarning=true)
	{
		string v;
		// A null value is not looked up and is treated as unmapped.
		if (value!=null && map.TryGetValue(value, out v)) return v;
		// The warning names the caller's location, usually the source element name, and the
		// unmapped value. useWarning defaults to true, so callers that leave it out are still
		// warned.
		if (useWarning) appendWarning("Can not map value: \""+value+"\" at location: \""+location+"\"", reader);
		// defaultValue defaults to the empty string, so an unknown Chest Rise code, for example,
		// is written as an empty value.
		return defaultValue;
	}

	/**
	@param attribute XMl element attribute value string
	@return double value otherwise 0
	*/
	private double parseDoubleAttribute(XmlReader reader, string attribute)
	{
		// A missing and an empty attribute both warn and return 0, so callers cannot tell either
		// apart from a real 0.
		string str = reader.GetAttribute(attribute);
		if (String.IsNullOrEmpty(str))
		{
			appendWarning("Double attribute: \""+attribute+"\" of element: \""+reader.Name+"\" is empty", reader);
			return 0;
		}

		double d = 0;
		// NumberStyles.Any with the invariant culture takes a point as the decimal separator and
		// also allows signs, exponents and thousands separators, e.g. "1,000.5" parses as 1000.5,
		// while "36,5" parses as 365.
		if (Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return d;

		appendWarning("Double attribute: \""+attribute+"\" of element: \""+reader.Name+"\" with value \""+str+"\" can not be converted to double", reader);
		return 0;
	}
	#endregion
}
}
