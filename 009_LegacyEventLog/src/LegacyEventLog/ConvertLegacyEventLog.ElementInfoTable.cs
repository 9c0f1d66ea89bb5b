/*
 * Builds the lookup table that links each element name in a legacy event log to an ElementInfo
 * record describing how that element is classified. makeElementInfo creates a fresh Dictionary on
 * every call, fills it with one record per name and returns it, so no state is shared between
 * calls and the caller owns the result. Each record has a Kind and, depending on the kind, a text
 * or key string, a ValueMode, a nested value map, a mapDefault flag or a start flag. Keys use the
 * dictionary's default string comparer, so matching is exact and case-sensitive. Each key may
 * appear only once, because Add throws on a duplicate.
 */
namespace Dramevan {
using System;
using System.Collections.Generic;
using System.IO;

public partial class ConvertLegacyEventLog {

	/// <summary>
	/// Returns a new dictionary from element name to ElementInfo, creating new ElementInfo objects
	/// every time. Changing a record taken from one call's table therefore never affects another
	/// call's table. The method takes no input and does not depend on log data. The only way it can
	/// throw is if an edit adds a key that is already present: Dictionary.Add then raises an
	/// ArgumentException the first time the method runs. Any field that a block does not assign
	/// keeps whatever default ElementInfo gives it.
	/// </summary>
	static Dictionary<string, ElementInfo> makeElementInfo ()
	{
		// No comparer is passed, so the default ordinal, case-sensitive string equality applies. A
		// lookup of "iv" would not find the "IV" entry below, and keys that differ only in case or
		// one letter are separate entries.
		var map = new Dictionary<string, ElementInfo>();
		// Systolic and Diastolic are the only two keys with the Ignore kind. Neither sets a text,
		// so this table supplies no label for them.
		map.Add("Systolic", new ElementInfo(){Kind = ElementInfo.ElementKind.Ignore});
		map.Add("Diastolic", new ElementInfo(){Kind = ElementInfo.ElementKind.Ignore});
		// FastForwardStart and FastForwardStop share the FastForward kind and set no text. The two
		// records are identical, and only the key tells them apart.
		map.Add("FastForwardStart", new ElementInfo(){Kind = ElementInfo.ElementKind.FastForward});
		map.Add("FastForwardStop", new ElementInfo(){Kind = ElementInfo.ElementKind.FastForward});
		// The four scenario-control keys from here to ScenarioHalt use InstructorFeedback with a
		// fixed text. The keys from ScenarioStart through Frame use InstructorFeedbackArg1
		// instead. In both groups the record holds only the text, so changing a key's kind changes
		// its classification but not its label.
		map.Add("ScenarioStop", new ElementInfo(){text = "Simulation ended - Go to Debrief", Kind = ElementInfo.ElementKind.InstructorFeedback});
		map.Add("ScenarioPause", new ElementInfo(){text = "Simulation paused", Kind = ElementInfo.ElementKind.InstructorFeedback});
		map.Add("ScenarioContinue", new ElementInfo(){text = "Simulation resumed", Kind = ElementInfo.ElementKind.InstructorFeedback});
		map.Add("ScenarioHalt", new ElementInfo(){text = "Scenario halted. Manual mode", Kind = ElementInfo.ElementKind.InstructorFeedback});
		// ScenarioStart is grouped with the handler and trend keys under InstructorFeedbackArg1,
		// not with the other four Scenario* keys above. A change meant for every Scenario* key has
		// to touch both groups.
		map.Add("ScenarioStart", new ElementInfo(){text = "Scenario started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("HandlerStart", new ElementInfo(){text = "Handler started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("HandlerStop", new ElementInfo(){text = "Handler stopped", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("TrendStart", new ElementInfo(){text = "Trend started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("TrendPause", new ElementInfo(){text = "Trend paused", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("TrendContinue", new ElementInfo(){text = "Trend continued", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("TrendStop", new ElementInfo(){text = "Trend stopped", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		// Several handler texts do not repeat the wording of their key. For example,
		// DrugHandlerStart yields "Medication handler started", AirwayHandlerStart yields "ABC
		// handler started" and VocalSoundHandlerStart yields "Misc. handler started". Editing one
		// of these texts changes only the stored string, not which key is matched.
		map.Add("DrugHandlerStart", new ElementInfo(){text = "Medication handler started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("DrugHandlerStop", new ElementInfo(){text = "Medication handler stopped", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("AirwayHandlerStart", new ElementInfo(){text = "ABC handler started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("AirwayHandlerStop", new ElementInfo(){text = "ABC handler stopped", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("VocalSoundHandlerStart", new ElementInfo(){text = "Misc. handler started", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		map.Add("VocalSoundHandlerStop", new ElementInfo(){text = "Misc. handler stopped", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		// Frame is the last InstructorFeedbackArg1 entry. Its text is the fixed "Frame entered",
		// and the record stores nothing that is specific to a frame.
		map.Add("Frame", new ElementInfo(){text = "Frame entered", Kind = ElementInfo.ElementKind.InstructorFeedbackArg1});
		// DRAMEVANRecording is the only entry with the VideoInstructorFeedback kind.
		map.Add("DRAMEVANRecording", new ElementInfo(){text = "DRAMEVAN video recording started", Kind = ElementInfo.ElementKind.VideoInstructorFeedback});
		// The Monitor* keys from here on are EventValue entries whose text names a monitor
		// setting, such as an alarm high or low limit, a scale end, an alarm source or a volume.
		// The table stores only this label. For example, MonitorSPO2Lower is matched to "SpO2
		// alarm low limit", and no limit number or unit is kept here.
		map.Add("MonitorABPUpperSyst", new ElementInfo(){text = "ABP systolic alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPUpperDiast", new ElementInfo(){text = "ABP diastolic alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPUpperMean", new ElementInfo(){text = "ABP mean alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPLowerSyst", new ElementInfo(){text = "ABP systolic alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPLowerDiast", new ElementInfo(){text = "ABP diastolic alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPLowerMean", new ElementInfo(){text = "ABP mean alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorABPAlarmSource sits among numeric limits but is an alarm source, as are the NBP
		// and PAP AlarmSource keys further down. The table gives them the same EventValue kind as
		// the limits, so nothing here records that their value is of a different sort.
		map.Add("MonitorABPAlarmSource", new ElementInfo(){text = "ABP alarm source", Kind = ElementInfo.ElementKind.EventValue});
		// For ABP, the keys with no Syst, Diast or Mean suffix are scale entries rather than alarm
		// limits. MonitorABPUpper yields "ABP upper scale", while MonitorABPUpperSyst yields an
		// alarm high limit.
		map.Add("MonitorABPUpper", new ElementInfo(){text = "ABP upper scale", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorABPLower", new ElementInfo(){text = "ABP lower scale", Kind = ElementInfo.ElementKind.EventValue});
		// For CVP the naming is the other way round. Plain MonitorCVPUpper and MonitorCVPLower are
		// alarm limits, and the scale entries carry a Scale suffix. For ABP and PAP, the plain
		// names are the scales.
		map.Add("MonitorCVPUpper", new ElementInfo(){text = "CVP alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorCVPLower", new ElementInfo(){text = "CVP alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorCVPUpperScale", new ElementInfo(){text = "CVP upper scale", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorCVPLowerScale", new ElementInfo(){text = "CVP lower scale", Kind = ElementInfo.ElementKind.EventValue});
		// ICP, SpO2, Pulse and Respiration follow the same Upper and Lower pattern for alarm
		// limits. Each pair is two separate keys with mirrored texts.
		map.Add("MonitorICPUpper", new ElementInfo(){text = "ICP alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorICPLower", new ElementInfo(){text = "ICP alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorSPO2Upper", new ElementInfo(){text = "SpO2 alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorSPO2Lower", new ElementInfo(){text = "SpO2 alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorSPO2DesaturationLimit has no Upper or Lower in its key. It is a third SpO2 limit
		// key next to the high and low ones, with its own text.
		map.Add("MonitorSPO2DesaturationLimit", new ElementInfo(){text = "SpO2 alarm desaturation limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPulseUpper", new ElementInfo(){text = "Pulse alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPulseLower", new ElementInfo(){text = "Pulse alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorPulseSource is labelled "System pulse". Its text does not contain the word
		// "source", unlike the ABP, NBP and PAP AlarmSource texts.
		map.Add("MonitorPulseSource", new ElementInfo(){text = "System pulse", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorRespirationUpper", new ElementInfo(){text = "RR alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorRespirationLower", new ElementInfo(){text = "RR alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorRespirationApneaTime is a time setting placed with the RR limits. Like every
		// EventValue entry here, it stores no unit.
		map.Add("MonitorRespirationApneaTime", new ElementInfo(){text = "Apnea alarm time", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPhUpper", new ElementInfo(){text = "pH alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPhLower", new ElementInfo(){text = "pH alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorETCO2Upper", new ElementInfo(){text = "etCO2 alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorETCO2Lower", new ElementInfo(){text = "etCO2 alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorIMCO2Upper", new ElementInfo(){text = "imCO2 alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorCO2Upper yields "CO2 scale" and has no matching Lower key. MonitorIMCO2Upper and
		// MonitorN2OUpper likewise have only a high-limit key, unlike ETCO2, which has both.
		map.Add("MonitorCO2Upper", new ElementInfo(){text = "CO2 scale", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPUpperSyst", new ElementInfo(){text = "NBP systolic alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPUpperDiast", new ElementInfo(){text = "NBP diastolic alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPUpperMean", new ElementInfo(){text = "NBP mean alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPLowerSyst", new ElementInfo(){text = "NBP systolic alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPLowerDiast", new ElementInfo(){text = "NBP diastolic alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPLowerMean", new ElementInfo(){text = "NBP mean alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPAlarmSource", new ElementInfo(){text = "NBP alarm source", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorHRUpper", new ElementInfo(){text = "HR alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorHRLower", new ElementInfo(){text = "HR alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorQRSVolume and MonitorAlarmVolume are sound settings, not physiological limits.
		// They still share the EventValue kind with the limits around them.
		map.Add("MonitorQRSVolume", new ElementInfo(){text = "QRS volume", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorAlarmVolume", new ElementInfo(){text = "Alarm volume", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorTempUpper", new ElementInfo(){text = "T alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorTempLower", new ElementInfo(){text = "T alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// In MonitorPTempUpper and MonitorPTempLower, the P goes with the "T peri" texts, just as
		// the PTemp parameter further down points at a TPeri key.
		map.Add("MonitorPTempUpper", new ElementInfo(){text = "T peri alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPTempLower", new ElementInfo(){text = "T peri alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorO2Upper", new ElementInfo(){text = "inO2 alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorO2Lower", new ElementInfo(){text = "inO2 alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorN2OUpper", new ElementInfo(){text = "N2O alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		// The anesthetic-agent keys Agt, Hal, Iso, Enf, Sev and Des each have one high and one low
		// entry, twelve in all. Each text uses the upper-case form of the middle part of its key,
		// e.g. MonitorSevUpper yields "SEV alarm high limit".
		map.Add("MonitorAgtUpper", new ElementInfo(){text = "AGT alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorAgtLower", new ElementInfo(){text = "AGT alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorHalUpper", new ElementInfo(){text = "HAL alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorHalLower", new ElementInfo(){text = "HAL alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorIsoUpper", new ElementInfo(){text = "ISO alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorIsoLower", new ElementInfo(){text = "ISO alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorEnfUpper", new ElementInfo(){text = "ENF alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorEnfLower", new ElementInfo(){text = "ENF alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorSevUpper", new ElementInfo(){text = "SEV alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorSevLower", new ElementInfo(){text = "SEV alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorDesUpper", new ElementInfo(){text = "DES alarm high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorDesLower", new ElementInfo(){text = "DES alarm low limit", Kind = ElementInfo.ElementKind.EventValue});
		// PAP limit texts say "high limit" and "low limit" without the word "alarm", unlike the
		// ABP and NBP limit texts. MonitorPapUpper and MonitorPapLower, with no suffix, are
		// scales, following the ABP pattern.
		map.Add("MonitorPapUpperSyst", new ElementInfo(){text = "PAP systolic high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapUpperDiast", new ElementInfo(){text = "PAP diastolic high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapUpperMean", new ElementInfo(){text = "PAP mean high limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapLowerSyst", new ElementInfo(){text = "PAP systolic low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapLowerDiast", new ElementInfo(){text = "PAP diastolic low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapLowerMean", new ElementInfo(){text = "PAP mean low limit", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapAlarmSource", new ElementInfo(){text = "PAP alarm source", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapUpper", new ElementInfo(){text = "PAP upper scale", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPapLower", new ElementInfo(){text = "PAP lower scale", Kind = ElementInfo.ElementKind.EventValue});
		// The Present* and Display* keys form three matching pairs, XRAY, OTHERFILE and LAB,
		// written in upper case inside the key. The two keys in a pair differ only in "presented"
		// versus "displayed" in the text.
		map.Add("PresentXRAY", new ElementInfo(){text = "X-Ray presented", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("PresentOTHERFILE", new ElementInfo(){text = "File presented", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("PresentLAB", new ElementInfo(){text = "Lab file presented", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("DisplayXRAY", new ElementInfo(){text = "X-Ray displayed", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("DisplayOTHERFILE", new ElementInfo(){text = "File displayed", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("DisplayLAB", new ElementInfo(){text = "Lab file displayed", Kind = ElementInfo.ElementKind.EventValue});
		// CheckTemp's text ends in "Temp" with no trailing space or separator. The string is
		// stored exactly as written.
		map.Add("CheckTemp", new ElementInfo(){text = "Temperature checked. Temp", Kind = ElementInfo.ElementKind.EventValue});
		// The airway* keys begin with a lower-case letter and must be matched that way.
		// airwaySeeSawBreathing and airwayRetractions put the pattern name into the text.
		// BreathingPattern is a separate key with the general label "Breathing pattern".
		map.Add("airwaySeeSawBreathing", new ElementInfo(){text = "Breathing Pattern = See saw", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("airwayChestRise", new ElementInfo(){text = "Chest rise", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("StomachRise", new ElementInfo(){text = "Stomach rise", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("BreathingPattern", new ElementInfo(){text = "Breathing pattern", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("airwayRetractions", new ElementInfo(){text = "Breathing Pattern = Retraction", Kind = ElementInfo.ElementKind.EventValue});
		// shocksForLife is labelled "Shocks to conversion". The key and the text share no words,
		// so a search on either one will not lead to the other.
		map.Add("shocksForLife", new ElementInfo(){text = "Shocks to conversion", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("VocalVolume", new ElementInfo(){text = "Sound volume vocal", Kind = ElementInfo.ElementKind.EventValue});
		// VocalSound is an EventText entry with no text, while VocalVolume just above is an
		// EventValue with a label. The two keys are classified differently despite their shared
		// prefix.
		map.Add("VocalSound", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("MonitorECGLead", new ElementInfo(){text = "Primary ECG lead", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorECG2Lead", new ElementInfo(){text = "Secondary ECG lead", Kind = ElementInfo.ElementKind.EventValue});
		// The text "NBP measured. BP " ends with a space, and that space is part of the stored
		// value. The TOF and PTC "measured" texts further down do not end with a space.
		map.Add("MonitorNBPMeasuring", new ElementInfo(){text = "NBP measured. BP ", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPRepTime", new ElementInfo(){text = "NBP repetition time", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorNBPStat", new ElementInfo(){text = "NBP Stat", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorCOMeasuring", new ElementInfo(){text = "C.O. measurement", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorAgentLabel", new ElementInfo(){text = "Monitor AGT label", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorAgentSource", new ElementInfo(){text = "Anesthetic agent label", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorWedgeMeasurmentOnOff", new ElementInfo(){text = "Wedge measurement", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorTOFrepetion and MonitorPTCrepetion are spelled this way in the keys. Because keys
		// match exactly, an element must use this same spelling to be found.
		map.Add("MonitorTOFMeasuring", new ElementInfo(){text = "TOF measured. TOF", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorTOFrepetion", new ElementInfo(){text = "TOF repetition time", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPTCMeasuring", new ElementInfo(){text = "PTC measured. PTC", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorPTCrepetion", new ElementInfo(){text = "PTC repetition time", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("O2Rate", new ElementInfo(){text = "Oxygen flow", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("MonitorLayout", new ElementInfo(){text = "Monitor layout", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("pulseStrength", new ElementInfo(){text = "Pulse strength", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("VentRate", new ElementInfo(){text = "Ventilation rate", Kind = ElementInfo.ElementKind.EventValue});
		// MonitorAlarm, SevereMonitorAlarm and Alarm are three separate keys with distinct texts.
		// Alarm is a bare key and is matched without any Monitor prefix.
		map.Add("MonitorAlarm", new ElementInfo(){text = "Monitor alarm", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("SevereMonitorAlarm", new ElementInfo(){text = "Severe monitor alarm", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("Alarm", new ElementInfo(){text = "Alarm", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("TwoPersonVentilation", new ElementInfo(){text = "Two person ventilation", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("PrecordialThump", new ElementInfo(){text = "Performed a precordial thump", Kind = ElementInfo.ElementKind.EventValue});
		// SpO2Probe and SpO2ProbeDetached are both EventValue entries with fixed attach and detach
		// texts. The key alone decides which of the two labels is used.
		map.Add("SpO2Probe", new ElementInfo(){text = "SpO2 probe attached", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("SpO2ProbeDetached", new ElementInfo(){text = "SpO2 probe detached", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("GCS", new ElementInfo(){text = "GCS", Kind = ElementInfo.ElementKind.EventValue});
		map.Add("Pain", new ElementInfo(){text = "Pain", Kind = ElementInfo.ElementKind.EventValue});
		// MeasuredGlucose is the only EventValue entry in the table that sets no text.
		map.Add("MeasuredGlucose", new ElementInfo(){Kind = ElementInfo.ElementKind.EventValue});
		#region ABCEvent
		// ABCEvent is an EventMapText entry whose nested map pairs an action name with a string.
		// For example, "StopLowerBleedingPliers" is paired with "Stop lower bleeding with pliers".
		var ABCEvent = new ElementInfo();
		ABCEvent.Kind = ElementInfo.ElementKind.EventMapText;
		// ABCEvent is the only entry in the table that sets mapDefault. The other records that
		// carry a map (CompStartStop, VentStartStop, MonitorO2Sensor, Convulsion and the two
		// pupil-size entries) leave it unassigned.
		ABCEvent.mapDefault = true;
		// The nested map is also created without a comparer, so each action name must match
		// exactly, case included.
		ABCEvent.map = new Dictionary<string, string>();
		// The eight bleeding keys cover two sites, upper and lower, combined with four methods:
		// dressing, direct pressure, pliers and tourniquet (2 × 4 = 8).
		ABCEvent.map.Add("StopUpperBleedingDressing", "Stop upper bleeding with dressing");
		ABCEvent.map.Add("StopUpperBleedingDirectPressure", "Stop upper bleeding with direct pressure");
		ABCEvent.map.Add("StopUpperBleedingPliers", "Stop upper bleeding with pliers");
		ABCEvent.map.Add("StopUpperBleedingTourniquet", "Stop upper bleeding with tourniquet");
		ABCEvent.map.Add("StopLowerBleedingDressing", "Stop lower bleeding with dressing");
		ABCEvent.map.Add("StopLowerBleedingDirectPressure", "Stop lower bleeding with direct pressure");
		ABCEvent.map.Add("StopLowerBleedingPliers", "Stop lower bleeding with pliers");
		ABCEvent.map.Add("StopLowerBleedingTourniquet", "Stop lower bleeding with tourniquet");
		ABCEvent.map.Add("StomachDistension", "Stomach Distension");
		ABCEvent.map.Add("BandageRemoved", "Bandages removed");
		// $INTUBATION and INTUBATION are distinct keys that both yield "Intubation", so either
		// form of the name is accepted. Removing one would leave that spelling without a match.
		ABCEvent.map.Add("$INTUBATION", "Intubation");
		ABCEvent.map.Add("INTUBATION", "Intubation");
		// Some map targets are plain display text, while "IVLine" and its removal map to
		// "Zalrevel.Event..." keys. Both forms coexist in the same map, so target values are not
		// uniform.
		ABCEvent.map.Add("IVLine", "Zalrevel.Event.Insert IV");
		ABCEvent.map.Add("IVLine_Removed", "Zalrevel.Event.Remove IV");
		map.Add("ABCEvent", ABCEvent);
		#endregion //ABCEvent
		#region CompStartStop
		// CompStartStop's map holds only the lower-case keys "on" and "off". Any other value, such
		// as "ON" or "1", finds no entry in it.
		var CompStartStop = new ElementInfo();
		CompStartStop.Kind = ElementInfo.ElementKind.EventMapText;
		CompStartStop.map = new Dictionary<string, string>();
		// Both targets here are "Zalrevel.Event..." keys rather than plain text, the same form as
		// the IVLine targets inside ABCEvent.
		CompStartStop.map.Add("on", "Zalrevel.Event.Start compressions");
		CompStartStop.map.Add("off", "Zalrevel.Event.Stop compressions");
		map.Add("CompStartStop", CompStartStop);
		#endregion //CompStartStop
		#region VentStartStop
		// VentStartStop mirrors CompStartStop with the same "on" and "off" keys. Only the word in
		// the targets changes, from compressions to ventilations.
		var VentStartStop = new ElementInfo();
		VentStartStop.Kind = ElementInfo.ElementKind.EventMapText;
		VentStartStop.map = new Dictionary<string, string>();
		VentStartStop.map.Add("on", "Zalrevel.Event.Start ventilations");
		VentStartStop.map.Add("off", "Zalrevel.Event.Stop ventilations");
		map.Add("VentStartStop", VentStartStop);
		#endregion //VentStartStop
		#region MonitorO2Sensor
		// MonitorO2Sensor's map is keyed by the strings "1" and "0", not "on" and "off", so "1"
		// yields "Monitor O2 on". Its targets are plain text rather than Zalrevel keys.
		var MonitorO2Sensor = new ElementInfo();
		MonitorO2Sensor.Kind = ElementInfo.ElementKind.EventMapText;
		MonitorO2Sensor.map = new Dictionary<string, string>();
		MonitorO2Sensor.map.Add("1", "Monitor O2 on");
		MonitorO2Sensor.map.Add("0", "Monitor O2 off");
		map.Add("MonitorO2Sensor", MonitorO2Sensor);
		#endregion //MonitorO2Sensor
		// DefibPerformed, Pacing and PacingEnabled each have a kind used by no other entry.
		// DefibPerformed and PacingEnabled carry a text, and Pacing carries none.
		map.Add("DefibPerformed", new ElementInfo(){text = "Defibrillation performed", Kind = ElementInfo.ElementKind.EventValueDefib});
		map.Add("Pacing", new ElementInfo(){Kind = ElementInfo.ElementKind.EventPacing});
		map.Add("PacingEnabled", new ElementInfo(){text = "Pacing threshold", Kind = ElementInfo.ElementKind.EventValuePacing});
		#region DrugAdministered
		// The eight drug records all use the DrugEvent kind and set no text, so the key and the
		// start value are what separate them. start is null for DrugAdministered, true for each
		// *Started key, and false for each *Stopped key and for InfusionOnHold.
		var DrugAdministered = new ElementInfo();
		DrugAdministered.start = null;
		DrugAdministered.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("DrugAdministered", DrugAdministered);
		#endregion //DrugAdministered
		#region DermalStarted
		var DermalStarted = new ElementInfo();
		DermalStarted.start = true;
		DermalStarted.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("DermalStarted", DermalStarted);
		#endregion //DermalStarted
		#region DermalStopped
		var DermalStopped = new ElementInfo();
		DermalStopped.start = false;
		DermalStopped.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("DermalStopped", DermalStopped);
		#endregion //DermalStopped
		#region NebulizerStarted
		var NebulizerStarted = new ElementInfo();
		NebulizerStarted.start = true;
		NebulizerStarted.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("NebulizerStarted", NebulizerStarted);
		#endregion //NebulizerStarted
		#region NebulizerStopped
		var NebulizerStopped = new ElementInfo();
		NebulizerStopped.start = false;
		NebulizerStopped.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("NebulizerStopped", NebulizerStopped);
		#endregion //NebulizerStopped
		#region InfusionStarted
		var InfusionStarted = new ElementInfo();
		InfusionStarted.start = true;
		InfusionStarted.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("InfusionStarted", InfusionStarted);
		#endregion //InfusionStarted
		#region InfusionStopped
		var InfusionStopped = new ElementInfo();
		InfusionStopped.start = false;
		InfusionStopped.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("InfusionStopped", InfusionStopped);
		#endregion //InfusionStopped
		#region InfusionOnHold
		// InfusionOnHold gets the same Kind and the same start value as InfusionStopped. Within
		// this table the two records are identical, and only their keys differ.
		var InfusionOnHold = new ElementInfo();
		InfusionOnHold.start = false;
		InfusionOnHold.Kind = ElementInfo.ElementKind.DrugEvent;
		map.Add("InfusionOnHold", InfusionOnHold);
		#endregion //InfusionOnHold
		#region ToTransvenousPacing
		// The EventEnum entries from here through Venturi60 each set a text naming one choice: a
		// pacing mode, a transfer destination, an airway device or an oxygen mask. Every EventEnum
		// record in the table carries a label, unlike most EventText records.
		var ToTransvenousPacing = new ElementInfo();
		ToTransvenousPacing.Kind = ElementInfo.ElementKind.EventEnum;
		ToTransvenousPacing.text = "Transvenous pacing";
		map.Add("ToTransvenousPacing", ToTransvenousPacing);
		#endregion //ToTransvenousPacing
		#region transferToMedicalWard
		// The transfer keys vary in form: transferICU has no "To", and the texts differ from the
		// keys. For example, transferToSurgery yields "Surgical ward" and transferToER yields
		// "Observation at ER".
		var transferToMedicalWard = new ElementInfo();
		transferToMedicalWard.Kind = ElementInfo.ElementKind.EventEnum;
		transferToMedicalWard.text = "Medical ward";
		map.Add("transferToMedicalWard", transferToMedicalWard);
		#endregion //transferToMedicalWard
		#region transferICU
		var transferICU = new ElementInfo();
		transferICU.Kind = ElementInfo.ElementKind.EventEnum;
		transferICU.text = "ICU";
		map.Add("transferICU", transferICU);
		#endregion //transferICU
		#region transferToER
		var transferToER = new ElementInfo();
		transferToER.Kind = ElementInfo.ElementKind.EventEnum;
		transferToER.text = "Observation at ER";
		map.Add("transferToER", transferToER);
		#endregion //transferToER
		#region transferToOtherHospital
		var transferToOtherHospital = new ElementInfo();
		transferToOtherHospital.Kind = ElementInfo.ElementKind.EventEnum;
		transferToOtherHospital.text = "Other hospital";
		map.Add("transferToOtherHospital", transferToOtherHospital);
		#endregion //transferToOtherHospital
		#region transferToHyperbaricO2Treatment
		var transferToHyperbaricO2Treatment = new ElementInfo();
		transferToHyperbaricO2Treatment.Kind = ElementInfo.ElementKind.EventEnum;
		transferToHyperbaricO2Treatment.text = "Hyperbaric O2 treatment";
		map.Add("transferToHyperbaricO2Treatment", transferToHyperbaricO2Treatment);
		#endregion //transferToHyperbaricO2Treatment
		#region transferToCT
		var transferToCT = new ElementInfo();
		transferToCT.Kind = ElementInfo.ElementKind.EventEnum;
		transferToCT.text = "CT scan";
		map.Add("transferToCT", transferToCT);
		#endregion //transferToCT
		#region transferToOR
		var transferToOR = new ElementInfo();
		transferToOR.Kind = ElementInfo.ElementKind.EventEnum;
		transferToOR.text = "OR";
		map.Add("transferToOR", transferToOR);
		#endregion //transferToOR
		#region transferToPCI
		var transferToPCI = new ElementInfo();
		transferToPCI.Kind = ElementInfo.ElementKind.EventEnum;
		transferToPCI.text = "PCI";
		map.Add("transferToPCI", transferToPCI);
		#endregion //transferToPCI
		#region transferToSurgery
		var transferToSurgery = new ElementInfo();
		transferToSurgery.Kind = ElementInfo.ElementKind.EventEnum;
		transferToSurgery.text = "Surgical ward";
		map.Add("transferToSurgery", transferToSurgery);
		#endregion //transferToSurgery
		#region Combitube
		// Combitube, FastRach, ETTube and LaryngealMask are the airway device choices. FastRach is
		// matched with exactly that capitalisation and is labelled "LMA Fastrach".
		var Combitube = new ElementInfo();
		Combitube.Kind = ElementInfo.ElementKind.EventEnum;
		Combitube.text = "Combitube";
		map.Add("Combitube", Combitube);
		#endregion //Combitube
		#region FastRach
		var FastRach = new ElementInfo();
		FastRach.Kind = ElementInfo.ElementKind.EventEnum;
		FastRach.text = "LMA Fastrach";
		map.Add("FastRach", FastRach);
		#endregion //FastRach
		#region ETTube
		var ETTube = new ElementInfo();
		ETTube.Kind = ElementInfo.ElementKind.EventEnum;
		ETTube.text = "Endotracheal";
		map.Add("ETTube", ETTube);
		#endregion //ETTube
		#region LaryngealMask
		var LaryngealMask = new ElementInfo();
		LaryngealMask.Kind = ElementInfo.ElementKind.EventEnum;
		LaryngealMask.text = "LMA";
		map.Add("LaryngealMask", LaryngealMask);
		#endregion //LaryngealMask
		#region mouthMouth
		// mouthMouth and mouthPocketMask begin with a lower-case letter. The Nebulizer key further
		// on is an EventEnum mask choice, separate from the NebulizerStarted and NebulizerStopped
		// drug keys above.
		var mouthMouth = new ElementInfo();
		mouthMouth.Kind = ElementInfo.ElementKind.EventEnum;
		mouthMouth.text = "Mouth to mouth";
		map.Add("mouthMouth", mouthMouth);
		#endregion //mouthMouth
		#region mouthPocketMask
		var mouthPocketMask = new ElementInfo();
		mouthPocketMask.Kind = ElementInfo.ElementKind.EventEnum;
		mouthPocketMask.text = "Pocket mask";
		map.Add("mouthPocketMask", mouthPocketMask);
		#endregion //mouthPocketMask
		#region Bag
		var Bag = new ElementInfo();
		Bag.Kind = ElementInfo.ElementKind.EventEnum;
		Bag.text = "Bag valve mask";
		map.Add("Bag", Bag);
		#endregion //Bag
		#region NasalOxygen
		var NasalOxygen = new ElementInfo();
		NasalOxygen.Kind = ElementInfo.ElementKind.EventEnum;
		NasalOxygen.text = "Nasal cannula";
		map.Add("NasalOxygen", NasalOxygen);
		#endregion //NasalOxygen
		#region Nebulizer
		var Nebulizer = new ElementInfo();
		Nebulizer.Kind = ElementInfo.ElementKind.EventEnum;
		Nebulizer.text = "Nebulizer mask";
		map.Add("Nebulizer", Nebulizer);
		#endregion //Nebulizer
		#region CPAP
		var CPAP = new ElementInfo();
		CPAP.Kind = ElementInfo.ElementKind.EventEnum;
		CPAP.text = "CPAP mask";
		map.Add("CPAP", CPAP);
		#endregion //CPAP
		#region BiPAP
		var BiPAP = new ElementInfo();
		BiPAP.Kind = ElementInfo.ElementKind.EventEnum;
		BiPAP.text = "BiPAP mask";
		map.Add("BiPAP", BiPAP);
		#endregion //BiPAP
		#region Rebreather
		var Rebreather = new ElementInfo();
		Rebreather.Kind = ElementInfo.ElementKind.EventEnum;
		Rebreather.text = "Non-rebreathing mask";
		map.Add("Rebreather", Rebreather);
		#endregion //Rebreather
		#region Venturi24
		// The five Venturi keys put the oxygen percentage in the key. Venturi24 yields "Venturi
		// 24% mask", and the same holds for 28, 36, 40 and 60. Because lookup is exact, a new
		// percentage needs its own key.
		var Venturi24 = new ElementInfo();
		Venturi24.Kind = ElementInfo.ElementKind.EventEnum;
		Venturi24.text = "Venturi 24% mask";
		map.Add("Venturi24", Venturi24);
		#endregion //Venturi24
		#region Venturi28
		var Venturi28 = new ElementInfo();
		Venturi28.Kind = ElementInfo.ElementKind.EventEnum;
		Venturi28.text = "Venturi 28% mask";
		map.Add("Venturi28", Venturi28);
		#endregion //Venturi28
		#region Venturi36
		var Venturi36 = new ElementInfo();
		Venturi36.Kind = ElementInfo.ElementKind.EventEnum;
		Venturi36.text = "Venturi 36% mask";
		map.Add("Venturi36", Venturi36);
		#endregion //Venturi36
		#region Venturi40
		var Venturi40 = new ElementInfo();
		Venturi40.Kind = ElementInfo.ElementKind.EventEnum;
		Venturi40.text = "Venturi 40% mask";
		map.Add("Venturi40", Venturi40);
		#endregion //Venturi40
		#region Venturi60
		var Venturi60 = new ElementInfo();
		Venturi60.Kind = ElementInfo.ElementKind.EventEnum;
		Venturi60.text = "Venturi 60% mask";
		map.Add("Venturi60", Venturi60);
		#endregion //Venturi60
		#region pulseStrengthRadialisRight
		// From here to WithdrewTube, every block except QCPRPerformance is an EventText entry that
		// sets only Kind and leaves text unassigned. pulseStrengthRadialisRight and its siblings
		// are separate keys from pulseStrength, which is an EventValue labelled "Pulse strength".
		var pulseStrengthRadialisRight = new ElementInfo();
		pulseStrengthRadialisRight.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pulseStrengthRadialisRight", pulseStrengthRadialisRight);
		#endregion //pulseStrengthRadialisRight
		#region pulseStrengthFootRight
		var pulseStrengthFootRight = new ElementInfo();
		pulseStrengthFootRight.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pulseStrengthFootRight", pulseStrengthFootRight);
		#endregion //pulseStrengthFootRight
		#region pulseStrengthFootLeft
		var pulseStrengthFootLeft = new ElementInfo();
		pulseStrengthFootLeft.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pulseStrengthFootLeft", pulseStrengthFootLeft);
		#endregion //pulseStrengthFootLeft
		#region pulseStrengthRadialisLeft
		var pulseStrengthRadialisLeft = new ElementInfo();
		pulseStrengthRadialisLeft.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pulseStrengthRadialisLeft", pulseStrengthRadialisLeft);
		#endregion //pulseStrengthRadialisLeft
		#region pulseStrengthFemoralis
		var pulseStrengthFemoralis = new ElementInfo();
		pulseStrengthFemoralis.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pulseStrengthFemoralis", pulseStrengthFemoralis);
		#endregion //pulseStrengthFemoralis
		#region comfortPatient
		var comfortPatient = new ElementInfo();
		comfortPatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("comfortPatient", comfortPatient);
		#endregion //comfortPatient
		#region CanVentCantIntubate
		// CanVentCantIntubate and CantVentCantIntubate differ by one letter and are two distinct
		// EventText keys.
		var CanVentCantIntubate = new ElementInfo();
		CanVentCantIntubate.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CanVentCantIntubate", CanVentCantIntubate);
		#endregion //CanVentCantIntubate
		#region CantVentCantIntubate
		var CantVentCantIntubate = new ElementInfo();
		CantVentCantIntubate.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CantVentCantIntubate", CantVentCantIntubate);
		#endregion //CantVentCantIntubate
		#region ChestTube
		var ChestTube = new ElementInfo();
		ChestTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ChestTube", ChestTube);
		#endregion //ChestTube
		#region QCPRPerformance
		// QCPRPerformance is the only EventCPR entry. Unlike the EventText blocks around it, it
		// carries a text.
		var QCPRPerformance = new ElementInfo();
		QCPRPerformance.Kind = ElementInfo.ElementKind.EventCPR;
		QCPRPerformance.text = "Avg. CPR performance";
		map.Add("QCPRPerformance", QCPRPerformance);
		#endregion //QCPRPerformance
		#region NeedleDecompression
		var NeedleDecompression = new ElementInfo();
		NeedleDecompression.Kind = ElementInfo.ElementKind.EventText;
		map.Add("NeedleDecompression", NeedleDecompression);
		#endregion //NeedleDecompression
		#region MiscEvent
		var MiscEvent = new ElementInfo();
		MiscEvent.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MiscEvent", MiscEvent);
		#endregion //MiscEvent
		#region ResetAll
		var ResetAll = new ElementInfo();
		ResetAll.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ResetAll", ResetAll);
		#endregion //ResetAll
		#region abdominalThrust
		var abdominalThrust = new ElementInfo();
		abdominalThrust.Kind = ElementInfo.ElementKind.EventText;
		map.Add("abdominalThrust", abdominalThrust);
		#endregion //abdominalThrust
		#region AllXRay
		var AllXRay = new ElementInfo();
		AllXRay.Kind = ElementInfo.ElementKind.EventText;
		map.Add("AllXRay", AllXRay);
		#endregion //AllXRay
		#region ArterialBloodSample
		var ArterialBloodSample = new ElementInfo();
		ArterialBloodSample.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ArterialBloodSample", ArterialBloodSample);
		#endregion //ArterialBloodSample
		#region AskedPatient
		var AskedPatient = new ElementInfo();
		AskedPatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("AskedPatient", AskedPatient);
		#endregion //AskedPatient
		#region AuscultateAbdomen
		var AuscultateAbdomen = new ElementInfo();
		AuscultateAbdomen.Kind = ElementInfo.ElementKind.EventText;
		map.Add("AuscultateAbdomen", AuscultateAbdomen);
		#endregion //AuscultateAbdomen
		#region auscultateCarotidsHandler
		var auscultateCarotidsHandler = new ElementInfo();
		auscultateCarotidsHandler.Kind = ElementInfo.ElementKind.EventText;
		map.Add("auscultateCarotidsHandler", auscultateCarotidsHandler);
		#endregion //auscultateCarotidsHandler
		#region AuscultateHeart
		var AuscultateHeart = new ElementInfo();
		AuscultateHeart.Kind = ElementInfo.ElementKind.EventText;
		map.Add("AuscultateHeart", AuscultateHeart);
		#endregion //AuscultateHeart
		#region AuscultateLungs
		var AuscultateLungs = new ElementInfo();
		AuscultateLungs.Kind = ElementInfo.ElementKind.EventText;
		map.Add("AuscultateLungs", AuscultateLungs);
		#endregion //AuscultateLungs
		#region BleedingEvent
		var BleedingEvent = new ElementInfo();
		BleedingEvent.Kind = ElementInfo.ElementKind.EventText;
		map.Add("BleedingEvent", BleedingEvent);
		#endregion //BleedingEvent
		#region Blanket
		var Blanket = new ElementInfo();
		Blanket.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Blanket", Blanket);
		#endregion //Blanket
		#region BloodCulture
		var BloodCulture = new ElementInfo();
		BloodCulture.Kind = ElementInfo.ElementKind.EventText;
		map.Add("BloodCulture", BloodCulture);
		#endregion //BloodCulture
		#region BPAuscultated
		var BPAuscultated = new ElementInfo();
		BPAuscultated.Kind = ElementInfo.ElementKind.EventText;
		map.Add("BPAuscultated", BPAuscultated);
		#endregion //BPAuscultated
		#region CallForHelp
		var CallForHelp = new ElementInfo();
		CallForHelp.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CallForHelp", CallForHelp);
		#endregion //CallForHelp
		#region CapillaryReturn
		var CapillaryReturn = new ElementInfo();
		CapillaryReturn.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CapillaryReturn", CapillaryReturn);
		#endregion //CapillaryReturn
		#region CaptureRecording
		var CaptureRecording = new ElementInfo();
		CaptureRecording.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CaptureRecording", CaptureRecording);
		#endregion //CaptureRecording
		#region CarotidMassage
		var CarotidMassage = new ElementInfo();
		CarotidMassage.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CarotidMassage", CarotidMassage);
		#endregion //CarotidMassage
		#region CervicalCollar
		var CervicalCollar = new ElementInfo();
		CervicalCollar.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CervicalCollar", CervicalCollar);
		#endregion //CervicalCollar
		#region CheckedAirwayPatency
		var CheckedAirwayPatency = new ElementInfo();
		CheckedAirwayPatency.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckedAirwayPatency", CheckedAirwayPatency);
		#endregion //CheckedAirwayPatency
		#region CheckedBreathing
		var CheckedBreathing = new ElementInfo();
		CheckedBreathing.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckedBreathing", CheckedBreathing);
		#endregion //CheckedBreathing
		#region CheckedElectrodes
		var CheckedElectrodes = new ElementInfo();
		CheckedElectrodes.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckedElectrodes", CheckedElectrodes);
		#endregion //CheckedElectrodes
		#region CheckedSkin
		var CheckedSkin = new ElementInfo();
		CheckedSkin.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckedSkin", CheckedSkin);
		#endregion //CheckedSkin
		#region CheckETTube
		var CheckETTube = new ElementInfo();
		CheckETTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckETTube", CheckETTube);
		#endregion //CheckETTube
		#region CheckForDangers
		var CheckForDangers = new ElementInfo();
		CheckForDangers.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckForDangers", CheckForDangers);
		#endregion //CheckForDangers
		#region CheckPeakFlow
		var CheckPeakFlow = new ElementInfo();
		CheckPeakFlow.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckPeakFlow", CheckPeakFlow);
		#endregion //CheckPeakFlow
		#region CheckUrinaryOutput
		var CheckUrinaryOutput = new ElementInfo();
		CheckUrinaryOutput.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CheckUrinaryOutput", CheckUrinaryOutput);
		#endregion //CheckUrinaryOutput
		#region considerDifferentialDiagnosis
		var considerDifferentialDiagnosis = new ElementInfo();
		considerDifferentialDiagnosis.Kind = ElementInfo.ElementKind.EventText;
		map.Add("considerDifferentialDiagnosis", considerDifferentialDiagnosis);
		#endregion //considerDifferentialDiagnosis
		#region CoolingBlanket
		var CoolingBlanket = new ElementInfo();
		CoolingBlanket.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CoolingBlanket", CoolingBlanket);
		#endregion //CoolingBlanket
		#region CricoidPressure
		var CricoidPressure = new ElementInfo();
		CricoidPressure.Kind = ElementInfo.ElementKind.EventText;
		map.Add("CricoidPressure", CricoidPressure);
		#endregion //CricoidPressure
		#region dischargePatient
		var dischargePatient = new ElementInfo();
		dischargePatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("dischargePatient", dischargePatient);
		#endregion //dischargePatient
		#region EarTwist
		var EarTwist = new ElementInfo();
		EarTwist.Kind = ElementInfo.ElementKind.EventText;
		map.Add("EarTwist", EarTwist);
		#endregion //EarTwist
		#region ElevateLegs
		var ElevateLegs = new ElementInfo();
		ElevateLegs.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ElevateLegs", ElevateLegs);
		#endregion //ElevateLegs
		#region estimateLossOfBlood
		var estimateLossOfBlood = new ElementInfo();
		estimateLossOfBlood.Kind = ElementInfo.ElementKind.EventText;
		map.Add("estimateLossOfBlood", estimateLossOfBlood);
		#endregion //estimateLossOfBlood
		#region evaluateResponseToTreatment
		var evaluateResponseToTreatment = new ElementInfo();
		evaluateResponseToTreatment.Kind = ElementInfo.ElementKind.EventText;
		map.Add("evaluateResponseToTreatment", evaluateResponseToTreatment);
		#endregion //evaluateResponseToTreatment
		#region ExamineEyes
		var ExamineEyes = new ElementInfo();
		ExamineEyes.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ExamineEyes", ExamineEyes);
		#endregion //ExamineEyes
		#region ExaminePatient
		var ExaminePatient = new ElementInfo();
		ExaminePatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ExaminePatient", ExaminePatient);
		#endregion //ExaminePatient
		#region FastPatch
		var FastPatch = new ElementInfo();
		FastPatch.Kind = ElementInfo.ElementKind.EventText;
		map.Add("FastPatch", FastPatch);
		#endregion //FastPatch
		#region FingerSweep
		var FingerSweep = new ElementInfo();
		FingerSweep.Kind = ElementInfo.ElementKind.EventText;
		map.Add("FingerSweep", FingerSweep);
		#endregion //FingerSweep
		#region FlushedPatient
		var FlushedPatient = new ElementInfo();
		FlushedPatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("FlushedPatient", FlushedPatient);
		#endregion //FlushedPatient
		#region GeneralPulseCheck
		var GeneralPulseCheck = new ElementInfo();
		GeneralPulseCheck.Kind = ElementInfo.ElementKind.EventText;
		map.Add("GeneralPulseCheck", GeneralPulseCheck);
		#endregion //GeneralPulseCheck
		#region GiveWater
		var GiveWater = new ElementInfo();
		GiveWater.Kind = ElementInfo.ElementKind.EventText;
		map.Add("GiveWater", GiveWater);
		#endregion //GiveWater
		#region HeadTilt
		var HeadTilt = new ElementInfo();
		HeadTilt.Kind = ElementInfo.ElementKind.EventText;
		map.Add("HeadTilt", HeadTilt);
		#endregion //HeadTilt
		#region HudsonMask
		var HudsonMask = new ElementInfo();
		HudsonMask.Kind = ElementInfo.ElementKind.EventText;
		map.Add("HudsonMask", HudsonMask);
		#endregion //HudsonMask
		#region IncentiveSpirometer
		var IncentiveSpirometer = new ElementInfo();
		IncentiveSpirometer.Kind = ElementInfo.ElementKind.EventText;
		map.Add("IncentiveSpirometer", IncentiveSpirometer);
		#endregion //IncentiveSpirometer
		#region InlineStabilisation
		var InlineStabilisation = new ElementInfo();
		InlineStabilisation.Kind = ElementInfo.ElementKind.EventText;
		map.Add("InlineStabilisation", InlineStabilisation);
		#endregion //InlineStabilisation
		#region IO
		var IO = new ElementInfo();
		IO.Kind = ElementInfo.ElementKind.EventText;
		map.Add("IO", IO);
		#endregion //IO
		#region IV
		// IV is an EventText key of its own. The IVLine and IVLine_Removed actions are paired with
		// strings through ABCEvent's nested map, not through this entry.
		var IV = new ElementInfo();
		IV.Kind = ElementInfo.ElementKind.EventText;
		map.Add("IV", IV);
		#endregion //IV
		#region Jawthrust
		var Jawthrust = new ElementInfo();
		Jawthrust.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Jawthrust", Jawthrust);
		#endregion //Jawthrust
		#region LayPacientDown
		// LayPacientDown and PacientSitting are spelled this way in the keys and must be matched
		// exactly as written.
		var LayPacientDown = new ElementInfo();
		LayPacientDown.Kind = ElementInfo.ElementKind.EventText;
		map.Add("LayPacientDown", LayPacientDown);
		#endregion //LayPacientDown
		#region LogRoll
		var LogRoll = new ElementInfo();
		LogRoll.Kind = ElementInfo.ElementKind.EventText;
		map.Add("LogRoll", LogRoll);
		#endregion //LogRoll
		#region LumbarPuncture
		var LumbarPuncture = new ElementInfo();
		LumbarPuncture.Kind = ElementInfo.ElementKind.EventText;
		map.Add("LumbarPuncture", LumbarPuncture);
		#endregion //LumbarPuncture
		#region magillForceps
		var magillForceps = new ElementInfo();
		magillForceps.Kind = ElementInfo.ElementKind.EventText;
		map.Add("magillForceps", magillForceps);
		#endregion //magillForceps
		#region MedicEvent
		var MedicEvent = new ElementInfo();
		MedicEvent.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MedicEvent", MedicEvent);
		#endregion //MedicEvent
		#region MonitorABPSensor
		// The Monitor*Sensor and Monitor*OnOff keys here are plain EventText entries.
		// MonitorO2Sensor above is instead an EventMapText with a "1"/"0" map, so the sensor keys
		// are not all built the same way.
		var MonitorABPSensor = new ElementInfo();
		MonitorABPSensor.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorABPSensor", MonitorABPSensor);
		#endregion //MonitorABPSensor
		#region MonitorCO2Sensor
		var MonitorCO2Sensor = new ElementInfo();
		MonitorCO2Sensor.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorCO2Sensor", MonitorCO2Sensor);
		#endregion //MonitorCO2Sensor
		#region MonitorCVPSensor
		var MonitorCVPSensor = new ElementInfo();
		MonitorCVPSensor.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorCVPSensor", MonitorCVPSensor);
		#endregion //MonitorCVPSensor
		#region MonitorEcgLeadsAttached
		var MonitorEcgLeadsAttached = new ElementInfo();
		MonitorEcgLeadsAttached.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorEcgLeadsAttached", MonitorEcgLeadsAttached);
		#endregion //MonitorEcgLeadsAttached
		#region MonitorICPOnOff
		var MonitorICPOnOff = new ElementInfo();
		MonitorICPOnOff.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorICPOnOff", MonitorICPOnOff);
		#endregion //MonitorICPOnOff
		#region MonitorNBPAutoOnOff
		var MonitorNBPAutoOnOff = new ElementInfo();
		MonitorNBPAutoOnOff.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorNBPAutoOnOff", MonitorNBPAutoOnOff);
		#endregion //MonitorNBPAutoOnOff
		#region MonitorPapSensors
		var MonitorPapSensors = new ElementInfo();
		MonitorPapSensors.Kind = ElementInfo.ElementKind.EventText;
		map.Add("MonitorPapSensors", MonitorPapSensors);
		#endregion //MonitorPapSensors
		#region NasalAirway
		var NasalAirway = new ElementInfo();
		NasalAirway.Kind = ElementInfo.ElementKind.EventText;
		map.Add("NasalAirway", NasalAirway);
		#endregion //NasalAirway
		#region NasogastricTube
		var NasogastricTube = new ElementInfo();
		NasogastricTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("NasogastricTube", NasogastricTube);
		#endregion //NasogastricTube
		#region NeedleCric
		var NeedleCric = new ElementInfo();
		NeedleCric.Kind = ElementInfo.ElementKind.EventText;
		map.Add("NeedleCric", NeedleCric);
		#endregion //NeedleCric
		#region O2Mask100
		var O2Mask100 = new ElementInfo();
		O2Mask100.Kind = ElementInfo.ElementKind.EventText;
		map.Add("O2Mask100", O2Mask100);
		#endregion //O2Mask100
		#region Open12LeadMonitor
		var Open12LeadMonitor = new ElementInfo();
		Open12LeadMonitor.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Open12LeadMonitor", Open12LeadMonitor);
		#endregion //Open12LeadMonitor
		#region OralAirway
		var OralAirway = new ElementInfo();
		OralAirway.Kind = ElementInfo.ElementKind.EventText;
		map.Add("OralAirway", OralAirway);
		#endregion //OralAirway
		#region OrogastricTube
		var OrogastricTube = new ElementInfo();
		OrogastricTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("OrogastricTube", OrogastricTube);
		#endregion //OrogastricTube
		#region PacientSitting
		var PacientSitting = new ElementInfo();
		PacientSitting.Kind = ElementInfo.ElementKind.EventText;
		map.Add("PacientSitting", PacientSitting);
		#endregion //PacientSitting
		#region pericardiocentesis
		var pericardiocentesis = new ElementInfo();
		pericardiocentesis.Kind = ElementInfo.ElementKind.EventText;
		map.Add("pericardiocentesis", pericardiocentesis);
		#endregion //pericardiocentesis
		#region RaisePatient
		var RaisePatient = new ElementInfo();
		RaisePatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("RaisePatient", RaisePatient);
		#endregion //RaisePatient
		#region Respirator
		var Respirator = new ElementInfo();
		Respirator.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Respirator", Respirator);
		#endregion //Respirator
		#region RinsedPatient
		var RinsedPatient = new ElementInfo();
		RinsedPatient.Kind = ElementInfo.ElementKind.EventText;
		map.Add("RinsedPatient", RinsedPatient);
		#endregion //RinsedPatient
		#region SecureTube
		var SecureTube = new ElementInfo();
		SecureTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("SecureTube", SecureTube);
		#endregion //SecureTube
		#region SternalMassage
		var SternalMassage = new ElementInfo();
		SternalMassage.Kind = ElementInfo.ElementKind.EventText;
		map.Add("SternalMassage", SternalMassage);
		#endregion //SternalMassage
		#region StomachInflation
		var StomachInflation = new ElementInfo();
		StomachInflation.Kind = ElementInfo.ElementKind.EventText;
		map.Add("StomachInflation", StomachInflation);
		#endregion //StomachInflation
		#region Suction
		var Suction = new ElementInfo();
		Suction.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Suction", Suction);
		#endregion //Suction
		#region SurgicalCric
		var SurgicalCric = new ElementInfo();
		SurgicalCric.Kind = ElementInfo.ElementKind.EventText;
		map.Add("SurgicalCric", SurgicalCric);
		#endregion //SurgicalCric
		#region TapAndTouch
		var TapAndTouch = new ElementInfo();
		TapAndTouch.Kind = ElementInfo.ElementKind.EventText;
		map.Add("TapAndTouch", TapAndTouch);
		#endregion //TapAndTouch
		#region TrachealSuction
		var TrachealSuction = new ElementInfo();
		TrachealSuction.Kind = ElementInfo.ElementKind.EventText;
		map.Add("TrachealSuction", TrachealSuction);
		#endregion //TrachealSuction
		#region TroponinTest
		var TroponinTest = new ElementInfo();
		TroponinTest.Kind = ElementInfo.ElementKind.EventText;
		map.Add("TroponinTest", TroponinTest);
		#endregion //TroponinTest
		#region TwelveLeadECG
		var TwelveLeadECG = new ElementInfo();
		TwelveLeadECG.Kind = ElementInfo.ElementKind.EventText;
		map.Add("TwelveLeadECG", TwelveLeadECG);
		#endregion //TwelveLeadECG
		#region Ultrasound
		var Ultrasound = new ElementInfo();
		Ultrasound.Kind = ElementInfo.ElementKind.EventText;
		map.Add("Ultrasound", Ultrasound);
		#endregion //Ultrasound
		#region UrinaryCatheter
		var UrinaryCatheter = new ElementInfo();
		UrinaryCatheter.Kind = ElementInfo.ElementKind.EventText;
		map.Add("UrinaryCatheter", UrinaryCatheter);
		#endregion //UrinaryCatheter
		#region ValsalvaManeuver
		var ValsalvaManeuver = new ElementInfo();
		ValsalvaManeuver.Kind = ElementInfo.ElementKind.EventText;
		map.Add("ValsalvaManeuver", ValsalvaManeuver);
		#endregion //ValsalvaManeuver
		#region VenousBloodSample
		var VenousBloodSample = new ElementInfo();
		VenousBloodSample.Kind = ElementInfo.ElementKind.EventText;
		map.Add("VenousBloodSample", VenousBloodSample);
		#endregion //VenousBloodSample
		#region WarmingBlanket
		var WarmingBlanket = new ElementInfo();
		WarmingBlanket.Kind = ElementInfo.ElementKind.EventText;
		map.Add("WarmingBlanket", WarmingBlanket);
		#endregion //WarmingBlanket
		#region WebCameraRecording
		// WebCameraRecording is an EventText entry with no text. It is separate from
		// DRAMEVANRecording, which has its own kind and a fixed text.
		var WebCameraRecording = new ElementInfo();
		WebCameraRecording.Kind = ElementInfo.ElementKind.EventText;
		map.Add("WebCameraRecording", WebCameraRecording);
		#endregion //WebCameraRecording
		#region WithdrewTube
		var WithdrewTube = new ElementInfo();
		WithdrewTube.Kind = ElementInfo.ElementKind.EventText;
		map.Add("WithdrewTube", WithdrewTube);
		#endregion //WithdrewTube
		// The six Pulse* keys are added inline, without regions, but are built like the EventText
		// blocks above. They are separate keys from the pulseStrength* ones.
		map.Add("PulseHandLeft", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("PulseHandRight", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("PulseElbow", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("PulseFemoral", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("PulsePedalLeft", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		map.Add("PulsePedalRight", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		#region BP
		// The Parameter entries begin here. Each one pairs a text, in most cases a
		// "Zalrevel.Response..." key, with a ValueMode from ParameterKind. BP and PAP share the BP
		// mode and differ only in their key and text.
		var BP = new ElementInfo();
		BP.text = "Zalrevel.Response.BloodPressure";
		BP.Kind = ElementInfo.ElementKind.Parameter;
		BP.ValueMode = ElementInfo.ParameterKind.BP;
		map.Add("BP", BP);
		#endregion //BP
		#region PAP
		var PAP = new ElementInfo();
		PAP.text = "Zalrevel.Response.PAP";
		PAP.Kind = ElementInfo.ElementKind.Parameter;
		PAP.ValueMode = ElementInfo.ParameterKind.BP;
		map.Add("PAP", PAP);
		#endregion //PAP
		#region Auscultate
		// Auscultate is the only entry with the Auscultate mode. The *Sound parameters further
		// down point at auscultation keys but use Default.
		var Auscultate = new ElementInfo();
		Auscultate.text = "Zalrevel.Response.Auscultation";
		Auscultate.Kind = ElementInfo.ElementKind.Parameter;
		Auscultate.ValueMode = ElementInfo.ParameterKind.Auscultate;
		map.Add("Auscultate", Auscultate);
		#endregion //Auscultate
		#region Temp
		// Temp and PTemp share the Temp mode and differ only in their target key, TBlood versus
		// TPeri.
		var Temp = new ElementInfo();
		Temp.text = "Zalrevel.Response.Temp.TBlood_Celcius";
		Temp.Kind = ElementInfo.ElementKind.Parameter;
		Temp.ValueMode = ElementInfo.ParameterKind.Temp;
		map.Add("Temp", Temp);
		#endregion //Temp
		#region PTemp
		var PTemp = new ElementInfo();
		PTemp.text = "Zalrevel.Response.Temp.TPeri_Celcius";
		PTemp.Kind = ElementInfo.ElementKind.Parameter;
		PTemp.ValueMode = ElementInfo.ParameterKind.Temp;
		map.Add("PTemp", PTemp);
		#endregion //PTemp
		#region CO2
		// CO2 and fiCO2 share the CO2 mode. CO2 points at the etCO2 key.
		var CO2 = new ElementInfo();
		CO2.text = "Zalrevel.Response.etCO2.Value_mmHg";
		CO2.Kind = ElementInfo.ElementKind.Parameter;
		CO2.ValueMode = ElementInfo.ParameterKind.CO2;
		map.Add("CO2", CO2);
		#endregion //CO2
		#region fiCO2
		var fiCO2 = new ElementInfo();
		// fiCO2 is given the plain text "inCO2", not a "Zalrevel.Response..." key like the other
		// parameters.
		fiCO2.text = "inCO2";
		fiCO2.Kind = ElementInfo.ElementKind.Parameter;
		fiCO2.ValueMode = ElementInfo.ParameterKind.CO2;
		map.Add("fiCO2", fiCO2);
		#endregion //fiCO2
		#region ICP
		var ICP = new ElementInfo();
		ICP.text = "Zalrevel.Response.ICP_mmHg";
		ICP.Kind = ElementInfo.ElementKind.Parameter;
		ICP.ValueMode = ElementInfo.ParameterKind.CmH2O;
		map.Add("ICP", ICP);
		#endregion //ICP
		#region MuscularArtifact
		// MuscularArtifact, ElectricalArtifact, EMD_PEA, AuscultationGap, CO2Exhaled and FBAO are
		// the six TextTrueFalse parameters. The secretion parameters further down use TrueFalse,
		// which is a separate ParameterKind value.
		var MuscularArtifact = new ElementInfo();
		MuscularArtifact.text = "Zalrevel.Response.Ecg.MuscularArtefacts";
		MuscularArtifact.Kind = ElementInfo.ElementKind.Parameter;
		MuscularArtifact.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("MuscularArtifact", MuscularArtifact);
		#endregion //MuscularArtifact
		#region ElectricalArtifact
		var ElectricalArtifact = new ElementInfo();
		ElectricalArtifact.text = "Zalrevel.Response.Ecg.ElectricalArtefacts";
		ElectricalArtifact.Kind = ElementInfo.ElementKind.Parameter;
		ElectricalArtifact.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("ElectricalArtifact", ElectricalArtifact);
		#endregion //ElectricalArtifact
		#region EMD_PEA
		var EMD_PEA = new ElementInfo();
		EMD_PEA.text = "Zalrevel.Response.Ecg.PEA";
		EMD_PEA.Kind = ElementInfo.ElementKind.Parameter;
		EMD_PEA.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("EMD_PEA", EMD_PEA);
		#endregion //EMD_PEA
		#region AuscultationGap
		var AuscultationGap = new ElementInfo();
		AuscultationGap.text = "Zalrevel.Response.BloodPressure.AuscultationGap";
		AuscultationGap.Kind = ElementInfo.ElementKind.Parameter;
		AuscultationGap.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("AuscultationGap", AuscultationGap);
		#endregion //AuscultationGap
		#region CO2Exhaled
		var CO2Exhaled = new ElementInfo();
		CO2Exhaled.text = "Zalrevel.Response.Respiration.CO2Exhalation";
		CO2Exhaled.Kind = ElementInfo.ElementKind.Parameter;
		CO2Exhaled.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("CO2Exhaled", CO2Exhaled);
		#endregion //CO2Exhaled
		#region Convulsion
		// Convulsion uses MapText with a map that gives each of three states two keys: one with a
		// "Convulsion:: " prefix and one bare. Both keys point at the same upper-case target, e.g.
		// "Convulsion:: Tonic-Clonic" and "Tonic-Clonic" both yield "TONIC_CLONIC", and "None"
		// yields "OFF".
		var Convulsion = new ElementInfo();
		Convulsion.text = "Zalrevel.Response.Convulsions.Type";
		Convulsion.Kind = ElementInfo.ElementKind.Parameter;
		Convulsion.ValueMode = ElementInfo.ParameterKind.MapText;
		Convulsion.map = new Dictionary<string, string>();
		Convulsion.map.Add("Convulsion:: None", "OFF");
		Convulsion.map.Add("None", "OFF");
		Convulsion.map.Add("Convulsion:: Tonic", "TONIC");
		Convulsion.map.Add("Tonic", "TONIC");
		Convulsion.map.Add("Convulsion:: Tonic-Clonic", "TONIC_CLONIC");
		Convulsion.map.Add("Tonic-Clonic", "TONIC_CLONIC");
		map.Add("Convulsion", Convulsion);
		#endregion //Convulsion
		#region FBAO
		var FBAO = new ElementInfo();
		FBAO.text = "Zalrevel.Response.Airway.FBAO";
		FBAO.Kind = ElementInfo.ElementKind.Parameter;
		FBAO.ValueMode = ElementInfo.ParameterKind.TextTrueFalse;
		map.Add("FBAO", FBAO);
		#endregion //FBAO
		// UpperAirwayObstruction is a plain EventText entry placed among the parameters. It is not
		// a Parameter itself and has no ValueMode set.
		map.Add("UpperAirwayObstruction", new ElementInfo(){Kind = ElementInfo.ElementKind.EventText});
		#region EyelidStatus
		// EyelidStatus is the only entry with the Eyelid mode.
		var EyelidStatus = new ElementInfo();
		EyelidStatus.text = "Zalrevel.Response.Eyes.EyelidStatus";
		EyelidStatus.Kind = ElementInfo.ElementKind.Parameter;
		EyelidStatus.ValueMode = ElementInfo.ParameterKind.Eyelid;
		map.Add("EyelidStatus", EyelidStatus);
		#endregion //EyelidStatus
		#region leftLungResistance
		// leftLungResistance and rightLungResistance both use the Moderate mode and differ only in
		// the side named in their key and target.
		var leftLungResistance = new ElementInfo();
		leftLungResistance.text = "Zalrevel.Response.Airway.LungResistanceLeft_Percent";
		leftLungResistance.Kind = ElementInfo.ElementKind.Parameter;
		leftLungResistance.ValueMode = ElementInfo.ParameterKind.Moderate;
		map.Add("leftLungResistance", leftLungResistance);
		#endregion //leftLungResistance
		#region rightLungResistance
		var rightLungResistance = new ElementInfo();
		rightLungResistance.text = "Zalrevel.Response.Airway.LungResistanceRight_Percent";
		rightLungResistance.Kind = ElementInfo.ElementKind.Parameter;
		rightLungResistance.ValueMode = ElementInfo.ParameterKind.Moderate;
		map.Add("rightLungResistance", rightLungResistance);
		#endregion //rightLungResistance
		#region airwayStomachDecompressionSimJunior
		var airwayStomachDecompressionSimJunior = new ElementInfo();
		airwayStomachDecompressionSimJunior.text = "Zalrevel.Response.Airway.StomachDistentionVer2";
		airwayStomachDecompressionSimJunior.Kind = ElementInfo.ElementKind.Parameter;
		airwayStomachDecompressionSimJunior.ValueMode = ElementInfo.ParameterKind.StomacDecompression;
		map.Add("airwayStomachDecompressionSimJunior", airwayStomachDecompressionSimJunior);
		#endregion //airwayStomachDecompressionSimJunior
		#region BlinkingFrequency
		// BlinkingFrequency is the only entry with the UpperCase mode.
		var BlinkingFrequency = new ElementInfo();
		BlinkingFrequency.text = "Zalrevel.Response.Eyes.BlinkRate";
		BlinkingFrequency.Kind = ElementInfo.ElementKind.Parameter;
		BlinkingFrequency.ValueMode = ElementInfo.ParameterKind.UpperCase;
		map.Add("BlinkingFrequency", BlinkingFrequency);
		#endregion //BlinkingFrequency
		#region PupilSizeLeft
		// PupilSizeLeft uses MapValue, a different mode from Convulsion's MapText. Its five
		// lower-case keys map onto three targets: "small" to SMALL, "normal" and "medium" to
		// NORMAL, "large" and "big" to LARGE. A capitalised value such as "Small" finds no match.
		var PupilSizeLeft = new ElementInfo();
		PupilSizeLeft.text = "Zalrevel.Response.Eyes.PupilSizeLeft";
		PupilSizeLeft.Kind = ElementInfo.ElementKind.Parameter;
		PupilSizeLeft.ValueMode = ElementInfo.ParameterKind.MapValue;
		PupilSizeLeft.map = new Dictionary<string, string>();
		PupilSizeLeft.map.Add("small", "SMALL");
		PupilSizeLeft.map.Add("normal", "NORMAL");
		PupilSizeLeft.map.Add("medium", "NORMAL");
		PupilSizeLeft.map.Add("large", "LARGE");
		PupilSizeLeft.map.Add("big", "LARGE");
		map.Add("PupilSizeLeft", PupilSizeLeft);
		#endregion //PupilSizeLeft
		#region PupilSizeRight
		// Same five keys and targets as PupilSizeLeft, but in a separate Dictionary. Editing one
		// side's map does not change the other.
		var PupilSizeRight = new ElementInfo();
		PupilSizeRight.text = "Zalrevel.Response.Eyes.PupilSizeRight";
		PupilSizeRight.Kind = ElementInfo.ElementKind.Parameter;
		PupilSizeRight.ValueMode = ElementInfo.ParameterKind.MapValue;
		PupilSizeRight.map = new Dictionary<string, string>();
		PupilSizeRight.map.Add("small", "SMALL");
		PupilSizeRight.map.Add("normal", "NORMAL");
		PupilSizeRight.map.Add("medium", "NORMAL");
		PupilSizeRight.map.Add("large", "LARGE");
		PupilSizeRight.map.Add("big", "LARGE");
		map.Add("PupilSizeRight", PupilSizeRight);
		#endregion //PupilSizeRight
		#region PupilResponse
		// PupilResponse is the only entry with the Pupil mode. It points at the light-sensitivity
		// key, not a size key.
		var PupilResponse = new ElementInfo();
		PupilResponse.text = "Zalrevel.Response.Eyes.LightSensitivity";
		PupilResponse.Kind = ElementInfo.ElementKind.Parameter;
		PupilResponse.ValueMode = ElementInfo.ParameterKind.Pupil;
		map.Add("PupilResponse", PupilResponse);
		#endregion //PupilResponse
		#region SecretionEyes
		// SecretionEyes through SecretionFroth, six parameters in all, use the TrueFalse mode.
		// UrineFlow follows them and points at a Secretions key too, but uses the Urine mode
		// instead.
		var SecretionEyes = new ElementInfo();
		SecretionEyes.text = "Zalrevel.Response.Secretions.Eyes";
		SecretionEyes.Kind = ElementInfo.ElementKind.Parameter;
		SecretionEyes.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionEyes", SecretionEyes);
		#endregion //SecretionEyes
		#region SecretionSweat
		var SecretionSweat = new ElementInfo();
		SecretionSweat.text = "Zalrevel.Response.Secretions.Sweat";
		SecretionSweat.Kind = ElementInfo.ElementKind.Parameter;
		SecretionSweat.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionSweat", SecretionSweat);
		#endregion //SecretionSweat
		#region SecretionEars
		var SecretionEars = new ElementInfo();
		SecretionEars.text = "Zalrevel.Response.Secretions.Ears";
		SecretionEars.Kind = ElementInfo.ElementKind.Parameter;
		SecretionEars.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionEars", SecretionEars);
		#endregion //SecretionEars
		#region SecretionNose
		var SecretionNose = new ElementInfo();
		SecretionNose.text = "Zalrevel.Response.Secretions.Nose";
		SecretionNose.Kind = ElementInfo.ElementKind.Parameter;
		SecretionNose.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionNose", SecretionNose);
		#endregion //SecretionNose
		#region SecretionMouth
		var SecretionMouth = new ElementInfo();
		SecretionMouth.text = "Zalrevel.Response.Secretions.Mouth";
		SecretionMouth.Kind = ElementInfo.ElementKind.Parameter;
		SecretionMouth.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionMouth", SecretionMouth);
		#endregion //SecretionMouth
		#region SecretionFroth
		var SecretionFroth = new ElementInfo();
		SecretionFroth.text = "Zalrevel.Response.Secretions.Froth";
		SecretionFroth.Kind = ElementInfo.ElementKind.Parameter;
		SecretionFroth.ValueMode = ElementInfo.ParameterKind.TrueFalse;
		map.Add("SecretionFroth", SecretionFroth);
		#endregion //SecretionFroth
		#region UrineFlow
		var UrineFlow = new ElementInfo();
		UrineFlow.text = "Zalrevel.Response.Secretions.Urine";
		UrineFlow.Kind = ElementInfo.ElementKind.Parameter;
		UrineFlow.ValueMode = ElementInfo.ParameterKind.Urine;
		map.Add("UrineFlow", UrineFlow);
		#endregion //UrineFlow
		#region CVP
		// The Default-mode parameters begin here. From CVP through defibEnergyThreshold, and again
		// for the four *Sound entries, the mode is Default and only the target text differs.
		var CVP = new ElementInfo();
		CVP.text = "Zalrevel.Response.CVP.Value_mmHg";
		CVP.Kind = ElementInfo.ElementKind.Parameter;
		CVP.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("CVP", CVP);
		#endregion //CVP
		#region awRR
		var awRR = new ElementInfo();
		awRR.text = "Zalrevel.Response.Respiration.awRR_BreathsPerMinute";
		awRR.Kind = ElementInfo.ElementKind.Parameter;
		awRR.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("awRR", awRR);
		#endregion //awRR
		#region BreathRate
		var BreathRate = new ElementInfo();
		BreathRate.text = "Zalrevel.Response.Respiration.RR_BreathsPerMinute";
		BreathRate.Kind = ElementInfo.ElementKind.Parameter;
		BreathRate.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("BreathRate", BreathRate);
		#endregion //BreathRate
		#region SpO2
		var SpO2 = new ElementInfo();
		SpO2.text = "Zalrevel.Response.SpO2.Value_Percent";
		SpO2.Kind = ElementInfo.ElementKind.Parameter;
		SpO2.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("SpO2", SpO2);
		#endregion //SpO2
		#region FIO2
		var FIO2 = new ElementInfo();
		FIO2.text = "Zalrevel.Response.O2.inO2_Percent";
		FIO2.Kind = ElementInfo.ElementKind.Parameter;
		FIO2.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("FIO2", FIO2);
		#endregion //FIO2
		#region ETO2
		var ETO2 = new ElementInfo();
		ETO2.text = "Zalrevel.Response.O2.etO2_Percent";
		ETO2.Kind = ElementInfo.ElementKind.Parameter;
		ETO2.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("ETO2", ETO2);
		#endregion //ETO2
		#region FIN2O
		var FIN2O = new ElementInfo();
		FIN2O.text = "Zalrevel.Response.N2O.inN2O_Percent";
		FIN2O.Kind = ElementInfo.ElementKind.Parameter;
		FIN2O.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("FIN2O", FIN2O);
		#endregion //FIN2O
		#region ETN2O
		var ETN2O = new ElementInfo();
		ETN2O.text = "Zalrevel.Response.N2O.etN2O_Percent";
		ETN2O.Kind = ElementInfo.ElementKind.Parameter;
		ETN2O.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("ETN2O", ETN2O);
		#endregion //ETN2O
		#region FIAnes
		var FIAnes = new ElementInfo();
		FIAnes.text = "Zalrevel.Response.AGT.inAGT_Percent";
		FIAnes.Kind = ElementInfo.ElementKind.Parameter;
		FIAnes.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("FIAnes", FIAnes);
		#endregion //FIAnes
		#region ETAnes
		var ETAnes = new ElementInfo();
		ETAnes.text = "Zalrevel.Response.AGT.etAGT_Percent";
		ETAnes.Kind = ElementInfo.ElementKind.Parameter;
		ETAnes.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("ETAnes", ETAnes);
		#endregion //ETAnes
		#region CO
		var CO = new ElementInfo();
		CO.text = "Zalrevel.Response.CardiacOutput.Value_LiterPerMinute";
		CO.Kind = ElementInfo.ElementKind.Parameter;
		CO.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("CO", CO);
		#endregion //CO
		#region TO4
		// TO4 and TO4FR point at the TOF count and TOF percent keys. The keys use "TO4" while the
		// targets say TOF.
		var TO4 = new ElementInfo();
		TO4.text = "Zalrevel.Response.TOF.Count";
		TO4.Kind = ElementInfo.ElementKind.Parameter;
		TO4.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("TO4", TO4);
		#endregion //TO4
		#region TO4FR
		var TO4FR = new ElementInfo();
		TO4FR.text = "Zalrevel.Response.TOF.Percent";
		TO4FR.Kind = ElementInfo.ElementKind.Parameter;
		TO4FR.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("TO4FR", TO4FR);
		#endregion //TO4FR
		#region PAPMean
		// PAPMean's text is the plain "PAP Mean" rather than a Zalrevel key. Apart from fiCO2, it
		// is the only parameter with a plain text.
		var PAPMean = new ElementInfo();
		PAPMean.text = "PAP Mean";
		PAPMean.Kind = ElementInfo.ElementKind.Parameter;
		PAPMean.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("PAPMean", PAPMean);
		#endregion //PAPMean
		#region PCWPMean
		var PCWPMean = new ElementInfo();
		PCWPMean.text = "Zalrevel.Response.PAP.Wedge_mmHg";
		PCWPMean.Kind = ElementInfo.ElementKind.Parameter;
		PCWPMean.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("PCWPMean", PCWPMean);
		#endregion //PCWPMean
		#region pH
		var pH = new ElementInfo();
		pH.text = "Zalrevel.Response.pH";
		pH.Kind = ElementInfo.ElementKind.Parameter;
		pH.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("pH", pH);
		#endregion //pH
		#region HR
		var HR = new ElementInfo();
		HR.text = "Zalrevel.Response.Ecg.HeartRate_bpm";
		HR.Kind = ElementInfo.ElementKind.Parameter;
		HR.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("HR", HR);
		#endregion //HR
		#region PTC
		var PTC = new ElementInfo();
		PTC.text = "Zalrevel.Response.PTC";
		PTC.Kind = ElementInfo.ElementKind.Parameter;
		PTC.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("PTC", PTC);
		#endregion //PTC
		#region KorotkoffVolume
		var KorotkoffVolume = new ElementInfo();
		KorotkoffVolume.text = "Zalrevel.Response.BloodPressure.KorotkoffVolume";
		KorotkoffVolume.Kind = ElementInfo.ElementKind.Parameter;
		KorotkoffVolume.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("KorotkoffVolume", KorotkoffVolume);
		#endregion //KorotkoffVolume
		#region defibEnergyThreshold
		var defibEnergyThreshold = new ElementInfo();
		defibEnergyThreshold.text = "Zalrevel.Response.Shock.Threshold_Joule";
		defibEnergyThreshold.Kind = ElementInfo.ElementKind.Parameter;
		defibEnergyThreshold.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("defibEnergyThreshold", defibEnergyThreshold);
		#endregion //defibEnergyThreshold
		#region ECG
		// ECG is the only entry with the Ecg mode.
		var ECG = new ElementInfo();
		ECG.text = "Zalrevel.Response.Ecg.BasicRhythm";
		ECG.Kind = ElementInfo.ElementKind.Parameter;
		ECG.ValueMode = ElementInfo.ParameterKind.Ecg;
		map.Add("ECG", ECG);
		#endregion //ECG
		#region Airway
		// Airway is the only Parameter entry that sets no text. Apart from Kind, its Airway mode
		// is the only field it sets.
		var Airway = new ElementInfo();
		Airway.Kind = ElementInfo.ElementKind.Parameter;
		Airway.ValueMode = ElementInfo.ParameterKind.Airway;
		map.Add("Airway", Airway);
		#endregion //Airway
		#region LLungSound
		// The four *Sound entries (left lung, right lung, heart, bowel) point at ".Whole"
		// auscultation keys with the Default mode.
		var LLungSound = new ElementInfo();
		LLungSound.text = "Zalrevel.Response.Auscultation.LungLeft.Whole";
		LLungSound.Kind = ElementInfo.ElementKind.Parameter;
		LLungSound.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("LLungSound", LLungSound);
		#endregion //LLungSound
		#region RLungSound
		var RLungSound = new ElementInfo();
		RLungSound.text = "Zalrevel.Response.Auscultation.LungRight.Whole";
		RLungSound.Kind = ElementInfo.ElementKind.Parameter;
		RLungSound.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("RLungSound", RLungSound);
		#endregion //RLungSound
		#region HeartSound
		var HeartSound = new ElementInfo();
		HeartSound.text = "Zalrevel.Response.Auscultation.Heart.Whole";
		HeartSound.Kind = ElementInfo.ElementKind.Parameter;
		HeartSound.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("HeartSound", HeartSound);
		#endregion //HeartSound
		#region BowelSound
		var BowelSound = new ElementInfo();
		BowelSound.text = "Zalrevel.Response.Auscultation.Bowel.Whole";
		BowelSound.Kind = ElementInfo.ElementKind.Parameter;
		BowelSound.ValueMode = ElementInfo.ParameterKind.Default;
		map.Add("BowelSound", BowelSound);
		#endregion //BowelSound
		#region HeartVolume
		// The four Volume entries mirror the four *Sound entries above. Each uses a
		// WholeVolume_Percent key where the Sound entry uses Whole, and the Volume mode instead of
		// Default.
		var HeartVolume = new ElementInfo();
		HeartVolume.text = "Zalrevel.Response.Auscultation.Heart.WholeVolume_Percent";
		HeartVolume.Kind = ElementInfo.ElementKind.Parameter;
		HeartVolume.ValueMode = ElementInfo.ParameterKind.Volume;
		map.Add("HeartVolume", HeartVolume);
		#endregion //HeartVolume
		#region LLungVolume
		var LLungVolume = new ElementInfo();
		LLungVolume.text = "Zalrevel.Response.Auscultation.LungLeft.WholeVolume_Percent";
		LLungVolume.Kind = ElementInfo.ElementKind.Parameter;
		LLungVolume.ValueMode = ElementInfo.ParameterKind.Volume;
		map.Add("LLungVolume", LLungVolume);
		#endregion //LLungVolume
		#region RLungVolume
		var RLungVolume = new ElementInfo();
		RLungVolume.text = "Zalrevel.Response.Auscultation.LungRight.WholeVolume_Percent";
		RLungVolume.Kind = ElementInfo.ElementKind.Parameter;
		RLungVolume.ValueMode = ElementInfo.ParameterKind.Volume;
		map.Add("RLungVolume", RLungVolume);
		#endregion //RLungVolume
		#region BowelVolume
		var BowelVolume = new ElementInfo();
		BowelVolume.text = "Zalrevel.Response.Auscultation.Bowel.WholeVolume_Percent";
		BowelVolume.Kind = ElementInfo.ElementKind.Parameter;
		BowelVolume.ValueMode = ElementInfo.ParameterKind.Volume;
		map.Add("BowelVolume", BowelVolume);
		#endregion //BowelVolume
		#region Comment
		// Comment and DebriefComment both use the Comment kind with no text, so only their key
		// tells them apart.
		var Comment = new ElementInfo();
		Comment.Kind = ElementInfo.ElementKind.Comment;
		map.Add("Comment", Comment);
		#endregion //Comment
		#region DebriefComment
		var DebriefComment = new ElementInfo();
		DebriefComment.Kind = ElementInfo.ElementKind.Comment;
		map.Add("DebriefComment", DebriefComment);
		#endregion //DebriefComment
		#region ScenarioPatientInfo
		// ScenarioPatientInfo is the only entry with this kind and sets no other field.
		var ScenarioPatientInfo = new ElementInfo();
		ScenarioPatientInfo.Kind = ElementInfo.ElementKind.ScenarioPatientInfo;
		map.Add("ScenarioPatientInfo", ScenarioPatientInfo);
		#endregion //ScenarioPatientInfo
		// The filled dictionary is returned as is. Each call rebuilds every entry and nested map
		// from scratch.
		return map;
	} // makeElementInfo

}	// partial.ConvertLegacyEventLog
}
