/*
 * Loads a saved scenario diagram into the editor's design panel (panel2), writes the diagram back
 * out as tagged text, and exports it as a unified ScenarioFile with its patient and scenario-info
 * XML side files. Loading reads a .tcl, .scn or zip file into one newline-separated string, runs
 * the mode-specific version converter on it, and walks the tokens section by section
 * ("#FrameIconComponents", "#PatientType", "#CustomEvents", "#Connections", "#EndSavedDiagram"),
 * building frame controls and connections as it goes. createStringFromDiagram writes the same
 * section markers back out. Loading fills state that the export reads later: patientDescStruct,
 * monitorLayoutDescription, usedTextEvents, Unified.vitalSimMode and Params.newUserConvention.
 * Both writers give the frames temporary internal names in frame-number order and restore the
 * original names before they return.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

using SimMan.skagerak_common_scenario_files;

using Zalrevel.ManikinCapabilitiesLib;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;

using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;

using LiquidTechnologies.Runtime.Net40;

using UnifiedTools_CS;

using SimMan;
using SapsCommonResources;

using ElteNo;

namespace SimMan
{
    public partial class ScenEdit : System.Windows.Forms.Form
    {
        #region public methods

        /// <summary>
        /// Returns true when a diagram was built, or when the content was already loaded, and false
        /// on a conversion error, empty content or any other exception. Comment receives the
        /// scenario comment, from the zip's raw comment bytes or from "# COMMENT:" lines in
        /// VitalSim mode. It stays null when neither is present.
        /// </summary>
        public bool createDiagramFromFile(string filename, string path, out string Comment)
        {
            Comment = null;

            // Assume no version (in this part of the code it means the "original" SimMan-style original scenarios)
            ConversionOK = true;
            // Resetting to NoVersion first means Was3GScenario reflects only the version recorded
            // while this file loads, never the previous scenario's.
            setLoadedScenarioCodeGenVersionString(NoVersion);

            Params.dbPriOut("Removed current diagram from design area.", 2);
            // The old diagram is removed before loading starts, so every failure path below leaves
            // the panel either empty or reset to Frame_0.
            deleteCurrentDiagram();
            try
            {
                // This is the .tcl-file as a string, not handled from here.
                TCLCodeLoader codeLoader = TCLCodeLoader.Get(this);
                string tclcode = null;
                // .tcl and .scn files are read as plain text. Anything else is treated as a zip
                // and also yields its comment, patient description and monitor layout.
                if (filename.EndsWith(".tcl"))
                {
                    tclcode = codeLoader.loadFile(filename, path);
                }
                else if (filename.EndsWith(".scn"))
                {
                    tclcode = codeLoader.loadFile(filename, path);
                }
                else
                {
                    // In SimMan mode the scenario data is loaded and converted first (the true
                    // argument). The loadFileFromZip call right after then replaces tclcode, so
                    // that earlier result is not kept in tclcode.
                    if (RuntimeModeController.IsSimManMode())
                    {
                        // Conversion
                        tclcode = codeLoader.loadScenarioDataFromZip(filename, path);
                        tclcode = new SimManVersionConverter(this).convert(tclcode, true);
                    }

                    /// Opens and reads the zip-file, returning the contents as a string.
                    //this codeLoader gets a zip-file from simbox, and extract the files from it to the user temp directory.
                    tclcode = codeLoader.loadFileFromZip(filename, path);

                    // For 3G scenarios the comment bytes are decoded as UTF-8 and re-encoded, and
                    // a matching byte length is taken as proof they were valid UTF-8. Invalid
                    // bytes become replacement characters of a different encoded length. Otherwise
                    // the non-UTF-8 text encoding is used. Line breaks become tabs so the comment
                    // fits on one line; CreateUnifiedFormatFromDiagram turns the tabs back into
                    // "\r\n".
                    if(codeLoader.rawComment != null)
                    {
                        bool utf8 = false;
                        if (Was3GScenario)
                        {
                            string commentString = System.Text.Encoding.UTF8.GetString(codeLoader.rawComment);
                            if (System.Text.Encoding.UTF8.GetBytes(commentString).Length == codeLoader.rawComment.Length)
                            {
                                utf8 = true;
                            }
                        }
                        // The comment is saved with the windows encoding and it is expected to load 
                        // with the same. (I don't quite understand why this encoding change takes place 
                        // but clearly the last in chain of of a transcoding step earlier - here'we'll not do any transcoding, we'll just decode it 
                        // and show it - SWE comment in a SWE ScenarioEditor and ENG comment in an ENG ScenarioEditor :-) )
                        // (At least this is the specific handling that applies to "3G" scenarios)
                        Comment = Unified.getTextEncoding(utf8).GetString(codeLoader.rawComment).Replace("\r\n", "\t");
                    }
                    //Read temporary variable values from personalia file.
                    if (Params.loadedPatientDescrFile != "")
                    {
                        // The patient description is read from the temp folder, using the file
                        // name recorded in Params during loading. CreateUnifiedFormatFromDiagram
                        // later writes the same file back.
                        patientDescStruct = PatientDescription.ReadPatientFromXML(Params.GetTempURL() + Params.loadedPatientDescrFile);
                    }

                    // The layout description is only rebuilt when layout data was found. Otherwise
                    // monitorLayoutDescription keeps whatever value it had before.
                    if(monitorLayoutData != "")
                    {
                        monitorLayoutDescription = MonitorSelection.GetLayoutDescFromData(monitorLayoutData);
                    }
                }

                // This second conversion pass runs for every file type. VitalSim and other modes
                // skip it and use the text as loaded.
                try
                {
                    if (RuntimeModeController.IsSimManMode())
                    {
                        tclcode = new SimManVersionConverter(this).convert(tclcode, false);
                    }
                    else if (RuntimeModeController.IsSimBabyMode())
                    {
                        tclcode = new SimBabyVersionConverter(this).convert(tclcode, false);
                    }
                }
                catch (ScenarioConversionException ex)
                {
                    ex.ToString();
                    // ConversionOK lets callers tell a version-conversion failure apart from the
                    // other false returns.
                    ConversionOK = false;
                    Unified.log(Unified.LogCategoryEnum.Fatal, ex.Message);
                    return false;
                }

                // Check if the temporary variable is set inside the load file method.
                if (tclcode == "dummyUniqueString_ghfdhkj")
                {
                    //No nothing, because diagram is already loaded.
                    scenarioNameLabel.Text = string.Empty;
                    // The loader returns this marker value when it has already built the diagram
                    // itself, so no parsing is needed here.
                    return true;
                }
                // If the loaded file is empty! Redraw diagram with Frame_0.
                else if (tclcode.Trim().Equals(string.Empty))
                {
                    // A whitespace-only file still leaves a usable editor with the Frame_0 start
                    // frame. A null tclcode fails on Trim and ends in the outer catch.
                    Params.dbPriOut("Saved scenario contains no info.", 2);
                    loadFrame0();
                    setNindex();
                    Unified.log(Unified.LogCategoryEnum.Fatal, "Empty scenario");
                    return false;
                }
                else
                {
                    // The new user convention can be forced globally or detected from the code. It
                    // decides the layout mode and, later, whether handler conversion and
                    // common-action export run.
                    Params.newUserConvention = Params.GO_DIRECT_TO_NEW_USER_CONVENTION || codeLoader.getScenarioIsNewUserConvention(tclcode);
                    setUserConvLayOutMode(Params.newUserConvention);

                    // Each token is one line. Section loaders receive the same tokenizer and
                    // consume lines up to their own end marker, so parsing continues right after
                    // that section.
                    SupportClass.Tokenizer st = new SupportClass.Tokenizer(tclcode, "\n");
                    while (st.HasMoreTokens())
                    {
                        string t = st.NextToken();

                        /// Here's G FrameIconComponents 
                        if (t.Equals("#FrameIconComponents"))
                        {
                            // Frame lines are read until "#EndFrameIconComponents", and each one
                            // becomes a control in panel2.
                            loadFrameIconComponents(st);
                        }

                        else if (t.Equals("#PatientType"))
                        {
                            // The line after the marker carries the type with one leading
                            // character that gets dropped. For example, "#2" yields 2, and a value
                            // of one character or less falls back to 1. The integer is cast to
                            // VitalSimMode unchecked. A parse failure is ignored and leaves the
                            // previous mode in place.
                            string patientType = st.NextToken();
                            if (patientType.Length > 1)
                            {
                                patientType = patientType.Substring(1);
                            }
                            else
                            {
                                patientType = "1";
                            }
                            try
                            {
                                Unified.vitalSimMode = (Unified.VitalSimMode)Int32.Parse(patientType);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        else if ( t.Equals( "#CustomEvents" ) )
                        {
                            // Custom event names are collected into usedTextEvents for the
                            // VitalSim export.
                            loadCustomEvents( st );
                        }

                        /// Here's the connections
                        else if (t.Equals("#Connections"))
                        {
                            // Connections come after the frames, since they link frames that must
                            // already exist.
                            loadConnections(st);
                        }

                        // Finally ended reading the diagramfile.
                        else if (t.Equals("#EndSavedDiagram"))
                        {
                            // Reaching the end marker completes the diagram. The rest of this
                            // branch checks whether the scenario's code version is older than the
                            // current code generator and converts handlers if so.
                            setNindex();
                            unselectFrameIcons();
                            DisplayStatus(Params.resTranslate("ScenLoadedText"));


                            // Initial loading is just about drawing the diagram. The translation thread will be initialize code/variable/description 
                            // translatetable and start translation of those.

                    // Get tcl code version
                    string o = TCLCodeGenerator.CurrentCodeGenVersion_SimMan.Substring(0, 1);
                    // Only single digits are taken, from positions 0 and 2. For example, "4.2"
                    // gives major 4 and minor 2.
                    string cf = TCLCodeGenerator.CurrentCodeGenVersion_SimMan.Substring(2, 1);
                    int currentMajorCodeVersion = Convert.ToInt32(o);
                    int currentMinorCodeVersion = Convert.ToInt32(cf);

                    // convert if the newer scenario version is not the same
                    convertOldHandlers();

                    // Conversion is needed when the scenario is older. For example, with current
                    // version 4.2, a scenario at 3.9 or 4.1 converts, while 4.2 does not. The
                    // comparison must run before SetScenarioVersion overwrites the scenario
                    // version below.
                    bool doConversion = false;
                    if (RuntimeModeController.CurrentScenarioVersionMajor() < currentMajorCodeVersion)
                    {
                        doConversion = true;
                    }
                    if (RuntimeModeController.CurrentScenarioVersionMajor() == currentMajorCodeVersion &&
                            RuntimeModeController.CurrentScenarioVersionMinor() < currentMinorCodeVersion)
                    {
                        doConversion = true;
                    }
                    
                    // From here on the scenario counts as current-version, so later saves and
                    // checks see 4.2-style values rather than the file's version.
                    RuntimeModeController.SetScenarioVersion(currentMajorCodeVersion, currentMinorCodeVersion);

                    // Rensa up the memory after loading stuff
                    System.GC.Collect();


                    // convertedHandlers is reset on every load, so it only lists handlers from
                    // this file.
                    convertedHandlers = new List<string>();
                    if (doConversion && !Params.newUserConvention)
                    {
                        ArrayList handlers;
                        // In VitalSim mode no handlers are taken from the zip, so the conversion
                        // block below does nothing.
                        if (RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.VITALSIM)
                        {
                            //handlers are stored at the end of a scenario zip-file
                            handlers = codeLoader.getHandlersInZip(filename, path);
                        }
                        else
                        {
                            handlers = new ArrayList();
                        }

                        if (handlers.Count > 0)
                        {
                            // In unified mode each handler is converted, recorded in
                            // convertedHandlers, and reported to Unified as an intermediate result
                            // with a statistics entry. The other path only shows a progress dialog
                            // with one step per handler.
                            if (ConvertToUnifiedFormat)
                            {
                                    foreach (string h in handlers)
                                    {
                                        Win32.startHandlerAndWaitForConversion(h, ConvertToUnifiedFormat, batchMode, AutoConvert, double.NaN);
                                        convertedHandlers.Add(h);
                                        string handlerFilePath = Path.Combine(Params.UserBase + Params.GENERIC_HANDLERS_DIR, h);
                                        Unified.SignalConversionIntermediate(Path.GetDirectoryName(handlerFilePath), Path.GetFileName(handlerFilePath));
                                        Unified.AddHandlerStatisticsFile(Path.Combine(Params.UserBase + Params.GENERIC_HANDLERS_DIR, h));
                                    }
                            }
                            else
                            {
                                ProgressInfo bar_p = new ProgressInfo();
                                bar_p.progressBar.Maximum = handlers.Count;
                                bar_p.Text = Params.resTranslate("ConvertingText");
                                {
                                    string titleTextTemplate = string.Format(Params.resTranslate("pleaseWaitConvert"), Params.resTranslate("handlerText"));
                                    bar_p.Show();
                                    foreach (string h in handlers)
                                    {
                                        // Each step's title names the handler being converted. The
                                        // dialog is refreshed after each step because the
                                        // conversion blocks the UI thread.
                                        bar_p.titleText.Text =  titleTextTemplate + " " + Path.GetFileName(h);
                                        Win32.startHandlerAndWaitForConversion(h, ConvertToUnifiedFormat, batchMode, AutoConvert, double.NaN);
                                        bar_p.progressBar.PerformStep();
                                        bar_p.Refresh();
                                    }
                                    bar_p.Close();
                                }
                            }
                        }
                    }
                    // Return because the load is done.
                    return true;
                        }
                        else
                        {
                            // Only VitalSim reads comments from ordinary lines.
                            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM)
                            {
                                string tmp = t;
                                string comm = null;


                                // Only the first 16 characters are upper-cased and trimmed for the
                                // test, which leaves room for "#", some spaces and "COMMENT:".
                                string origPrefix = tmp.Length > 16 ? tmp.Substring(0, 16).ToUpper().Trim() : tmp.ToUpper().Trim();
                                if (origPrefix.StartsWith("#") && origPrefix.Substring(1).Trim().StartsWith("COMMENT:"))
                                {
                                    // The text after the first colon is kept. For example, "#
                                    // Comment: Chest pain" gives "Chest pain\t".
                                    comm = tmp.Substring(tmp.IndexOf(':') + 1).Trim() + "\t";
                                }
                                // Each matching line replaces the previous comment, so the last
                                // one wins.
                                if (comm != null) Comment = comm;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception during loading ends here. The half-built diagram is discarded and
                // Frame_0 is reloaded so the editor stays usable.
                System.Console.WriteLine("Code loader error: " + ex);
                // Display error
                Params.log(System.DateTime.Now.ToString() +
                    " (ScenEdit.cs) CreateDiagramFromFile(): " + ex.ToString());
                DisplayStatus(Params.resTranslate("UnableLoadFileText"));
                sendTheBeep();

                deleteCurrentDiagram();
                loadFrame0();
                Unified.log(Unified.LogCategoryEnum.Fatal, ex.Message);
                return false;
            }

            // This is reached when the text ends without "#EndSavedDiagram": whatever was parsed
            // is kept, and the load counts as a success.
            setNindex();
            return true;
        }

        /// <summary>
        /// Reads lines up to "#EndCustomEvents". Each line's first character is dropped, and the
        /// rest is added to usedTextEvents when it is non-empty and not yet listed, so duplicates
        /// are skipped.
        /// </summary>
        private void loadCustomEvents( SupportClass.Tokenizer st )
        {
            while( st.HasMoreTokens() )
            {
                string token = st.NextToken();

                if( token.Equals( "#EndCustomEvents" ) )
                {
                    return;
                }

                if( ( !token.Substring( 1 ).Equals( string.Empty ) ) && ( !usedTextEvents.Contains( token.Substring( 1 ) ) ) )
                {
                    usedTextEvents.Add( token.Substring( 1 ) );
                }
            }
        }

        /// <summary>
        /// Stores the menu for later use by the editor.
        /// </summary>
        public void setManikinEventMenu(ManikinEventMenu menu)
        {
            manikinEventMenu = menu;
        }

        /// <summary>
        /// True only in SimMan mode when the loaded scenario's code-gen version string starts with
        /// "4". It changes how the comment is decoded and which manikins the export targets.
        /// </summary>
        public bool Was3GScenario
        {
            get
            {
               return (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMAN) &&
                    (getLoadedScenarioCodeGenVersionString().Substring(0, 1) == "4");
            }
        }
        /// <summary>
        /// Builds the unified scenario as a string. It also writes the patient and scenario-info
        /// XML files to the temp folder as side effects. It uses the state filled in by
        /// createDiagramFromFile and temporarily renames the panel's frames while it runs.
        /// </summary>
        public string CreateUnifiedFormatFromDiagram()
        {
            updateUserEvents();
            ExternalFileManager.get().updateFileLists();

            ScenarioFile scenarioFile = new ScenarioFile();
            // These values are fixed for every export. Strict legacy conversion is set only in
            // AutoConvert mode.
            scenarioFile.Version = 2;
            // Prep AutoConvert stuff asap - we need something, even if it is just the old scenario version as is.
            // We don't want it to trigger for now, even if we'd like to...
            if (AutoConvert) { scenarioFile.UsingStrictLegacyConversion = true; }
            scenarioFile.AutoAirwayHandling = true;
            scenarioFile.UseNewPulseLogic = true;

            scenarioFile.MonitorLayout = monitorLayoutDescription;


            // When a patient description was loaded, it is converted field by field. Otherwise,
            // with a known VitalSim mode, a minimal patient holding only the sex is written.
            if (patientDescStruct != null)
            {
                ScenarioPatient scenarioPatient = new ScenarioPatient();
                scenarioPatient.Name = patientDescStruct.name;
                if (!string.IsNullOrEmpty(patientDescStruct.age))
                {
                    // The age must be an integer string. A non-numeric value throws from
                    // Convert.ToInt32, and nothing in this method catches that.
                    scenarioPatient.Age = Convert.ToInt32(patientDescStruct.age);
                }
                // If several unit flags are set, months win, then weeks, days, hours and minutes.
                // With none set, the age unit keeps the ScenarioPatient default.
                if (patientDescStruct.ageInMonths)
                {
                    scenarioPatient.AgeUnit = AgeUnitEnum.Months;
                }
                else if (patientDescStruct.ageInWeeks)
                {
                    scenarioPatient.AgeUnit = AgeUnitEnum.Weeks;
                }
                else if (patientDescStruct.ageInDays)
                {
                    scenarioPatient.AgeUnit = AgeUnitEnum.Days;
                }
                else if (patientDescStruct.ageInHours)
                {
                    scenarioPatient.AgeUnit = AgeUnitEnum.Hours;
                }
                else if (patientDescStruct.ageInMinutes)
                {
                    scenarioPatient.AgeUnit = AgeUnitEnum.Minutes;
                }
                // safeToDouble signals an unreadable value with NaN, and then Weight is left
                // unset.
                double wtmp = Unified.safeToDouble(patientDescStruct.weight);
                if (!double.IsNaN(wtmp))
                {
                    scenarioPatient.Weight = wtmp;
                }
                if (patientDescStruct.weightInPounds)
                {
                    scenarioPatient.WeightUnit = WeightUnitEnum.Pounds;
                }
                else if (patientDescStruct.weightInGrams)
                {
                    // Grams become kilograms. For example, 3500 g is stored as 3.5 kg.
                    scenarioPatient.WeightUnit = WeightUnitEnum.Kilograms; // Conversion from grams to kilograms as we don't have the representation as grams
                    scenarioPatient.Weight /= 1000;
                }
                if (patientDescStruct.heightInInches)
                {
                    scenarioPatient.HeightUnit = HeightUnitEnum.Inches;
                }
                double htmp = Unified.safeToDouble(patientDescStruct.height);
                if (!double.IsNaN(htmp))
                {
                    scenarioPatient.Height = htmp;
                }
                scenarioPatient.Sex = patientDescStruct.isWoman ? SexEnum.Female : SexEnum.Male;
                scenarioPatient.PictureFile = patientDescStruct.imageName;
                // The learner brief joins the non-empty sections, each under a translated heading
                // and separated by a blank line. For example, with only background and patient
                // information set, it reads "Background:\n<text>\n\nPatient information:\n<text>".
                string s = null;
                string sep = "\n"; // looks better for learners and instructors
                if (!string.IsNullOrEmpty(patientDescStruct.background))
                {
                    s = Translator.gettextTranslate("Background:", false) + sep + patientDescStruct.background;
                }

                if (!string.IsNullOrEmpty(patientDescStruct.setting))
                {
                    if (!string.IsNullOrEmpty(s)) s += sep + sep;
                    s += Translator.gettextTranslate("Setting:", false) + sep + patientDescStruct.setting;
                }
                if (!string.IsNullOrEmpty(patientDescStruct.patientInformation))
                {
                    if (!string.IsNullOrEmpty(s)) s += sep + sep;
                    s += Translator.gettextTranslate("Patient information:", false) + sep + patientDescStruct.patientInformation;
                }
                if (!string.IsNullOrEmpty(s))
                {
                    scenarioPatient.LearnerBrief = Unified.getTranslatableString(s);
                }
                scenarioPatient.ShowAtStart = patientDescStruct.showAtStart;
                scenarioPatient.AvailableAtSimulation = patientDescStruct.availableDuringSimulation;

                // Overwrites the personalia file that createDiagramFromFile read, keeping the same
                // temp file name.
                scenarioPatient.ToXmlFile(Params.GetTempURL() + Params.loadedPatientDescrFile);
            }
            else if (Unified.vitalSimMode != Unified.VitalSimMode.UNKNOWN)
            {
                // Only the male, female and RASIM modes set a sex. Other modes leave it unset.
                ScenarioPatient scenarioPatient = new ScenarioPatient();
                switch (Unified.vitalSimMode)
                {
                    case Unified.VitalSimMode.MALE:
                        scenarioPatient.Sex = SexEnum.Male;
                        break;
                    case Unified.VitalSimMode.FEMALE: case Unified.VitalSimMode.RASIM:
                        scenarioPatient.Sex = SexEnum.Female;
                        break;
                }
                // Without a loaded file name, one is derived from the loaded temp number, or a
                // fresh temp number, plus the personalia file name. That name is stored in Params
                // so later loads and saves use it too.
                if(Params.loadedPatientDescrFile.Equals(""))
                {
                    if(Params.loadedTempNumber.Equals(""))
                    {
                        Params.loadedPatientDescrFile = Params.GetTempNumber() + "_" + Params.SCENARIO_PERSONALIA_FILE;
                    }
                    else
                    {
                        Params.loadedPatientDescrFile = Params.loadedTempNumber + "_" + Params.SCENARIO_PERSONALIA_FILE;
                    }
                }
                scenarioPatient.ToXmlFile(Path.Combine(Params.GetTempURL(), Params.loadedPatientDescrFile));
            }
            // Scenario info goes to its own XML file next to the scenario. It also feeds
            // TargetedManikin into the legacy-value setup in the frame loop below.
            ScenarioInfo scenarioInfo = new ScenarioInfo();
            Unified.addVersionInfo(scenarioInfo);
            scenarioInfo.ScenarioType = "SimulatorBasedTraining";
            scenarioInfo.DefaultLanguage = Unified.CurrentUICulture.ToString();
            scenarioInfo.SupportedDevices = new NameListType();
            scenarioInfo.SupportedDevices.NameCol.Add("PC");
            scenarioInfo.SupportedDevices.NameCol.Add("SimPad");
            // The 3G choice wins over everything else. After that comes a known VitalSim mode,
            // then the running mode. Unmatched cases leave TargetedManikin unset.
            if (Was3GScenario)
            {
                scenarioInfo.TargetedManikin = ManikinNameEnum.SM_3G.ManikinNameEnumToString();
                scenarioInfo.AllowedManikins = new NameListType();
                scenarioInfo.AllowedManikins.NameCol.Add(ManikinNameEnum.SM_NWB.ManikinNameEnumToString());
                scenarioInfo.AllowedManikins.NameCol.Add(ManikinNameEnum.SM_JR.ManikinNameEnumToString());
            }
            else
            {
                if (Unified.vitalSimMode != Unified.VitalSimMode.UNKNOWN) // VitalSim mode takes precedence over instance type (for demonstration/development)
                {
                    switch (Unified.vitalSimMode)
                    {
                        case Unified.VitalSimMode.SIMJUNIOR:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SIMJUNIOR_EHR.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.MALE:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_119_ALS.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.FEMALE:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_122_ALS.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.CHILD:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_121_ALS.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.INFANT:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_125_ALS.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.ALSSIM:
                        case Unified.VitalSimMode.SIMJUNIOR_ALSSIM:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_ALS_NEW.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.MCK_BASIC:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_MCK_BASIC.ManikinNameEnumToString();
                            break;
                        case Unified.VitalSimMode.RASIM:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.ZALREVEL_RASIM.ManikinNameEnumToString();
                            break;
                    }
                }
                else
                {
                    switch (RuntimeModeController.GetRunningMode())
                    {
                        case RuntimeModeController.RuntimeMode.SIMMAN:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_CLASSIC.ManikinNameEnumToString();
                            break;
                        case RuntimeModeController.RuntimeMode.SIMBABY:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_SB1.ManikinNameEnumToString();
                            break;
                        case RuntimeModeController.RuntimeMode.SIMNEWB:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_NEWB_SIM.ManikinNameEnumToString();
                            break;
                        case RuntimeModeController.RuntimeMode.ALS:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_ALS_NEW.ManikinNameEnumToString();
                            break;
                        case RuntimeModeController.RuntimeMode.SIMJUNIOR:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SIMJUNIOR_EHR.ManikinNameEnumToString();
                            break;
                        case RuntimeModeController.RuntimeMode.SIMMOM:
                            scenarioInfo.TargetedManikin = ManikinNameEnum.SM_MOM.ManikinNameEnumToString();
                            break;
                        default:
                            // Forget the targeted manikin
                            break;
                    }
                }

            }
            // This reverses the tab encoding applied when the comment was loaded.
            if (scenarioComment != null)
            {
                scenarioInfo.ShortDescription = Unified.getTranslatableString(scenarioComment.Replace("\t", "\r\n"));
            }
            scenarioInfo.HasPatientDescription = patientDescStruct != null;
            // The path gets a fresh temp number and is stored globally in Unified, so other code
            // can locate the info file just written.
            Unified.SCENARIO_INFO_FILE_PATH = Params.GetTempURL() + Params.GetTempNumber() + "_" + Unified.SCENARIO_INFO_FILE;
            var ctx = new XmlSerializationContext() { NoOptionalAttributeDefaultOutput = false, WriteTypeAttribute = false };

            scenarioInfo.ToXmlFile(Unified.SCENARIO_INFO_FILE_PATH, ctx: ctx);

            // Every frame goes into this single event view. Storage id 1 is marked as the start
            // element, and the pruning step below never removes it.
            EventViewType eventView = new EventViewType();
            eventView.DisplayName = Unified.getTranslatableString(Params.resTranslate("Phase 1"));
            eventView.Frames = new ExecutionElementsType();
            scenarioFile.StartExecutionElementStorageId = 1;
            scenarioFile.EventViews = new EventViewsType();
            scenarioFile.EventViews.EventViewCol.Add(eventView);

            // native2numericExecIDs maps each frame's nativeID to its numeric execution id. The
            // canvas mapping and the set of referenced frames are filled by each frame's
            // ToUnifiedFormat call.
            Dictionary<string, uint> native2numericExecIDs = new Dictionary<string, uint>();
            Dictionary<int, MyCanvas> nonUniqueCanvasStorageIDToCanvasMapping = new Dictionary<int, MyCanvas>();
            // Just checking the big picture here, identifying frames that have no reachable successors. 
            HashSet<uint> nsmFramesReferedFromOthers = new HashSet<uint>();

            // The frame count is taken once and is also passed to createAutomaticResponsesFrame at
            // the end.
            int n = panel2.Controls.Count;
            int[] frameArray = new int[n];
            int fr = 0;


            BaseFrameIconComponent fic = null;

            // Menus are registered before frames are converted, because frame conversion refers to
            // the event ids created here.
            Unified.ProgressUpdate("Converting menus", 1);

            //itterate all actions, now done before converting frames because of IDs
            if (Params.newUserConvention)
            {
                // For each common action, the category comes first from the ABC category, then the
                // 1-2-3 category, then the user category.
                foreach (ActionStruct s in CommonActionsHandler.get().CommonActionsList)
                {
                    string actionCategory;
                    {
                        if (!string.IsNullOrEmpty(s.abcCategory)) { actionCategory = s.abcCategory; }
                        else if (!string.IsNullOrEmpty(s.one23Category)) { actionCategory = s.one23Category; }
                        else actionCategory = s.userCategory;
                    }
                    //ignore special snowflake actions, these are utility functions only
                    if (string.IsNullOrEmpty(s.route))
                    {
                        // Actions without a route become custom events, while routed ones become
                        // drug events.
                        string tag;
                        {
                            const string CUSTOM_ACTION = "/CustomAction";
                            // A trailing "/CustomAction" is removed. For example,
                            // "Pain/CustomAction" becomes "Pain".
                            if (s.tag.EndsWith(CUSTOM_ACTION)) { tag = s.tag.Substring(0, s.tag.Length - CUSTOM_ACTION.Length); }
                            else tag = s.tag;
                        }
                        if (tag != string.Empty)
                        {
                            // The tag is mapped to an event id. If Unified does not treat it as a
                            // special case, it is added as a converted event when ConvertEvent
                            // accepts it, or under a custom id derived from the tag otherwise.
                            string str = Unified.getEventIdFromTag(tag, false);
                            if (!Unified.HandleExceptionEvents(str, tag, actionCategory))
                            {
                                if (Unified.ConvertEvent(str))
                                {
                                    Unified.AddCustomEvent(str, tag, actionCategory, true, false);
                                }
                                else
                                {
                                    Unified.AddCustomEvent(Unified.getCustomEventId(tag), null, actionCategory, false, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        Unified.AddDrugEvent(s.tag, actionCategory, s.route);
                    }
                }
            }
            else if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM)
            {
                // VitalSim exports the custom event names collected by loadCustomEvents under one
                // "Custom Events" category.
                foreach (string s in usedTextEvents)
                {
                    Unified.AddClassicEvent(s, "Custom Events");
                }
            }
            else
            {
                // In the classic layout every relevant ABC, miscellaneous and medication item is
                // registered.
                ABCActionEvent abcActionEvent = new ABCActionEvent();
                abcActionEvent.AddAllRelevantItems();
                MiscActionEvent miscActionEvent = new MiscActionEvent();
                miscActionEvent.AddAllRelevantItems();
                MedicationEvent medicationEvent = new MedicationEvent();
                medicationEvent.AddAllRelevantItems();
            }

            //Special actions are remapped temporarily, to not clash with common ones.
            System.Collections.Specialized.StringDictionary FrameRemappings = new System.Collections.Specialized.StringDictionary();

                // FrameRemappings maps each temporary internal name to the frame's original
                // nativeID so the names can be restored after conversion. StringDictionary keys
                // are case-insensitive.
                Unified.ProgressUpdate("Converting frames", 1);

            //itterate first to register all names with respective storageID
            for (int i = 0; i < n; ++i)
            {
                // Collects every frame number so the frames can be visited in sorted order.
                fic = (BaseFrameIconComponent)panel2.Controls[i];
                fr = fic.getFrameNumber();
                frameArray[i] = fr;
            }

            //sorting
            sortTheArray(frameArray);
            // Numeric IDs follow the frame numbers (Frame_0 is 0, the start element), whatever the
            // order of the controls. A duplicate nativeID makes Dictionary.Add throw.
            foreach (BaseFrameIconComponent f in panel2.Controls)
                native2numericExecIDs.Add(f.nativeID, (uint)Array.IndexOf(frameArray, f.getFrameNumber()));

            // Only the first frame that converts successfully gets the initial legacy values. If
            // that frame throws, the flag stays set and the next frame gets them.
            bool firstFrameForHandlerConversion = true;

            //itterate and sort out from panel2 one by one
            for (int i = 0; i < n; ++i)
            {
                //itterate in frame order
                for (int j = 0; j < n; ++j)
                {

                    // Finds the control whose frame number matches position i. The id map above
                    // was built before these -1 marks are written, so its IndexOf lookups still
                    // saw the real numbers.
                    fic = (BaseFrameIconComponent)panel2.Controls[j]; 
                    fr = fic.getFrameNumber();
                    if (fr == frameArray[i])
                    {
                        frameArray[i] = -1;
                        break;
                    }
                } 

                // The frame at sorted position i gets the internal name plus i, with the original
                // name kept in FrameRemappings. Duplicate internal names would make
                // StringDictionary.Add throw.
                string internalName = Params.resNoTranslate("INTERNALNAME_FRAME") + i;
                FrameRemappings.Add(internalName, fic.nativeID);
                fic.nativeID = internalName;

                setNindex();

                //unused "nsm" label detection
                try
                {
                    // Converts the frame with the id maps and records frames that other frames
                    // reference. Those references decide the pruning below.
                    var toUnifiedResult = fic.ToUnifiedFormat(native2numericExecIDs, nonUniqueCanvasStorageIDToCanvasMapping, nsmFramesReferedFromOthers);
                    if (AutoConvert & firstFrameForHandlerConversion)
                    {
                        firstFrameForHandlerConversion = false;
                        InitialLegacyValuesManager.AddToFrame(scenarioInfo.TargetedManikin, toUnifiedResult);
                    }

                    // A frame whose conversion throws is only logged and left out, so the export
                    // goes on without it.
                    eventView.Frames.ExecutionElementCol.Add(toUnifiedResult);
                }
                catch (Exception e)
                {
                    Unified.log(Unified.LogCategoryEnum.Misc, e.Message);
                }
            }

            // A frame is dropped when it is not the start element, no other frame references it,
            // and it has no entry responses or all of its response lists are null. Such a frame
            // can neither be reached nor do anything.
            List<ExecutionElementType> callHelperElementsToRemove = new List<ExecutionElementType>();
            // Remove unreferenced frames that have no entry responses
            foreach (ExecutionElementType f in eventView.Frames.ExecutionElementCol)
            {
                if (f.StorageId != 1 && !nsmFramesReferedFromOthers.Contains(f.StorageId))
                {
                    if (f.EntryResponse == null || f.EntryResponse.Responses == null)
                    {
                        callHelperElementsToRemove.Add(f);
                    }
                    else
                    {
                        Zalrevel.ScenarioFileLib.ResponsesType responses = f.EntryResponse.Responses;
                        if (responses.CommentResponses == null && responses.HandlerResponse == null &&
                            responses.TimerVariableResponses == null && responses.UserDefinedVariableResponses == null &&
                            responses.MediaResponses == null && responses.SingleValueResponses == null &&
                            responses.TrendResponse == null && responses.VocalSoundResponses == null)
                        {
                            callHelperElementsToRemove.Add(f);
                        }
                    }
                }
            }
            // Removal runs as a second pass so the collection is not changed while it is being
            // enumerated.
            foreach (ExecutionElementType f in callHelperElementsToRemove)
            {
                eventView.Frames.ExecutionElementCol.Remove(f);
            }
            // Every frame's original nativeID is restored, so the diagram looks unchanged after
            // export.
            foreach (BaseFrameIconComponent f in panel2.Controls)
            {
                f.nativeID = FrameRemappings[f.nativeID];
            }


            // Retro-fill some updated stuff into scenario file
            Unified.storeLocationInfo(scenarioFile);
            // These fill-in steps run after pruning, so they only see the frames that were kept.
            Unified.createAutomaticResponsesFrame(eventView, (uint)n);
            Unified.fillRelevantViewItems(eventView);
            Unified.fillUserDefinedVariables(scenarioFile);

            return Unified.toString(scenarioFile);
        }

        /// <summary>
        /// Serializes the diagram in the legacy text format that createDiagramFromFile parses:
        /// frames in frame-number order, then connections, each group between its markers, ending
        /// with "#EndSavedDiagram".
        /// </summary>
        public string createStringFromDiagram()
        {
            updateUserEvents();
            ExternalFileManager.get().updateFileLists();
            string returnString = "#BeginSavedDiagram\n";
            returnString += "#FrameIconComponents\n";
            int n = panel2.Controls.Count;
            int[] frameArray = new int[n];
            int fr = 0;

            BaseFrameIconComponent fic = null;

            ///<remarks>
            /// Backup and manually remap the frame names to allow unfettered storage-code/id -> "frame" (control) look ups
            ///</remarks>
            System.Collections.Specialized.StringDictionary toRestoreFrameNames = new System.Collections.Specialized.StringDictionary();
            // As in the unified export, frames are visited in sorted frame-number order and each
            // one is renamed to the internal name plus its index while it is written.
            for (int i = 0; i < n; ++i)
            {
                fic = (BaseFrameIconComponent)panel2.Controls[i];
                fr = fic.getFrameNumber();
                frameArray[i] = fr;
            }

            sortTheArray(frameArray);
            for (int i = 0; i < n; ++i)
            {
                for (int j = 0; j < n; ++j)
                {
                    fic = (BaseFrameIconComponent)panel2.Controls[j];
                    fr = fic.getFrameNumber();
                    if (fr == frameArray[i])
                    {
                        frameArray[i] = -1;
                        break;
                    }
                }

                string internalName = Params.resNoTranslate("INTERNALNAME_FRAME") + i;
                toRestoreFrameNames.Add(internalName, fic.nativeID);
                fic.nativeID = internalName;

                setNindex();

                // Each frame writes its own lines, which the frame constructor reads back through
                // the shared tokenizer when loading.
                returnString += fic.ToString();
            }
            returnString += "#EndFrameIconComponents\n";
            returnString += "#Connections\n";

            n = theConnections.Count;

            // Connections are written while the temporary frame names are still in place.
            foreach (Connection c in theConnections)
            {
                returnString += c.ToString();
            }
            returnString += "#EndConnections\n";
            returnString += "#EndSavedDiagram\n";

            // The original names are restored last, so the returned text and the live diagram end
            // up with different frame names.
            foreach (BaseFrameIconComponent f in panel2.Controls)
            {
                f.nativeID = toRestoreFrameNames[f.nativeID];
            }

            return returnString;
        }
        #endregion public methods


        #region code loading and related methods

        /// <summary>
        /// Loads the frame icon components from the string.
        /// </summary>
        /// <param name="st">ST.</param>
        private void loadFrameIconComponents(SupportClass.Tokenizer st)
        {
            // Each line up to "#EndFrameIconComponents" starts one frame. The frame can read
            // further lines from the same tokenizer before control comes back here.
            while (st.HasMoreTokens())
            {
                String temp = st.NextToken();

                if (temp.Equals("#EndFrameIconComponents"))
                {
                    return;
                }

                loadFrameIconComponent(temp, st);
            }
        }

        /// <summary>
        /// Loads the frame icon component.
        /// </summary>
        /// <param name="t">T.</param>
        /// <param name="st">ST.</param>
        /// <returns></returns>
        private FrameIconComponent loadFrameIconComponent(string t, SupportClass.Tokenizer st)
        {
            //Tokenizes the t string.
            SupportClass.Tokenizer q = new SupportClass.Tokenizer(t, "\t\n\r");
            // Frame lines are tab-separated, and the first field is skipped. For example,
            // "<tag>\tFrame_3\t120\t80" makes a frame named Frame_3 at (120, 80). A non-numeric
            // coordinate throws from Int32.Parse and aborts the whole load.
            q.NextToken();

            string name = q.NextToken();
            int _x = Int32.Parse(q.NextToken());
            int _y = Int32.Parse(q.NextToken());
            

            // The frame reads the rest of its data from st itself. Saved coordinates go through
            // getRelPosition, unlike createFrame, which uses the coordinates exactly as given.
            FrameIconComponent temp = new FrameIconComponent(name, this, panel2, st);
            panel2.Controls.Add(temp);
            temp.Location = getRelPosition(new Point(_x, _y));
            temp.EventsClicked += new EventsClickedHandler(OnEventsClicked);
            temp.ActionsClicked += new ActionsClickedHandler(OnActionsClicked);
            temp.MouseEnter += new EventHandler(this.setFocusHandler);

            return temp;
        }

        /// <summary>
        /// Creates a new frame and returns the reference.
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        /// <returns>FrameIconComponent</returns>
        public FrameIconComponent createFrame(string _name, int _x, int _y)
        {
            // A new frame gets no tokenizer, so it starts empty. BringToFront keeps it above
            // existing frames.
            FrameIconComponent temp = new FrameIconComponent(_name, this, panel2);
            temp.Location = new Point(_x, _y);
            Params.dbPriOut("New frame added. Location: (" + _x + " ," + _y + ").", 3);
            panel2.Controls.Add(temp);
            temp.EventsClicked += new EventsClickedHandler(OnEventsClicked);
            temp.ActionsClicked += new ActionsClickedHandler(OnActionsClicked);
            temp.MouseEnter += new EventHandler(this.setFocusHandler);
            temp.BringToFront();
            return temp;
        }



        #endregion code loading and related methods


        #region conversion of the scenario elements methods

        private string createStringFromConnections()
        {
            // Concatenates each connection's text in list order, in the same form
            // createStringFromDiagram writes between the connection markers.
            int nr = theConnections.Count;
            string ret_str = "";
            for (int i = 0; i < nr; ++i)
            {
                Connection con = (Connection)theConnections[i];
                ret_str += con.ToString();
            }
            return ret_str;
        }

        /// <summary>
        /// Returns the frame's own serialized text.
        /// </summary>
        private string createStringFromFrameIconComponent(FrameIconComponent frameComponent)
        {
            return frameComponent.ToString();
        }

        /// <summary>
        /// Convert parameter to Frame
        /// </summary>
        /// <param name="name">The string to convert</param>
        /// <returns>The converted frame</returns>
        public FrameIconComponent stringToFrameIconComponent(string name)
        {
            // Returns the first frame whose nativeID equals name, or null when none does. The cast
            // assumes every control in panel2 is a FrameIconComponent.
            int frameComponents = panel2.Controls.Count;
            for (int i = 0; i < frameComponents; ++i)
            {
                FrameIconComponent temp = (FrameIconComponent)panel2.Controls[i];
                if (temp.nativeID.Equals(name))
                {
                    return temp;
                }
            }
            return null;
        }
        #endregion

    }
}
