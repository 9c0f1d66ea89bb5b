/*
 * Acts as the instructor window's central view model: the constructor subscribes to Messenger
 * events and registers parameter initialisers, and SetupParameters mirrors many server parameters
 * whose change listeners drive panes, title, dialogs and user settings. Startup runs the session
 * sequence (firewall, license, connection, configuration), and AfterStartup then initialises
 * panes, invokes the registered initialisers and starts parameter updates and connection checks.
 * UpdateExecutionMode is the common path for pause, start, descriptor, reconnect and session-ready
 * changes. CollectSessionFiles triggers a debrief with upload disabled and waits for
 * OnDebriefFilesReady to zip the downloaded files before running its callback; the new-session,
 * restart and close paths call it. Create stores the one instance in a static field for the static
 * alert helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Forms;
using InstructorApplication.Dialogs;
using Zalrevel.ManikinCapabilitiesHelper;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using static Zalrevel.ScenarioFileLib.Enumerations;
using Zalrevel.Startup;
using ElteNoPublic.Wizard;
using Microsoft.Win32;
using NetCommonLib.ExceptionData;
using NetDataLib;
using NetParamLibCS;
using ZalrevelUtil;
using ElteNoWPF.EventViews;
using NetRpcLib.Wcf;
using SapsCommonResources;
using Zalrevel.UnifiedLogLib;
using System.Windows.Media;
using LiquidTechnologies.Runtime;
using NetCommonLib;
using Simbox;

namespace InstructorApplication
{
    using Event = InstructorApplication.EventEnum;
    using Translator = SapsCommonResources.Translator;
    using Util = ZalrevelUtil.Util;

    /// <summary>
    /// Instances come only from Create, since the constructor is private; Create stores the result
    /// in the static instance field that ShowTechnicalAlertsHistory and AddTechnicalAlertDirect
    /// check before use.
    /// </summary>
    internal class MainViewModel : ElteNoPublic.Tools.PropertyChangedBase, ILayoutManagerParent
    {
        #region Properties

        /// <summary>
        /// Set while the auscultation question box is open, so a second request arriving on another
        /// thread returns at once instead of opening another dialog.
        /// </summary>
        private bool auscultationFocusRequestOpen;
        /// <summary>
        /// Set when the compressor must be toggled again after the next start; StartOrResume
        /// consumes it by writing false and then true to internalCompressorEnabled.
        /// </summary>
        private bool CompressorChangeRequestPending;
        /// <summary>
        /// Overwritten in the constructor with the localAddress app setting, which is null when
        /// that key is absent.
        /// </summary>
        private String mLocalAddress = "";
        private PaneManager paneManager;
        /// <summary>
        /// Last instance built by Create; null until then, which the static helpers check.
        /// </summary>
        private static MainViewModel instance;
        /// <summary>
        /// Progress window created by ShowLoading(true) and closed by ShowLoading(false).
        /// </summary>
        private ElteNo.IProgressMessage loadingDialog;
        /// <summary>
        /// Name of the server parameter list that SetupParameters mirrors nearly every parameter
        /// from; restoredManikinStatus is the one taken from a different list.
        /// </summary>
        private const string ParameterListName = "CL";
        private LayoutManager layoutManager;
        /// <summary>
        /// Snapshot of layoutManager.ListUserLayouts refreshed by UpdateUserLayouts; null before
        /// the first refresh, which HasLayouts treats as no layouts.
        /// </summary>
        private List<LayoutItem> layouts;
        private bool isDynamicEventView;

        /// <summary>
        /// Reads and writes the mirrored server parameter directly, so it can only be used after
        /// SetupParameters has created manikinHardwareActiveInPause.
        /// </summary>
        public bool IsManikinActiveInPause
        {
            get { return this.manikinHardwareActiveInPause.paramValue; }
            set
            {
                this.manikinHardwareActiveInPause.paramValue = value;
                this.NotifyPropertyChanged("IsManikinActiveInPause");
            }
        }

        /// <summary>
        /// Any construction failure is reported, with its inner exception as a second report when
        /// there is one, and the process exits with code 1, so callers never receive a half-built
        /// object.
        /// </summary>
        public static MainViewModel Create(string[] args)
        {

            try
            {
                return instance = new MainViewModel();
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e);
                if (e.InnerException != null)
                {
                    ClientWarningManager.get().reportException(e.InnerException);
                }
                Environment.Exit(1);
            }
            return null;
        }

        /// <summary>
        /// Resets the saved window placement to Left 300, Top 150, 1200 by 900 when any stored
        /// value falls outside the virtual screen or either size is under 300 pixels. Example: on a
        /// virtual screen 1920 wide, a stored Left of 2500 fails its check and all four values are
        /// replaced, not only Left. This method only assigns the settings and does not call Save.
        /// </summary>
        private static void EnsureVisibleWindow()
        {
            var virtualScreenLeft = (int) System.Windows.SystemParameters.VirtualScreenLeft;
            var virtualScreenTop = (int) System.Windows.SystemParameters.VirtualScreenTop;
            var virtualScreenWidth = (int) System.Windows.SystemParameters.VirtualScreenWidth;
            var virtualScreenHeight = (int) System.Windows.SystemParameters.VirtualScreenHeight;
            var ia = Properties.Settings.Default;
            if (ia.Top < virtualScreenTop
                || ia.Top > virtualScreenHeight
                || ia.Left < virtualScreenLeft
                || ia.Left > virtualScreenWidth
                || ia.Width < 300 || ia.Width > virtualScreenWidth
                || ia.Height < 300 || ia.Height > virtualScreenHeight)
            {
                ia.Top = 150;
                ia.Left = 300;
                ia.Width = 1200;
                ia.Height = 900;
            }
        }

        /// <summary>
        /// Order matters: the Messenger subscriptions are made first so events published during the
        /// rest of construction already reach HandleEvent, and parentForm is usable here because
        /// field initialisers run before the constructor body.
        /// </summary>
        private MainViewModel()
        {
            // Setup action observers (do this first=)
            Messenger.Subscribe<EventEnum>(HandleEvent);
            Messenger.Subscribe<AddCommentMessage>(AddCommentWithPresetMessage);

            // Application title
            applicationTitle = AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.ProductNameAndVersion);

            // initialize folder system
            FolderManager.Init("Client_IA");

            // Initialize the Translator
            Translator.QueryAboutChangingSystemLocale(Translator.SpecificLocale, parentForm);

            // Initialize ensure visible window
            EnsureVisibleWindow();
            // Registers this assembly's translation resources with a translator and makes it the
            // one CultureConverter uses, so later CultureConverter.translate calls, such as the
            // auscultation prompt, can find these strings.
            var translator = new ZalrevelUtil.ZalrevelTranslator();
            translator.addResourceManager(new ResourceManager("InstructorApplication.Resources.Translations.StringTranslations",
                Assembly.GetExecutingAssembly()));
            NetParamLibCS.CultureConverter.ActiveTranslator = translator;

            // Hands the same parentForm to Util so its dialogs share this owner window.
            Util.MainForm = parentForm;

            // Create error message lists 
            clientWarningList = new ElteNo.ClientWarningListForm(parentForm);
            // Both warning windows get Init right after creation; OnShowMessageDialog repeats the
            // same pairing when it has to rebuild clientWarningDlg.
            clientWarningList.Init();
            clientWarningDlg = new ElteNo.DisplayClientWarning(parentForm);
            clientWarningDlg.Init();

            // Initialize ElteNo
            try
            {
                // Reading any setting loads the user configuration; a corrupt configuration file
                // surfaces here as ConfigurationErrorsException and goes to the startup library's
                // handler before other settings are read.
                Properties.Settings.Default.RFIDEnabled.ToString();
            }
            catch (ConfigurationErrorsException err)
            {
                StartupLib.HandleConfigurationErrorsException(err);
            }

            // AppSettings is read-only at runtime; the write throws and is ignored.
            if (ConfigurationManager.AppSettings["enableInstructorMonitor"] != "true")
            {
                try
                {
                    ConfigurationManager.AppSettings["enableInstructorMonitor"] = "true";
                }
                catch (Exception)
                {
                }
            }

            // Local address
            mLocalAddress = ConfigurationManager.AppSettings["localAddress"];

            // Giving parentForm to these managers makes their dialogs share the same owner window.
            ElteNo.MediaTransferManager.get().setOwner(parentForm);
            ElteNo.ReportManager.get().setOwner(parentForm);
            // Existing reconnect delegates are cleared before the new callbacks are registered;
            // AfterStartup installs ConnectionLost and ConnectionRestored later.
            StartupLib.ClearReconnect();
            StartupLib.AddConnectionEstablished(Util.get().ConnectionObtained);
            // Registered initialisers are not run here; AfterStartup calls
            // ParameterInitialiseInvoke after ConnectionEstablishedInvoke, so each manager creates
            // its mirrors once the connection callbacks have run.
            StartupLib.AddParameterInitialiser(SetupParameters);
            StartupLib.AddParameterInitialiser(IntubationManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(VentilationAndOxygenTherapyManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(DrugManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(ElteNo.ReportManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(ElteNo.MediaTransferManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(ElteNo.PlaybackManikinHardwareStatus.sGet().SetupParameters);
            StartupLib.AddParameterInitialiser(ElteNo.TrendHandlerControllerGUI.get().SetupParameters);
            StartupLib.AddParameterInitialiser(ElteNo.CommonActionsManager.get().SetupParameters);
            StartupLib.AddParameterInitialiser(ZalrevelUtil.SimStoreManager.Instance.SetupParameters);
            WLan.configureWLAN();

            // Initialize XRay interface
            ElteNo.XRayManager.get().initXML();

            // Both view models must exist before SetupParameters and WindowLoaded, which call into
            // them.
            instructorInfo = new ElteNoWPF.InstructorInfo.InstructorInfo_VM();
            rfidVM = new ElteNoWPF.EventViews.RFID_VM();

            // The handler is attached before Setup so a visibility change raised during setup is
            // already forwarded as IsEventViewVisible.
            paneManager = new PaneManager();
            paneManager.PropertyChanged += paneManager_PropertyChanged;
            paneManager.Setup(parentForm);

            // LayoutManager receives this view model as its ILayoutManagerParent; SetupParameters
            // later routes server window callbacks into it.
            layoutManager = new LayoutManager(this);
            ElteNo.PlaybackManikinHardwareStatus.sGet().Owner = parentForm;
            // CleanupOnKill is handed to the startup library as its kill-time cleanup, the same
            // routine PerformClose runs.
            Zalrevel.Startup.StartupLib.SetCleanupOnKillCallback(CleanupOnKill);
        }

        /// <summary>
        /// Relays only the IsEventViewVisible change so bindings on this view model refresh; other
        /// pane manager properties are not forwarded.
        /// </summary>
        void paneManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEventViewVisible")
            {
                NotifyPropertyChanged((Expression<Func<bool>>)(() => IsEventViewVisible));
            }
        }

        /// <summary>
        /// Pass-through to the pane manager; change notification comes from
        /// paneManager_PropertyChanged.
        /// </summary>
        public bool IsEventViewVisible
        {
            get
            {
                return paneManager.IsEventViewVisible;
            }
        }

        // Static method to be called from MainWindow to show the technical alerts
        public static void ShowTechnicalAlertsHistory()
        {
            // Does nothing before Create has succeeded.
            if (instance != null)
            {
                instance.clientWarningList.Show();
                instance.clientWarningList.BringToFront();
            }
        }


        /// <summary>
        /// Static method to tunnel a technical message into the MainViewModel class.
        /// Note that the local ClientWarningManager still must be called for local logging
        /// </summary>
        /// <param name="obj"></param>
        public static void AddTechnicalAlertDirect(ClientWarningManager.WarningEventArgs obj)
        {
            // Calls made before Create has succeeded are dropped.
            if (instance != null)
            {
                instance.clientWarningList.AddItemDirect(obj);
            }
        }

        /// <summary>
        /// Each true call creates a new progress window and overwrites loadingDialog, so a false
        /// call closes only the most recent one; a false call with no window does nothing.
        /// </summary>
        private void ShowLoading(bool show)
        {
            if (show)
            {
                loadingDialog = ElteNo.ProgressMessage.Create();
                loadingDialog.Message = Properties.Resources.MessageBoxLib_Loading;
                loadingDialog.Show();
            }
            else if (loadingDialog != null)
            {
                loadingDialog.Close();
            }
        }

        #endregion Properties

        /// <summary>
        /// To be called when the main window is shown
        /// </summary>
        public void WindowLoaded()
        {
            // Start up RFID reader
            rfidVM.AckNack.AfterMainWindowShowInitialization();

            // Warnings are configured first, then OnSessionReady runs with default arguments to
            // set up session-dependent UI, scenario resources load, and LanguageUpdated refreshes
            // the panes; the instructor info check runs last.
            ElteNo.ConfigureClientWarning.InitializeClientWarningManager();

            OnSessionReady(); // initialize events etc
            SessionManager.get().loadScenarioResources();
            LanguageUpdated();

            instructorInfo.CheckForDisplayAtStart();
        }

        /// <summary>
        /// Runs the startup sequence for a session: firewall, license, connection and configuration
        /// </summary>
        public bool Startup(bool isAfterDebriefing = false, bool ignoredDebrief = false)
        {
            // The after-startup delegate is installed before StartupLib.Startup runs so
            // AfterStartup is in place for that sequence.
            StartupLib.SetAfterStartupDelegate(AfterStartup);
            paneManager.SessionStarting();
            Global.StatusLib.ResetWarnings();

            // A failed firewall check triggers a repair, and startup continues whatever the
            // repair's outcome.
            if (!FirewallManager.CheckFirewall())
            {
                FirewallManager.RepairFirewall();
            }

            // Each step runs only if the one before succeeded; any false return leaves at once
            // without reaching ClearOngoing and InitializeWarningManager.
            if (!LicenseLib.CheckAndSetSessionLicense())
            {
                return false;
            }

            if (!StartupLib.Startup(isAfterDebriefing, ignoredDebrief))
            {
                return false;
            }

            if (!StartupLib.SelectConfiguration())
            {
                return false;
            }

            StartupLib.ClearOngoing();
            paneManager.InitializeWarningManager();
            return true;
        }

        /// <summary>
        /// Handles which parameters should be setup to be locally mirrored
        /// </summary>
        private void SetupParameters()
        {
            // Routes server-side window property and layout requests into the layout manager.
            NetClientLib.NetClientManager.sGet().SetModifyWindowPropertiesCallback(layoutManager.SetPaneProperties);
            NetClientLib.NetClientManager.sGet().SetModifyWindowLayoutCallback(layoutManager.SetPanesLayout);

            // Each createServerMirrorParameter call returns a local mirror of a named server
            // parameter, cast to the type this class reads; the listeners attached below are how
            // server changes reach this class's handlers.
            var parameterMaker = NetClientLib.ParameterMaker.sGet();
            pauseEvent = parameterMaker.createServerMirrorParameter(ParameterListName, "Pause Simulation", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            // Pause changes reach SetPaused through PauseSimulationChanged and
            // UpdateExecutionMode.
            pauseEvent.AddValueListener(PauseSimulationChanged);
            executerRunningMode = parameterMaker.createServerMirrorParameter(ParameterListName, "executerRunningMode", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            executerRunningMode.AddValueListener(ExecuterRunningModeChanged);

            // A true value means the session has gone to debriefing; DebriefStatusChanged then
            // hides the main window.
            debriefEvent = parameterMaker.createServerMirrorParameter(ParameterListName, "Go to Debriefing", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            debriefEvent.AddValueListener(DebriefStatusChanged);

            // When true, OnDebriefFilesReady collects files but does not launch the debrief
            // viewer; CollectSessionFiles sets it true and OnGoToDebriefViewer sets it back to
            // false.
            disableDebriefUpload =
                parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_DisableDebriefUpload", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;

            // Holds the '|'-separated file list that OnDebriefFilesReady downloads.
            collectedDebriefFiles =
                parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_CollectedDebriefFiles", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;

            // Any value other than -1 is treated as a request to end the session; see
            // OnWantToStopChanged.
            wantToStopEvent = parameterMaker.createServerMirrorParameter(ParameterListName, "IdOfScenarioWantingToStop", ParameterType.SIMULATION,
                                                                         SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            wantToStopEvent.AddValueListener(OnWantToStopChanged);

            // The start parameter is listened to through its event interface rather than as a
            // value, so StartSimulationChanged runs on each trigger.
            startEvent = parameterMaker.createServerMirrorParameter(ParameterListName, "Start Simulation", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            ((ParameterDocEvent)startEvent).AddEventListener(StartSimulationChanged);

            // Set to true by StartOrResume to mark starts issued from this application.
            startedByIADoc = parameterMaker.createServerMirrorParameter(ParameterListName, "Started By IA", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;

            // Split on '-' by UpdateApplicationTitle; each change rebuilds the title through
            // UpdateExecutionMode.
            currentSessionDescriptor = parameterMaker.createServerMirrorParameter(ParameterListName, "CurrentSessionDescriptor", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;
            currentSessionDescriptor.AddValueListener(CurrentSessionDescriptorChanged);

            // Signals that the server has gathered debrief files; OnDebriefFilesReady does the
            // download, archive and viewer launch.
            debriefFilesReady = parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_debriefFilesReady", ParameterType.SIMULATION,
                                                                           SendBehavior.SEND_AS_IS) as ParameterDocEvent;
            debriefFilesReady.AddEventListener(OnDebriefFilesReady);

            // A value of 1 means the upload failed; the handler publishes DebriefingFailed and
            // writes 0 back so the next failure is again a change.
            debriefFilesUploadFailed =
                parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_debriefFilesUploadFailed", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            debriefFilesUploadFailed.AddValueListener(OnDebriefFilesUploadFailed);

            // Server request for auscultation mute; only the master client asks the user, and a
            // Yes answer triggers docEventInitiateAuscultationMute.
            requestAuscultationMute =
                parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_RequestAuscultationMute", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocEvent;
            requestAuscultationMute.AddEventListener(onAuscultationMuteRequested);

            docEventInitiateAuscultationMute =
                parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_InitiateAuscultationMute", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocEvent;

            // Compressor state codes handled by CompressorStateChanged: 0 on, 1 off, 2
            // unavailable.
            compressorState =
                parameterMaker.createServerMirrorParameter(ParameterListName, "compressorState", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            compressorState.AddValueListener(CompressorStateChanged);
            internalCompressorEnabled =
                parameterMaker.createServerMirrorParameter(ParameterListName, "internalCompressorEnabled", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            internalCompressorEnabled.AddValueListener(InternalCompressorEnabledChanged);

            // Mirrors the server value; RFIDEnabledChanged copies each change into the user
            // settings.
            RFIDEnabled =
                parameterMaker.createServerMirrorParameter(ParameterListName, "RFIDEnabled", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            RFIDEnabled.AddValueListener(RFIDEnabledChanged);

            // overridePowerSaveMode is written just before pause and start triggers: true in
            // OnResetBloodCounter, false in StartOrResume.
            powerSaveMode =
                parameterMaker.createServerMirrorParameter(ParameterListName, "powerSaveMode", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocEventBool;
            powerSaveMode.AddValueListener(PowerSaveModeChanged);
            overridePowerSaveMode = parameterMaker.createServerMirrorParameter(ParameterListName, "overridePowerSaveMode", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;

            // Scenario name used in the auto-saved archive file name and, for on-the-fly sessions,
            // to tell healthy-patient sessions apart in GetSessionModeName.
            SAPS_ScenarioName = parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_ScenarioName", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;

            // Its string value NO, MAYBE or anything else decides the GUI lock in OnSessionReady.
            SAPS_ManualParameterSettingAllowed = parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_ManualParameterSettingAllowed", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;

            // Each session-ready trigger reruns OnSessionReady, the same routine WindowLoaded
            // calls once directly.
            sessionReadyForStart = NetClientLib.ParameterMaker.sGet().createServerMirrorParameter(ParameterListName, "Session Ready For Start", ParameterType.SIMULATION,
                                                               SendBehavior.SEND_AS_IS) as ParameterDocEvent;
            sessionReadyForStart.AddEventListener(OnSessionReady);

            // Blood loss counter, its reset trigger and an initialised flag;
            // ShowBleedingPreparationPopupIfNeeded passes -1 instead of the counter while the flag
            // is false.
            accBloodLossDoc = parameterMaker.createServerMirrorParameter(ParameterListName, "accumulatedBloodVolume", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            resetBloodVolume = parameterMaker.createServerMirrorParameter(ParameterListName, "resetBloodVolume", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocEvent;
            accumulatedBloodVolumeInitialized = parameterMaker.createServerMirrorParameter(ParameterListName, "accumulatedBloodVolumeInitialized", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;
            // The only parameter here mirrored as a variable rather than a simulation parameter;
            // OnSessionReady treats 0 while paused as a session not yet run and opens the
            // start-or-edit dialog.
            centiSeconds =
                parameterMaker.createServerMirrorParameter(ParameterListName, "centiSeconds", ParameterType.VARIABLE,
                                                           SendBehavior.SEND_AS_IS) as ParameterVariableInteger;

            patientGender = parameterMaker.createServerMirrorParameter(ParameterListName, "patientSex", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;

            // Semicolon-separated culture names, for example 'en;de', parsed by
            // AvailableLanguages_Changed into the language menu.
            availableLanguages = parameterMaker.createServerMirrorParameter(ParameterListName, "SIM AvailableLanguages", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocValue<string>;
            availableLanguages.AddValueListener(AvailableLanguages_Changed);

            manikinHardwareActiveInPause = parameterMaker.createServerMirrorParameter(ParameterListName, "manikinHardwareActiveInPause", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;
            manikinHardwareActiveInPause.AddValueListener(manikinHardwareActiveInPause_Changed);

            linkboxConnected = parameterMaker.createServerMirrorParameter(ParameterListName, "MM linkboxConnected", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocEventBool;
            linkboxConnected.AddValueListener(linkboxOrManikinConnected_Changed);
            manikinConnected = parameterMaker.createServerMirrorParameter(ParameterListName, "MM manikinConnected", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocEventBool;
            manikinConnected.AddValueListener(linkboxOrManikinConnected_Changed);
            // Taken from the PBML list rather than CL; an empty status reloads events and log.
            restoredManikinStatus = parameterMaker.createServerMirrorParameter("PBML", "SAPS_restoredManikinStatus", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as
                ParameterDocValue<string>;
            restoredManikinStatus.AddValueListener(restoredManikinStatus_Changed);

            // Both feature flags lead to UpdateMenuItems; the direct call after them applies the
            // current values without waiting for a change.
            hasBleeding = parameterMaker.createServerMirrorParameter(ParameterListName, "MM hasBleeding", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;
            hasBleeding.AddValueListener(Available_3G_Features_Changed);
            hasDrugEvent = parameterMaker.createServerMirrorParameter(ParameterListName, "MM hasDrugEvent", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<bool>;
            hasDrugEvent.AddValueListener(Available_3G_Features_Changed);
            Available_3G_Features_Changed(this, null);

            // Refreshes the menu flags and stores the current manikin type in user settings,
            // saving only when it differs from the stored one.
            RememberManikinType();
            // The block is wrapped so a missing debug-logging parameter or a failed write does not
            // stop the rest of the setup.
            try
            {
                debriefDebugLogging = parameterMaker.createServerMirrorParameter(ParameterListName, "debriefDebugLogging", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<string>;
                if (debriefDebugLogging != null)
                {
                    // Builds 'use=<addDebugInfoToDebrief>;max=<addDebugFileSizeInDebrief>'; an
                    // absent app setting concatenates as empty text, giving 'use=;max=' when
                    // neither key exists.
                    debriefDebugLogging.paramValue = "use=" + ConfigurationManager.AppSettings["addDebugInfoToDebrief"] + ";max=" + ConfigurationManager.AppSettings["addDebugFileSizeInDebrief"];
                }
            }
            catch (Exception)
            {
            }

            // A value of 1 makes TriggerDebrief publish DebriefingMissing; any other value makes
            // the handler publish DebriefingConnectionRestored.
            debriefingSystem_MissingOrLost = parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_debriefingSystem_MissingOrLost", ParameterType.SIMULATION,
                                                           SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            debriefingSystem_MissingOrLost.AddValueListener(OnDebriefingSystem_MissingOrLost);

            // Switching between on-the-fly and other sessions changes the mode text, so any change
            // rebuilds the title.
            isOnTheFly = parameterMaker.createServerMirrorParameter(ParameterListName, "SAPS_IsOnTheFly", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS) as ParameterDocValue<int>;
            isOnTheFly.AddValueListener((o, e) => UpdateApplicationTitle());

            // The title is rebuilt here because currentSessionDescriptor only exists from this
            // point.
            UpdateApplicationTitle();

            NetClientLib.NetClientManager.sGet().SetTransferProgressCallback(TransferProgressChanged);

            ElteNoWPF.PerformanceManager.Instance.SetupParameters();
            instructorInfo.SetupParameters();
            ((ElteNoWPF.Base_VM)rfidVM).SetupParameters();

            // The two MasterManager subscriptions are added each time SetupParameters runs.
            Global.SetupParameters();

            MasterManager.get().SessionEndedByOthers += SessionEndedByOthers;
            MasterManager.get().useDebriefingSystemDoc.AddValueListener(OnUseDebriefingChanged);
        }

        private ParameterDocValue<string> debriefDebugLogging;
        private ParameterDocEventBool pauseEvent;
        private ParameterDocValue<int> executerRunningMode;
        private ParameterDocEventBool debriefEvent;
        private ParameterDocValue<bool> disableDebriefUpload;
        private ParameterDocValue<string> collectedDebriefFiles;
        /// <summary>
        /// Created by CollectSessionFiles and signalled by OnDebriefFilesReady; null when no
        /// collection is waiting.
        /// </summary>
        private AutoResetEvent sessionFilesCollected;
        private ParameterDocValue<int> wantToStopEvent;
        private ParameterDocEventBool startEvent;
        private ParameterDocEventBool startedByIADoc;
        private ParameterDocValue<string> restoredManikinStatus;
        private ParameterDocValue<string> currentSessionDescriptor;
        private ParameterDocEvent debriefFilesReady;
        private ParameterDocValue<int> debriefFilesUploadFailed;
        private ParameterDocValue<int> debriefingSystem_MissingOrLost;
        private ParameterDocEvent requestAuscultationMute;
        private ParameterDocEvent docEventInitiateAuscultationMute;
        private ParameterDocValue<int> compressorState;
        private ParameterDocEventBool internalCompressorEnabled;
        private ParameterDocEventBool RFIDEnabled;
        private ParameterDocEventBool powerSaveMode;
        private ParameterDocValue<bool> overridePowerSaveMode;
        private ParameterDocValue<string> SAPS_ScenarioName;
        private ParameterDocValue<string> SAPS_ManualParameterSettingAllowed;
        private ParameterDocEventBool linkboxConnected;
        private ParameterDocEventBool manikinConnected;
        private ParameterDocValue<int> isOnTheFly;

        private ParameterDocEvent sessionReadyForStart;

        private ParameterVariableInteger centiSeconds;
        private ParameterDocEvent resetBloodVolume;
        private ParameterDocValue<int> accBloodLossDoc;
        private ParameterDocValue<bool> accumulatedBloodVolumeInitialized;
        private ParameterDocValue<string> patientGender;
        private ParameterDocValue<string> availableLanguages;
        private ParameterDocValue<bool> manikinHardwareActiveInPause;

        /// <summary>
        /// Start-or-edit session window; its Closed handler sets this back to null, which
        /// OnSessionReady and MoveStartOrEditDialog use to tell whether one is open.
        /// </summary>
        private StartOrEditSessionDialog startOrEditDialog;
        /// <summary>
        /// Last client rectangle given to OnResize, used to place and size the start-or-edit
        /// dialog.
        /// </summary>
        private int _clientLeft;
        private int _clientTop;
        private int _clientWidth;
        private int _clientHeight;
        ParameterDocValue<bool> hasBleeding;
        ParameterDocValue<bool> hasDrugEvent;

        ElteNo.DisplayClientWarning clientWarningDlg;
        ElteNo.ConfigureClientWarning configClientWarningDlg;
        ElteNo.ClientWarningListForm clientWarningList;

        /// <summary>
        /// These dialogs are created on first use and reused afterwards.
        /// </summary>
        ElteNo.FlowMeterFilterChange filterDialog;
        ElteNo.FlowMeterCalibrationWizard calDialog;
        ElteNo.BloodPressureCuffCalibrationWizard bpCuffCalDialog;
        ElteNo.LungCalibrationDialog lungCalDialog;
        ElteNo.StatisticsDialog statsDialog;

        ElteNoWPF.InstructorInfo.InstructorInfo_VM instructorInfo;
        ElteNoWPF.EventViews.RFID_VM rfidVM;

        /// <summary>
        /// Limits the new-session window to one opening per debrief; cleared when debriefEvent goes
        /// false.
        /// </summary>
        private bool haveShownStartNewSessionWindowAfterDebrief;

        /// <summary>
        /// Only the master client, or one becoming master, shows the popup, and only for a bleeding
        /// session whose manikin reports bleeding and is neither MOM type. The dialog is modal, and
        /// OK resets the blood volume on the server. Example: with
        /// accumulatedBloodVolumeInitialized false, init receives -1 instead of the counter.
        /// </summary>
        private void ShowBleedingPreparationPopupIfNeeded()
        {
            if (SessionManager.get().isMasterClient() || SessionManager.get().isBecomingMasterClient())
            {
                if (NetClientLib.NetClientManager.sGet().isBleedingSession() && hasBleeding.paramValue && SessionManager.get().ManikinType != ManikinNameEnum.MOM &&
                    SessionManager.get().ManikinType != ManikinNameEnum.MOM_LEGACY)
                {
                    // Browse execution mode is passed to the popup as the challenge flag.
                    bool challengeExecutionMode = NetClientLib.NetClientManager.sGet().getExecutionMode() == ExecutionMode.BROWSE;

                    var bleedingPreparationPopUp = ElteNo.BleedingPreparationPopUp.sGet();
                    bleedingPreparationPopUp.init(challengeExecutionMode, accumulatedBloodVolumeInitialized.paramValue ? accBloodLossDoc.paramValue : -1);
                    // The popup is a shared instance, so it is not opened again while already
                    // visible.
                    if(!bleedingPreparationPopUp.Visible)
                    {
                        bleedingPreparationPopUp.ShowDialog(parentForm);

                        // if the user pressed OK, reset the blood volume
                        if (System.Windows.Forms.DialogResult.OK == bleedingPreparationPopUp.DialogResult)
                        {
                            resetBloodVolume.TriggerEvent(this, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Persists only real changes, so the settings file is not rewritten when the value is
        /// unchanged.
        /// </summary>
        private void SaveInternalCompressorEnabled(bool enableInternal)
        {
            // Only write change to file if the setting is changed
            if (Properties.Settings.Default.InternalCompressorEnabled != enableInternal)
            {
                Properties.Settings.Default.InternalCompressorEnabled = enableInternal;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Called with null arguments from AfterStartup to apply the current state once. State 2
        /// pushes the saved setting into the parameter, 1 saves false, and 0 saves true and marks a
        /// compressor change as pending for the next start. Any other value does nothing.
        /// </summary>
        private void CompressorStateChanged(object sender, EventArgs args)
        {
            if (compressorState.paramValue == 2)
            {
                // Unavailable
                internalCompressorEnabled.paramValue = Properties.Settings.Default.InternalCompressorEnabled;
                return;
            }
            if (compressorState.paramValue == 1)
            {
                // Off - change value to reflect this whether or not internalCompressorEnabled.paramValue == false;
                SaveInternalCompressorEnabled(false);
                return;
            }
            if (compressorState.paramValue == 0)
            {
                // On 
                SaveInternalCompressorEnabled(true);
                CompressorChangeRequestPending = true;
            }
        }

        /// <summary>
        /// True means compressor off, the inverse of internalCompressorEnabled.
        /// </summary>
        public bool IsTurnOffCompressor
        {
            get { return !internalCompressorEnabled.paramValue; }
            set
            {
                if (value == IsTurnOffCompressor)
                {
                    return;
                }

                // HACK:We need to toggle the internal compressor in order to initiate effect on manikin
                // Trying to change this boolean twice fails to start the session and it may remain paused
                // This would naturally not be a potential problem in an linkbox/manikin environment, but it is
                // for the local engine which will be used for a LOT of internal demos
                // By observation the code to start a linkbox simulation goes:
                // SimHelper->InstructorApplication (IsTurnOffCompressor set to false)
                // SimHelper->InstructorApplication (IsTurnOffcompressor set to true before startEvent = true)
                // InstructorApplication->SimHelper (IsTurnOffCompressor set to true)
                // InstructorApplication->SimHelper (IsTurnOffCompressor set to false before startEvent = true)
                // To mimic this: why not request compressor change after the start command is given?
                internalCompressorEnabled.paramValue = !value;
                // Turning the compressor on while paused defers the effective toggle to
                // StartOrResume; every other case clears the pending flag.
                if (IsPaused && !value)
                {
                    CompressorChangeRequestPending = true;
                }
                else
                {
                    CompressorChangeRequestPending = false;
                }

                // Write change to Settings user conf file
                SaveInternalCompressorEnabled(!value);
                NotifyPropertyChanged((Expression<Func<bool>>) (() => IsTurnOffCompressor));
            }
        }

        /// <summary>
        /// Only refreshes bindings; the saved setting is handled by the compressor-state path.
        /// </summary>
        private void InternalCompressorEnabledChanged(object sender, EventArgs args)
        {
            NotifyPropertyChanged((Expression<Func<bool>>) (() => IsTurnOffCompressor));
        }

        /// <summary>
        /// Backed by user settings rather than a server parameter; the setter applies the mute to
        /// the voice library before saving, and OnSessionReady reapplies a true value for each new
        /// session.
        /// </summary>
        public bool IsMuteManikinSounds
        {
            get
            {
                return Properties.Settings.Default.IsMuteManikinSounds;
            }
            set
            {
                Global.VcaLib.SetMuteManikin(value);
                Properties.Settings.Default.IsMuteManikinSounds = value;
                Properties.Settings.Default.Save();
                NotifyPropertyChanged((Expression<Func<bool>>)(() => IsMuteManikinSounds));
            }
        }

        /// <summary>
        /// Goes through IsRFIDEnabled so the server parameter is brought in line with the saved
        /// setting after startup.
        /// </summary>
        private void LoadRFIDEnabled()
        {
            IsRFIDEnabled = Properties.Settings.Default.RFIDEnabled;
        }

        /// <summary>
        /// Server-to-settings direction: whoever changes the parameter, the local settings file
        /// follows, and it is saved only on a difference.
        /// </summary>
        private void RFIDEnabledChanged(object sender, EventArgs args)
        {
            if (Properties.Settings.Default.RFIDEnabled != RFIDEnabled.paramValue)
            {
                Properties.Settings.Default.RFIDEnabled = RFIDEnabled.paramValue;
                Properties.Settings.Default.Save();
            }
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsRFIDEnabled));
        }

        public bool IsRFIDEnabled
        {
            get { return RFIDEnabled.paramValue; }
            set
            {
                // Equal values return early, so the parameter is written only when it actually
                // changes.
                if (RFIDEnabled.paramValue == value)
                {
                    return;
                }
                RFIDEnabled.paramValue = value;
                NotifyPropertyChanged((Expression<Func<bool>>)(() => IsRFIDEnabled));
            }
        }

        private void PowerSaveModeChanged(object sender, EventArgs args)
        {
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsPowerSaveMode));
        }

        /// <summary>
        /// No equality check here, so every set writes the parameter and raises a change
        /// notification.
        /// </summary>
        public bool IsPowerSaveMode
        {
            get
            {
                return powerSaveMode.paramValue;
            }
            set
            {
                powerSaveMode.paramValue = value;
                NotifyPropertyChanged((Expression<Func<bool>>)(() => IsPowerSaveMode));
            }
        }

        /// <summary>
        /// Only a non-empty patientSex value changes the patient manager's sex; otherwise the
        /// previous value stays.
        /// </summary>
        private void UpdateGUIFromCapabilities()
        {
            // Intialize gender
            if (patientGender != null && patientGender.paramValue != "")
            {
                ElteNo.PatientManager.Get().Sex = ElteNo.PatientManager.GetSexFromString(patientGender.paramValue);
            }

            // Tell pane manager
            paneManager.UpdateGUIFromCapabilities();
        }

        /// <summary>
        /// Handles the parameters recieved from linkbox regarding new 3G features - BLS and pharmaceutical.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void Available_3G_Features_Changed(object sender, EventArgs args)
        {
            UpdateMenuItems();
        }

        /// <summary>
        /// Only an empty restored status reloads events and log.
        /// </summary>
        private void restoredManikinStatus_Changed(object sender, EventArgs args)
        {
            if (restoredManikinStatus.ToString() == "")
            {
	            paneManager.ReloadEvents();
				paneManager.ReloadLog();
            }
        }

        private void linkboxOrManikinConnected_Changed(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Menus are updated first; the session's manikin type is then stored as an integer and
        /// saved only when it differs from the integer stored before.
        /// </summary>
        private void RememberManikinType()
        {
            UpdateMenuItems();
            // Remember the virtual manikin type the user is using
            int storedValue = Properties.Settings.Default.VirtualManikinType;
            Properties.Settings.Default.VirtualManikinType = ManikinTypeManager.GetManikinIntFromType(SessionManager.get().ManikinType);
            if (Properties.Settings.Default.VirtualManikinType != storedValue)
            {
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Runs once startup has a connection: controls, mode and debrief state first, then the
        /// connection callbacks and parameter initialisers, so the fields SetupParameters creates
        /// exist before the compressor, RFID and capability steps read them. Any exception is
        /// logged with its inner exception and makes the method return false.
        /// </summary>
        private bool AfterStartup()
        {
            try
            {
                // Initialize pane manager
                paneManager.InitializeControls();

                SetIsPatientCaseMode(Zalrevel.Startup.StartupLib.IsPatientCaseMode);
                UpdateDebriefingState(Zalrevel.Startup.StartupLib.DebriefingEnabled);

                // Call client established
                StartupLib.ConnectionEstablishedInvoke();

                // Call parameter initializers
                StartupLib.ParameterInitialiseInvoke();

                // Do common initialization
                PerformCommonInitialization();
                
                // Set receiving filter	
                ClientFacade.sGet().SetReceiveContentFilter(195u);

                // Applies the current compressor state and saved RFID setting once at startup,
                // using null sender and arguments.
                InternalCompressorEnabledChanged(null, null);
                CompressorStateChanged(null, null);

                LoadRFIDEnabled();

                UpdateGUIFromCapabilities();

                // Update application title
                UpdateApplicationTitle();

                // Add reconnect delegates
                StartupLib.SetReconnectDelegates(ConnectionLost, ConnectionRestored);
                ElteNoPublic.Tools.Tools.SetOnRestartDelegate(OnRestart);

                StartupLib.StartParameterUpdate();
                StartupLib.StartConnectionCheck();
            }
            catch (Exception exc)
            {
                LogException(exc, "AfterStartup failed");
                return false;
            }

            return true;
        }

        private void UpdateDebriefingState(bool debriefingEnabled)
        {
            Global.StatusLib.DebriefingEnabled = debriefingEnabled;
        }

        #region Custom Menu Items

        /*
        To add menu items, add registry keys named after the menu item.
        On the key add a value "Command" with the program to run on click and a value "DisplayName" with the menu item header.
        */

        public ObservableCollection<System.Windows.FrameworkElement> CustomMenuItems
        {
            get { return _customMenuItems; }
            set { _customMenuItems = value; }
        }

        /// <summary>
        /// One collection instance stays bound; createCustomToolMenuItems clears and refills it.
        /// </summary>
        private ObservableCollection<FrameworkElement> _customMenuItems = new ObservableCollection<FrameworkElement>();

        #endregion Custom Menu Items

        private bool isPatientCaseMode; // Whether the instructor is in patient case or scenario mode

        public bool IsPatientCaseMode
        {
            get
            {
                return isPatientCaseMode;
            }
        }
        /// <summary>
        /// Excludes both patient-case and on-the-fly sessions, so IsPatientCaseMode and
        /// IsScenarioMode are never both true, while an on-the-fly session makes both false.
        /// </summary>
        public bool IsScenarioMode
        { get { return !isPatientCaseMode && !SessionManager.get().IsOnTheFly; } }
        /// <summary>
        /// Keeps RFID auto mode, the stored flag and the pane manager aligned, then reruns the
        /// language handling, because patient-case mode makes AvailableLanguages_Changed use the
        /// translator's locale.
        /// </summary>
        private void SetIsPatientCaseMode(bool isPatientCaseMode)
        {
            if (rfidVM != null)
            {
                rfidVM.AutoMode = isPatientCaseMode;
            }

            this.isPatientCaseMode = isPatientCaseMode;
            paneManager.SetIsPatientCaseMode(isPatientCaseMode);

            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsPatientCaseMode));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsScenarioMode));
            AvailableLanguages_Changed(null, null);
        }

        /// <summary>
        /// Shared by AfterStartup and the full refresh in UpdateExecutionMode.
        /// </summary>
        private void PerformCommonInitialization()
        {
            NetClientLib.NetClientManager.sGet().addOldJobs();
        }

        private String applicationTitle;

        public string ApplicationTitle { get { return applicationTitle; } }

        /// <summary>
        /// Builds 'descriptor - manikin - mode - product', prefixed with the pause text while
        /// paused. Any exception is traced and the previous title stays.
        /// </summary>
        private void UpdateApplicationTitle()
        {
            try
            {
                String productNameAndVersion = AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.ProductNameAndVersion);
                string sessionTypeText = "";
                if (isPatientCaseMode) sessionTypeText = Translator.gettextTranslate("MainView_PatientCaseMode", false);
                else if (SessionManager.get().IsOnTheFly) sessionTypeText = Translator.gettextTranslate("MainView_ManualMode", false);
                else sessionTypeText = Translator.gettextTranslate("MainView_ScenarioMode", false);

                // Example: 'Name - Short text' splits into two parts and each is translated;
                // 'Case' gives one part; 'A-B-C' gives three parts and 'Case-' an empty second
                // part, and both fall through to the raw value.
                string[] descriptorParts = currentSessionDescriptor.paramValue.Split('-');
                string descriptor = null;
                if (descriptorParts.Length == 2 && descriptorParts[1].Trim().Length > 0)
                {
                    descriptor = Translator.gettextTranslate(descriptorParts[0].Trim(), false) + " - " + Translator.gettextTranslate(descriptorParts[1].Trim(), false);
                    // Patient cases translate the two parts as a patient name and a short
                    // description instead of plain text keys.
                    if (isPatientCaseMode)
                    {
                        descriptor = Translator.patientNameTranslate(descriptorParts[0].Trim()) + " - " + Translator.patientShortDescriptionTranslate(descriptorParts[1].Trim());
                    }
                }
                else if (descriptorParts.Length == 1)
                {
                    descriptor = Translator.gettextTranslate(descriptorParts[0].Trim(), false);
                }
                else descriptor = (string)currentSessionDescriptor.paramValue;

                string manikinDesc = ManikinTypeManager.GetManikinDisplayName(SessionManager.get().ManikinType);
                // Virtual manikins get the Virtual resource text in front of the display name.
                if (SessionManager.get().IsVirtualManikin) manikinDesc = Properties.Resources.Virtual + " " + manikinDesc;

                applicationTitle = String.Format("{0} - {1} - {2} - {3}", descriptor, manikinDesc, sessionTypeText, productNameAndVersion);
                if (IsPaused) applicationTitle = Properties.Resources.TitlePauseText + " - " + applicationTitle;
                NotifyPropertyChanged((Expression<Func<string>>)(() => ApplicationTitle));
            }
            catch (Exception e)
            {
                LogTrace("UpdateApplicationTitle: " + e.ToString());
            }
        }


        /// <summary>
        /// Requests auscultation mute. Should only be handle in the master client.
        /// </summary>
        private void onAuscultationMuteRequested(object sender, PropertyChangedEventArgs args)
        {
            // Non-master clients ignore the request; the question runs on a new thread, so this
            // handler returns at once.
            if (SessionManager.get().isMasterClient())
            {
                var focusThread = new Thread(requestAuscultationMuteFromUserDelegate);
                focusThread.Start();
            }
        }

        /// <summary>
        /// Returns at once while a question is already open; a Yes answer triggers the
        /// initiate-mute event and any other answer does nothing.
        /// </summary>
        private void requestAuscultationMuteFromUserDelegate()
        {
            if (auscultationFocusRequestOpen)
            {
                return;
            }

            auscultationFocusRequestOpen = true;
            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                                        NetParamLibCS.CultureConverter.translate("DoYouWantToInitiateAuscultationFocus"),
                                        NetParamLibCS.CultureConverter.translate("Request"),
                                        MessageBoxButtons.YesNo))
            {
                docEventInitiateAuscultationMute.TriggerEvent(null, null);
            }
            auscultationFocusRequestOpen = false;
        }

        /// <summary>
        /// Both prompts must agree before anything happens; the rest runs in the collection
        /// callback, after session files are gathered or at once when auto-save is off or the
        /// server is unreachable.
        /// </summary>
        private void OnStartSession(Event? ev = null, bool isAfterDebrief = false, ElteNoPublic.Startup.Debriefing overrideDebriefSystem = null)
        {
			if (ExitWithoutSavingLog(ev) && ContinueWithoutSavingTheme(ev))
			{

                CollectSessionFiles(() =>
				{
                    layoutManager.SaveLastLayout();

                    // track logs and scenario files
                    bool ignoredDebrief = false;
                    // A changed session with debriefing on, left by the last connected instructor,
                    // is treated as an after-debrief start with the debrief skipped.
                    if (Zalrevel.Startup.StartupLib.IsSessionChanged && Zalrevel.Startup.StartupLib.DebriefingEnabled && IsLastIAConnected())
                    {
                        isAfterDebrief = true;
                        ignoredDebrief = true;
                    }
                    // An explicit debrief system is applied when given; otherwise one is
                    // reselected only when none is available.
                    if (!Global.StatusLib.DebriefingAvailable && overrideDebriefSystem == null)
                    {
                        Zalrevel.Startup.StartupLib.ReselectDebriefingSystem();
                    }
                    else if (overrideDebriefSystem != null)
                    {
                        Zalrevel.Startup.StartupLib.SelectDebriefSystem(overrideDebriefSystem);
                    }

                    // Check monitoring is able
                    if (NetClientLib.NetClientManager.sGet().isServerConnectionOk())
                    {
                        // A failed startup shuts the application down with code 1 only while
                        // debriefEvent is set.
                        if (!Startup(isAfterDebrief, ignoredDebrief) && this.debriefEvent.paramValue)
                        {
                            System.Windows.Application.Current.Shutdown(1);
                        }

                        // Cancel in case it is being played
                        Global.VcaLib.IsManikinSpeakOpen = false;
                    }
                    else
                    {
                        // Without a server connection the execution mode is reselected instead,
                        // and the panes reload only if that succeeds.
                        Zalrevel.Startup.StartupLib.CloseMeansCloseDialog = true;
                        if (Zalrevel.Startup.StartupLib.ReselectExecutionMode())
                        {
                            UpdateExecutionMode(UpdateExecutionModeReasonEnum.StartNewSession);
                            paneManager.ReloadEvents();
                            paneManager.ReloadLog();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The dialog is modal; execution mode and panes refresh afterwards whatever the user did
        /// in it.
        /// </summary>
        private void OnLoadSession()
        {
            // Cancel in case it is being played
            Global.VcaLib.IsManikinSpeakOpen = false;

            var openDialog = new ElteNo.openSavedSessionDialog();
            openDialog.ShowDialog();

            UpdateExecutionMode(UpdateExecutionModeReasonEnum.LoadSavedSession);
            paneManager.ReloadLog();
            paneManager.ReloadEvents();
        }

        /// <summary>
        /// Flips 0 to 1 and any nonzero value to 0; for example 2 becomes 0.
        /// </summary>
        private void OnToggleScenarioExecuterMode()
        {
            this.executerRunningMode.paramValue = this.executerRunningMode.paramValue == 0 ? 1 : 0; 
        }

        /// <summary>
        /// Clearing disableDebriefUpload means the debrief viewer is launched when files are ready,
        /// unlike the collection-only trigger from CollectSessionFiles.
        /// </summary>
        private void OnGoToDebriefViewer()
        {
            disableDebriefUpload.paramValue = false;
            TriggerDebrief();
        }

        /// <summary>
        /// Publishes DebriefingMissing when the debrief system is reported missing. Otherwise, with
        /// a server connection, it sets and triggers debriefEvent unless it is already true, so a
        /// second call during a debrief does nothing. Without a connection nothing happens.
        /// </summary>
        private void TriggerDebrief()
        {
            if (debriefingSystem_MissingOrLost.paramValue == 1)
            {
                Messenger.Publish(Event.DebriefingMissing);
            }
            else if (NetClientLib.NetClientManager.sGet().isServerConnectionOk())
            {
                // Cancel in case it is being played
                Global.VcaLib.IsManikinSpeakOpen = false;

                if (!debriefEvent.paramValue)
                {
                    debriefEvent.paramValue = true;
                    ((ParameterDocEvent)debriefEvent).TriggerEvent(null, null);
                }
            }
        }

        /// <summary>
        /// Runs when the server reports debrief files ready. With logAutoSaveEnable on, it
        /// downloads the listed XML and WV files into a fresh download folder, zips them into
        /// AutoSave as '&lt;date&gt;_&lt;scenario&gt;.ssx' and signals sessionFilesCollected. Then,
        /// unless upload is disabled, a background thread locates the debrief server, launches the
        /// debrief app and opens the new-session flow on the UI thread.
        /// </summary>
        private void OnDebriefFilesReady(object sender, PropertyChangedEventArgs args)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // collect files
            if (ConfigurationManager.AppSettings["logAutoSaveEnable"] == "true")
            {
                try
                {
                    // Example: 'EventLog.xml|clip.mp4|data.wv' yields three names; clip.mp4 is
                    // skipped, EventLog.xml is kept only as EventLog.xml.cy9, and data.wv is
                    // copied as is. Empty segments are dropped.
                    var fileNames = collectedDebriefFiles.paramValue.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    // Prepare folders
                    var logFolder = Path.Combine(ZalrevelUtil.FolderManager.get().getLocalSavedSessionFolder(), "AutoSave");
                    if (!Directory.Exists(logFolder))
                        Directory.CreateDirectory(logFolder);
                    var downloadFolder = Path.Combine(logFolder, "download");
                    // Deleting and recreating the download folder keeps files from an earlier
                    // collection out of the new archive.
                    if (Directory.Exists(downloadFolder))
                        Directory.Delete(downloadFolder, true);
                    Directory.CreateDirectory(downloadFolder);
                    // Download files and check log date
                    string sessionDate = null;
                    foreach (var fileName in fileNames)
                    {
                        if (!fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && !fileName.EndsWith(".wv", StringComparison.OrdinalIgnoreCase))
                            continue;

                        var localFilePath = Path.Combine(downloadFolder, Path.GetFileName(fileName));

                        // Event and activity logs go to a temp file and only their encrypted form
                        // lands in the download folder; a failure here is reported and the loop
                        // moves on to the next file.
                        if (fileName.Contains("EventLog.xml") || fileName.Contains("SimulationActivity.xml"))
                        {
                            try
                            {
                                var tempFile = Path.GetTempFileName();
                                NetClientLib.NetClientManager.sGet().downloadFileAndWait(Path.Combine("CurrentSession", Path.GetFileName(fileName)), tempFile);
                                // The session date is read only from a file named exactly
                                // EventLog.xml; a path-qualified name passes the Contains test
                                // above but not this one.
                                if (fileName.Equals("EventLog.xml"))
                                {
                                    sessionDate = ReadSessionDateTimeFromLog(tempFile);
                                }
                                EncryptFile(tempFile, localFilePath + ".cy9");
                                File.Delete(tempFile);
                            }
                            catch (Exception logexc)
                            {
                                ClientWarningManager.get().reportException(logexc);
                            }
                        }
                        else
                        {
                            NetClientLib.NetClientManager.sGet().downloadFileAndWait(Path.Combine("CurrentSession", Path.GetFileName(fileName)), localFilePath);
                            if (fileName.Equals("EventLog.xml"))
                            {
                                sessionDate = ReadSessionDateTimeFromLog(localFilePath);
                            }
                        }
                    }
                    // The log/session date has in formatted as yyyy_MM_dd_HH_mm_ss
                    var sessionName = SAPS_ScenarioName.paramValue;
                    // Without a readable date the all-zero prefix is used, which sorts before
                    // every real date.
                    if (sessionDate == null)
                    {
                        sessionDate = "0000_00_00_00_00_00";
                    }
                    var targetFilePath = Path.Combine(logFolder, sessionDate + "_" + sessionName + ".ssx");
                    // Rejects scenario names that would place the archive outside AutoSave, for
                    // example one containing '..\'; the IOException is reported by the catch below
                    // and the finally block still signals the waiter.
                    if (!IsPathInsideFolder(logFolder, targetFilePath))
                    {
                        throw new IOException("Session log file name is outside the log folder: " + targetFilePath);
                    }
                    if (File.Exists(targetFilePath))
                    {
                        File.Delete(targetFilePath);
                    }
                    ZalrevelUtil.zipManager.get().zipFolder(downloadFolder, targetFilePath);
                    Directory.Delete(downloadFolder, true);
                    // Delete older files
                    var existingSessions = Directory.GetFiles(logFolder);
                    // Archive names start with the yyyy_MM_dd_HH_mm_ss date, so sorted order puts
                    // the oldest first; only that first file is deleted per call, and not when it
                    // is the archive just written. Example: with a maximum of 10 and 11 files
                    // present, the oldest one is removed.
                    if(existingSessions != null && existingSessions.Length > int.Parse(ConfigurationManager.AppSettings["logAutoSaveMaxCount"]))
                    {
                        var orderedList =  existingSessions.OrderBy(q => q).ToList();
                        var toDelete = orderedList[0];
                        if(toDelete != targetFilePath)
                            File.Delete(toDelete);
                    }
                }
                catch (Exception exc)
                {
                    ClientWarningManager.get().reportException(exc);
                }
                finally
                {
                    // Signals the waiting collection thread even when the download or zip failed,
                    // so CollectSessionFiles can continue before its timeout.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                    {
                        if (sessionFilesCollected != null)
                        {
                            sessionFilesCollected.Set();
                        }
                    }));
                }
            }

            // Collection-only triggers from CollectSessionFiles stop here, without starting the
            // debrief viewer.
            if (disableDebriefUpload.paramValue == true)
            {
                return;
            }

            Thread t = new Thread(new ParameterizedThreadStart(o =>
            {
                // The debrief app is launched only when isSimViewServerDoc is 1; the new-session
                // step after that branch runs either way.
                ElteNoPublic.Startup.Debriefing currentDRAMEVAN2Server = null;
                if (MasterManager.get().isSimViewServerDoc.paramValue == 1)
                {
                    string serverName = MasterManager.get().dramevan2ServerNameDoc.paramValue;

                    var viewModel = new Zalrevel.Startup.SelectDebriefingViewModel();
                    viewModel.Start(default(CancellationToken));

                    var ipList = new List<IPAddress>();
                    // Polls discovered servers up to 30 times at 100 ms intervals, about three
                    // seconds, stopping early once a host name matches case-insensitively and has
                    // a non-empty address list.
                    for (int i = 0; i < 30; i++)
                    {
                        if (viewModel.HasSimViewServers)
                        {
                            foreach (var v in viewModel.SimViewServers)
                            {
                                if (v.Hostname.Equals(serverName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (v.IpList == null)
                                    {
                                        break;
                                    }
                                    ipList = v.IpList;
                                    break;
                                }
                            }

                            if (ipList.Count > 0)
                            {
                                break;
                            }
                        }

                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() => { }));	// Allow UI input events to proceed
                        Thread.Sleep(100);
                    }

                    viewModel.Stop(StopMethod.Cancel);

                    // Falls back to the host name when discovery or the ping yields no address.
                    var bestIp = serverName;
                    if (ipList.Count > 0)
                    {
                        var tmp = NetworkTools.PingToFindBestIP(250, ipList);
                        if (tmp != null)
                        {
                            bestIp = tmp.ToString();
                        }
                    }

                    currentDRAMEVAN2Server = Zalrevel.Startup.StartupLib.GetDebriefingSystem();
                    // Shows a wait cursor only around the release call and restores the previous
                    // cursor afterwards.
                    var cursorTmp = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    var dramevan2SessionIDTmp = MasterManager.get().dramevan2SessionID.paramValue;
                    NetClientLib.NetClientManager.sGet().ReleaseDebriefingSystem(dramevan2SessionIDTmp);
                    Cursor.Current = cursorTmp;
                    DRAMEVAN2.Debrief.startDebriefApp(dramevan2SessionIDTmp, (int)ZalrevelUtil.SessionManager.get().SessionLicense, bestIp, true);                    
                }
                // Invoking on the application dispatcher runs the session-time update and
                // new-session dialog on the UI thread; the flag limits the dialog to one opening
                // per debrief.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    SessionManager.get().UpdateSavedSessionTime();

                    // start up next scenario
                    if (!haveShownStartNewSessionWindowAfterDebrief)
                    {
                        haveShownStartNewSessionWindowAfterDebrief = true;
                        OnStartSession(Event.StartNewSession, true, currentDRAMEVAN2Server);
                    }
                }));

                // Read again because the branch above may not have run; the open event is tracked
                // only when a debrief system exists.
                currentDRAMEVAN2Server = Zalrevel.Startup.StartupLib.GetDebriefingSystem();
                if (currentDRAMEVAN2Server != null)
                {
                    ClientWarningManager.get().trackEvent("Debrief System Open", new Dictionary<string, string>()
                    {
                        { "Debrief System Type", "" + currentDRAMEVAN2Server.Type },
                        { "Debrief System Name", currentDRAMEVAN2Server.Name },
                        { "Debrief System IP", currentDRAMEVAN2Server.Address },
                        { "Debrief System Version", currentDRAMEVAN2Server.Version != null ? currentDRAMEVAN2Server.Version.ToString() : "" }
                    }, null, prio_enum.PRIO_ALWAYS);
                }
            }));
            t.Start();
        }

        /// <summary>
        /// Normalises both paths and appends one separator to the folder, so a sibling folder with
        /// a longer name does not pass. Example: folder 'logs\AutoSave' becomes
        /// '&lt;full&gt;\AutoSave\', so '&lt;full&gt;\AutoSave2\x.ssx' is outside and
        /// '&lt;full&gt;\AutoSave\x.ssx' is inside. Case is ignored.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Entering debrief updates the saved session time, hides the main window and shows a wait
        /// cursor; leaving it re-arms the one-time new-session dialog.
        /// </summary>
        private void DebriefStatusChanged(object sender, EventArgs args)
        {
            if (this.debriefEvent.paramValue)
            {
                SessionManager.get().UpdateSavedSessionTime();
                System.Windows.Application.Current.MainWindow.Hide();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                
            }
            else
            {
                this.haveShownStartNewSessionWindowAfterDebrief = false;
            }
        }
        
        private void OnDebriefFilesUploadFailed(object sender, EventArgs args)
        {
            // Only the value 1 is acted upon.
            if (debriefFilesUploadFailed.paramValue == 1)
            {
                Messenger.Publish(Event.DebriefingFailed);
                debriefFilesUploadFailed.paramValue = 0;
            }
        }



        private void OnDebriefingSystem_MissingOrLost(object sender, EventArgs args)
        {
            // Any value other than 1 counts as restored, so HandleEvent closes a still-open
            // missing-debrief dialog.
            if (debriefingSystem_MissingOrLost.paramValue != 1)
            {
                Messenger.Publish(Event.DebriefingConnectionRestored);
            }
        }
        #region Event handling

        private void OnTransferMedia()
        {
            ElteNo.MediaTransferManager.get().ShowDialog();
        }

        private void OnAutoLabReports()
        {
            ElteNo.ReportManager.get().ShowDialog();
        }

        private void OnUseDebriefingChanged(object sender, EventArgs args)
        {
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsUsingDebriefSystem));
        }

        /// <summary>
        /// The debrief system counts as used only when the MasterManager flag is exactly 1.
        /// </summary>
        public bool IsUsingDebriefSystem { get { return MasterManager.get().useDebriefingSystemDoc.paramValue == 1; } }
        #endregion Event handling

        #region Start/pause

        public bool IsPaused { get { return isPaused; } }
        private bool isPaused;

        /// <summary>
        /// Updates the shared status, the field, the panes and the title together; pausing also
        /// flushes the telemetry client.
        /// </summary>
        private void SetPaused(bool paused)
        {
            Global.MainWindowLib.IsPaused = paused;
            isPaused = paused;
            paneManager.SetPaused(paused);
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsPaused));
            UpdateApplicationTitle();
            if (paused)
                ApplicationInsight.ApplicationInsightClient.Instance.Flush();
        }

        private void SetLinkboxDisconnected(bool linkboxDisconnected)
        {
            paneManager.SetLinkboxDisconnected(linkboxDisconnected);
            // The status manager is told about the lost link whatever the flag says.
            ElteNoWPF.Manikin_PC_Status.Manikin_PC_StatusManager.Instance.LostConnectionWithLinkboxOrManikin();
        }

        #endregion Start/pause

        #region Pause/Play

        public void TogglePaused()
        {
            // Pause succeeds only while running, so this pauses a running session and otherwise
            // tries to start or resume.
            if (!Pause()) { StartOrResume(); }
        }

        /// <summary>
        /// Acts only while paused: clears the power-save override, triggers start and marks the
        /// start as issued here. A pending compressor change is applied by writing false and then
        /// true, the double write described at IsTurnOffCompressor.
        /// </summary>
        public void StartOrResume()
        {
            if (this.pauseEvent != null && this.pauseEvent.paramValue == true)
            {
                this.overridePowerSaveMode.paramValue = false;
                ((ParameterDocEvent)this.startEvent).TriggerEvent(null, null);
                this.startedByIADoc.paramValue = true;

                if (CompressorChangeRequestPending && internalCompressorEnabled.paramValue)
                {
                    internalCompressorEnabled.paramValue = false;
                    internalCompressorEnabled.paramValue = true;
                    CompressorChangeRequestPending = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when it issued a pause; a missing parameter or an already paused
        /// session returns false.
        /// </summary>
        public bool Pause()
        {
            if (this.pauseEvent != null && this.pauseEvent.paramValue == false)
            {
                ((ParameterDocEvent)this.pauseEvent).TriggerEvent(null, null);
                return true;
            }
            return false;
        }

        #endregion Pause/Play

        #region End session
        
        private void OnEndSession()
        {
            // Reports the end, checks compressor leakage and the IV filter, then shows the modal
            // end-session dialog.
            ZalrevelUtil.SessionManager.get().ReportSessionEnded();
            CheckCompressorLeakageWarning();
            CheckIVFilter();
            new EndSessionDialog().ShowDialog();
        }
        #endregion End session

        #region Handler/Controller

        private void OnAddTrend()
        {
            ElteNo.TrendHandlerControllerGUI.get().addTrend();
        }

        private void OnAddHandler()
        {
            ElteNo.TrendHandlerControllerGUI.get().addHandler();
        }

        #endregion Handler/Controller

        private void OnCalibrateIVFlow()
        {
            // The wizard is reused across calls, with InitCalibration before each display.
            if (calDialog == null)
            {
                calDialog = new ElteNo.FlowMeterCalibrationWizard();
            }
            calDialog.InitCalibration();
            calDialog.ShowDialog();
        }

        private void OnChangeIVFilter()
        {
            // filterDialog is shared with CheckIVFilter, which runs at session end and on session
            // ready.
            if (filterDialog == null)
            {
                filterDialog = new ElteNo.FlowMeterFilterChange();
            }
            filterDialog.ChangeIVFilter();
        }

        private void CheckCompressorLeakageWarning()
        {
            paneManager.GetWarningManager().ShowCompressorLeakageAlarmIfTriggered();
        }

        private void CheckIVFilter()
        {
            if (filterDialog == null)
            {
                filterDialog = new ElteNo.FlowMeterFilterChange();
            }
            filterDialog.CheckIVFilter();
        }

        private void CheckStatistics()
        {
            // Statistics are refused while paused; otherwise the non-modal dialog is reused.
            if (this.IsPaused)
            {
                System.Windows.Forms.MessageBox.Show(NetParamLibCS.CultureConverter.translate("Manikin statistics cannot be retrieved while in pause mode, please start/resume the session and try again."));
                return;
            }
            if (statsDialog == null)
            {
                statsDialog = new ElteNo.StatisticsDialog();
            }

            statsDialog.Show();
        }

        /// <summary>
        /// Order: the power-save override is set, pause is triggered, then the reset; the server
        /// performs the reset and sends out the new values.
        /// </summary>
        private void OnResetBloodCounter()
        {
            // Sent to linkbox and have it deal with the reset and sent out new parameter values
            overridePowerSaveMode.paramValue = true;
            ((ParameterDocEvent)pauseEvent).TriggerEvent(null, null);
            resetBloodVolume.TriggerEvent(this, null);
            LogTrace("Blood Counter is reset");
        }

        private void OnCalibrateBP()
        {
            // The wizard is reused across calls, with InitCalibration before each display.
            if (bpCuffCalDialog == null)
            {
                bpCuffCalDialog = new ElteNo.BloodPressureCuffCalibrationWizard();
            }
            bpCuffCalDialog.InitCalibration();
            bpCuffCalDialog.ShowDialog();
        }

        private void OnCalibrateLungValves()
        {
            // The dialog is reused across calls, with InitCalibration before each display.
            if (lungCalDialog == null)
            {
                lungCalDialog = new ElteNo.LungCalibrationDialog();
            }
            lungCalDialog.InitCalibration();
            lungCalDialog.ShowDialog();
        }

        #region Connection lost / Restart connection

        /// <summary>
        /// Simulation ID captured when the connection drops and compared by ConnectionRestored; 0
        /// means none was recorded.
        /// </summary>
        private int lastSessionID = 0;

        /// <summary>
        /// Remembers the running simulation, stops the network client and reports the lost engine
        /// connection.
        /// </summary>
        private void ConnectionLost()
        {
            lastSessionID = SessionManager.get().getLastStartedSimulationID();
            NetClientLib.NetClientManager.sGet().stopClient();
            ElteNoWPF.Manikin_PC_Status.Manikin_PC_StatusManager.Instance.SimEngineLostConnection();
        }

        /// <summary>
        /// Current ID 0 asks the caller to try again; a different ID, or none recorded at loss,
        /// shows a message, closes without save prompts and ends the simulation; a matching ID
        /// restarts jobs, status tracking, execution mode, parameter updates and connection checks,
        /// returning TryAgain on an exception. Example: lost at 17, restored at 18 gives
        /// EndSimulation.
        /// </summary>
        private ElteNoPublic.Startup.ConnectionRestoredResult ConnectionRestored()
        {
            int currentID = SessionManager.get().getCurrentSimulationID();
            if (currentID == 0)
            {
                ClientWarningManager.get().addDataToLocalLog("ConnectionRestored: TryAgain due to currentId = 0");
                return ElteNoPublic.Startup.ConnectionRestoredResult.TryAgain;
            }

            if (currentID != lastSessionID || lastSessionID == 0)
            {
                System.Windows.Forms.MessageBox.Show(Translator.gettextTranslate("SessionDiffersText", false), 
                    Translator.gettextTranslate("SessionDiffersTitle", false), MessageBoxButtons.OK);
                ClientWarningManager.get().addDataToLocalLog(Translator.gettextTranslate("SessionDiffersText", false));
                // Passing false makes PerformClose skip its save prompts.
                RaiseRequestClose(false);
                return ElteNoPublic.Startup.ConnectionRestoredResult.EndSimulation;
            }

            try
            {
                NetClientLib.NetClientManager.sGet().addOldJobs();
                ElteNoWPF.Manikin_PC_Status.Manikin_PC_StatusManager.Instance.SimEngineReconnected();
                UpdateExecutionMode(UpdateExecutionModeReasonEnum.Reconnect);
                StartupLib.StartParameterUpdate();
                StartupLib.StartConnectionCheck();
                return ElteNoPublic.Startup.ConnectionRestoredResult.Success;
            }
            catch (Exception e)
            {

                NetDataLib.ClientWarningManager.get().reportException(e, "Failed to reconnect");
                return ElteNoPublic.Startup.ConnectionRestoredResult.TryAgain;
            }
        }

        /// <summary>
        /// Counts registered clients of one type; the count includes this instance when it is
        /// registered.
        /// </summary>
        private static int GetConnectedClientsCount(ClientType clientType)
        {
            int result = 0;
            foreach (ClientInfo clientinfo in NetClientLib.NetClientManager.sGet().getRegisteredClientInfos())
            {
                if (clientinfo.ClientType == clientType)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// True when at most one instructor is connected or the user answers Yes; No or an
        /// exception gives false.
        /// </summary>
        private static bool AskEndSessionIfMultipleIAConnected()
        {
            try
            {
                if (GetConnectedClientsCount(ClientType.INSTRUCTOR) <= 1)
                {
                    return true;
                }
                   
                if (DialogResult.No == System.Windows.Forms.MessageBox.Show(Properties.Resources.OtherInstructorApplicationsConnected, Properties.Resources.EndSessionQuestion, MessageBoxButtons.YesNo))
                {
                    return false;
                }
                    return true;

            }
            catch (Exception ex)
            {
                LogException(ex, "AskEndSessionIfMultipleIAConnected: ");
                return false;
            }
        }

        /// <summary>
        /// True when at most one instructor client is registered; an exception gives false, so
        /// callers act as if other instructors were present.
        /// </summary>
        private static bool IsLastIAConnected()
        {
            try
            {
                return GetConnectedClientsCount(ClientType.INSTRUCTOR) <= 1;
            }
            catch (Exception ex)
            {
                LogException(ex, "IsLastIAConnected: ");
                return false;
            }
        }
        #endregion Connection lost / Restart connection

        #region Closing
        public event Action RequestClose;
        /// <summary>
        /// Null means unset: PerformClose prompts when this is null or true and skips its prompts
        /// when false, then resets it to null.
        /// </summary>
        private bool? askSave;
        public void RaiseRequestClose(bool askSave)
        {
            this.askSave = askSave;
            if (RequestClose != null) RequestClose();
        }

        public void SessionEndedByOthers()
        {
            // A session end that this instance caused through StopSimulation is ignored; otherwise
            // the main window hides and startup reruns, closing without prompts if it fails. The
            // static flag is cleared either way.
            if (!clearedMasterMyself)
            {
                System.Windows.Application.Current.MainWindow.Hide();
                if (!Zalrevel.Startup.StartupLib.Startup(false, false))
                {
                    RaiseRequestClose(false);
                }
            }
            clearedMasterMyself = false;
        }
        #endregion Closing

        public bool ContinueWithoutSavingTheme(Event? ev = null)
        {
            bool ok = true;
            // Asks only when edited states are unsaved. ok stays true only when the dialog returns
            // true with Button2; closing it or any other button gives false.
            if (SessionManager.get().UnsavedEditedStates.Count > 0)
            {
                string message = "";
                string title = "";
                string okText = "";
                string cancelText = "";
                title = Properties.Resources.MessageBoxLib_EditedStatesNotSavedTitle;
                message = Properties.Resources.MessageBoxLib_EditedStatesNotSaved;
                okText = Properties.Resources.MessageBoxLib_EditedStatesNotSavedButton;
                cancelText = Properties.Resources.MessageBoxLib_EditedStatesNotSavedCancel;

                ElteNo.ICustomMessageDialog msgDlg = ElteNo.CustomMessageDialog.Create("discardeditedstates", false);
                msgDlg.SetupButtons(title, message, cancelText, cancelText, okText, title, "", "", "", "");
                bool? res = msgDlg.ShowDialog();
                if (res == true)
                {
                    ok = false;
                    if (msgDlg.DialogResult == ElteNo.CustomDialogResult.Button2)
                    {
                        ok = true;
                    }
                }
                else
                {
                    ok = false;
                }
            }
            return ok;
        }

		public bool ExitWithoutSavingLog(Event? ev = null)
		{
			bool ok = true;
            // Asks only when the session changed, debriefing is enabled and a debrief system is
            // available; the texts depend on whether a new session is being started. Consent
            // pauses the session before returning true.
            if (Zalrevel.Startup.StartupLib.IsSessionChanged && Zalrevel.Startup.StartupLib.DebriefingEnabled && Global.StatusLib.DebriefingAvailable)
			{
                string message = "";
                string title = "";
                string okText = "";
                string cancelText = "";
				if (ev != null && ev == Event.StartNewSession)
				{
                    title = Properties.Resources.MessageBoxLib_StartNewSessionWithoutGoingToDebriefTitle;
                    message = Properties.Resources.MessageBoxLib_StartNewSessionWithoutGoingToDebrief;
                    okText = Properties.Resources.MessageBoxLib_StartNewSessionWithoutGoingToDebriefButton;
                    cancelText = Properties.Resources.MessageBoxLib_StartNewSessionWithoutGoingToDebriefCancel;
				}
				else
				{
                    title = Properties.Resources.MessageBoxLib_QuitWithoutGoingToDebriefTitle;
                    message = Properties.Resources.MessageBoxLib_QuitWithoutGoingToDebrief;
                    okText = Properties.Resources.MessageBoxLib_QuitWithoutGoingToDebriefButton;
                    cancelText = Properties.Resources.MessageBoxLib_QuitWithoutGoingToDebriefCancel;
				}

                ElteNo.ICustomMessageDialog msgDlg = ElteNo.CustomMessageDialog.Create("quitendsession", false);
                msgDlg.SetupButtons(title, message, cancelText, cancelText, okText, title, "", "", "", "");
                bool? res = msgDlg.ShowDialog();
                if (res == true)
                {
                    ok = false;
                    if (msgDlg.DialogResult == ElteNo.CustomDialogResult.Button2)
                    {
                        ok = true;
                    }
                }
                else
                {
                    ok = false;
                }

				if (ok)
				{
					Pause();
				}
			}
			return ok;
		}

        #region Perform Close
        /// <summary>
        /// Called when the user restarts the workstation, the user has not had a chance to save before
        /// </summary>
        private void OnRestart()
        {
            // Files are collected first; the close then runs without save prompts because askSave
            // is false.
            CollectSessionFiles(() =>
            {
                askSave = false;
                PerformClose();
            });
        }

        /// <summary>
        /// Call when close of entire IA is requested. Will verify that close can happen and stop the session if the IA instance is the last one connected to the manikin.
        /// </summary>
        /// <returns></returns>
        public bool PerformClose()
        {
            // Save last layout
            try
            {
                // Settings and layout are saved first, whatever the prompts later decide; a
                // failure here is reported and does not stop the close.
                ClientWarningManager.get().reportTrace("Perform Close called");
                Global.MainWindowLib.SaveSettings();
                layoutManager.SaveLastLayout();
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "PerformClose");
            }

            //Master Client ends before quitting
            bool needQuitSession = IsLastIAConnected();
            
            bool cancel = false;
            if (needQuitSession)
            {
                // The debrief prompt appears only for the last connected instructor and only when
                // askSave is true or unset.
                if (askSave == true || !askSave.HasValue)
                {
                    if (!ExitWithoutSavingLog(null))
                    {
                        ClientWarningManager.get().reportTrace("Close cancelled due to exitWithoutSavingLog");
                        cancel = true;
                        return false;
                    }
                }
            }

            // The unsaved-states prompt is shown whenever there are unsaved states, but a refusal
            // cancels the close only when askSave is true or unset.
            if (!ContinueWithoutSavingTheme(null))
            {
                if (askSave == true || !askSave.HasValue)
                {
                    ClientWarningManager.get().reportTrace("Close cancelled due to continueWithoutSavingTheme");
                    cancel = true;
                    return false;
                }
            }

            askSave = null;
            if (!cancel)
            {
                // The simulation is paused and the master role released only for the last
                // instructor; cleanup then stops connection checks and terminates the client.
                if (needQuitSession) StopSimulation();
                CleanupOnKill();
            }

            ClientWarningManager.get().reportTrace("Close returns " + (!cancel));

            // This waits, pumping the dispatcher, until the collection callback runs. It is
            // skipped if the files were already collected for this session.
            if (!cancel && !this._collectedSessionFiles)
            {
                // Setting Continue to false in the callback is what lets PushFrame return.
                DispatcherFrame waiter = new DispatcherFrame();
                CollectSessionFiles(() =>
                {
                    ClientWarningManager.get().reportTrace("Session file collection done");
                    waiter.Continue = false;
                });
                Dispatcher.PushFrame(waiter);

            }
            return !cancel;
        }
        /// <summary>
        /// Used both by PerformClose and as the startup library's kill callback; every error is
        /// swallowed so shutdown continues.
        /// </summary>
        protected void CleanupOnKill()
		{
            // try to release simulator
            try
            {
                Zalrevel.Startup.StartupLib.StopConnectionCheck();

				paneManager.PrepareToClose();
                Global.Dispose();

                NetClientLib.NetClientManager.sGet().terminateClient();
            }
            catch
            {
            }
        }

        // Pauses the simulation and releases the master role unless connected in LOCAL or EMBEDDED
        private void StopSimulation()
        {
            if (ElteNoPublic.Tools.Tools.IsAutoLocalConnect)
            {
                // Do not stop simulator if connected in LOCAL or EMBEDDED
                // This would stop all running IA instances
                return;
            }

			Pause();

            // The flag is set before clearing the master ID so SessionEndedByOthers ignores an end
            // this instance caused.
            clearedMasterMyself = true;
            MasterManager.get().clearMasterId();
        }

        /// <summary>
        /// Static, so it is shared by every MainViewModel in the process.
        /// </summary>
        static bool clearedMasterMyself;
		#endregion Perform Close
        #region Restart Scenario
        private string _lastSessionName = "";
        /// <summary>
        /// Owner window for dialogs, topmost and maximised, created as a field initialiser so it
        /// exists before the constructor body uses it.
        /// </summary>
        private Form parentForm = new Form() { TopMost = true, WindowState = FormWindowState.Maximized };

        /// <summary>
        /// Stores the client rectangle and resizes an open start-or-edit dialog to it.
        /// </summary>
        public void OnResize(int left, int top, int width, int height)
        {
            _clientLeft = left;
            _clientTop = top;
            _clientWidth = width;
            _clientHeight = height;
            MoveStartOrEditDialog();
        }

        private void OnRestartScenario()
        {
            // Restart order: panes and warnings reset, speech stopped, layout saved, scenario
            // restarted, main window shown, start-or-edit dialog opened, configuration reselected
            // with the same scenario, and execution mode updated.
            paneManager.SessionStarting();
            Global.StatusLib.ResetWarnings();

            // Cancel in case it is being played
            Global.VcaLib.IsManikinSpeakOpen = false;

            layoutManager.SaveLastLayout();
            ZalrevelUtil.SessionManager.get().restartScenario();

            if (!System.Windows.Application.Current.MainWindow.IsVisible)
            {
                System.Windows.Application.Current.MainWindow.Show();
            }

            startOrEditDialog = new StartOrEditSessionDialog(_clientLeft, _clientTop, _clientWidth, _clientHeight);
            startOrEditDialog.Closed += (s, e) => { startOrEditDialog = null; };
            startOrEditDialog.Show();

            StartupLib.SelectConfiguration(); // will use the same scenario/profile
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.RestartScenario);
        }

        private void OnRestartPatient()
        {
            // A patient restart skips the dialog and configuration steps of a scenario restart.
            paneManager.SessionStarting();
            Global.StatusLib.ResetWarnings();

            // Cancel in case it is being played
            Global.VcaLib.IsManikinSpeakOpen = false;

            layoutManager.SaveLastLayout();
            ZalrevelUtil.SessionManager.get().restartPatient();
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.RestartPatient);
        }

        private void MoveStartOrEditDialog()
        {
            // Applies the stored rectangle and shows the dialog; nothing happens when none is
            // open.
            if (startOrEditDialog != null)
            {
                startOrEditDialog.Left = _clientLeft;
                startOrEditDialog.Top = _clientTop;
                startOrEditDialog.Width = _clientWidth;
                startOrEditDialog.Height = _clientHeight;
                startOrEditDialog.Show();
            }
        }
        #endregion Restart Scenario

        #region Action handlers
        private void PauseSimulationChanged(object sender, EventArgs args)
        {
            // Pause changes only refresh the pause state in UpdateExecutionMode.
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.PauseSimulation);

            // Ensure there is always a statsDialog to listen for manikin_name
            if (!this.pauseEvent.paramValue && statsDialog == null && this.Is3GRealManikin)
            {
                statsDialog = new ElteNo.StatisticsDialog();
            }
        }

        private void ExecuterRunningModeChanged(object sender, EventArgs args)
        {
            NotifyPropertyChanged((Expression<Func<string>>)(() => ScenarioExecuterEnabledText));
        }

        private void StartSimulationChanged(object sender, EventArgs args)
        {
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.StartSimulation);
        }

        private void CurrentSessionDescriptorChanged(object sender, EventArgs args)
        {
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.CurrentSessionDescriptor);
        }

        private bool _collectedSessionFiles = false;
        
        /// <summary>
        /// Runs from the session-ready event and once from WindowLoaded with default arguments. It
        /// clears the collected flag so the next close collects files again, refreshes panes, mode
        /// and mute state, sets the GUI lock and opens the start-or-edit dialog for a paused
        /// session at time zero.
        /// </summary>
        private void OnSessionReady(object sender = null, EventArgs args = null)
        {
            _collectedSessionFiles = false;
            CheckIVFilter();
            ShowBleedingPreparationPopupIfNeeded();
            UpdateExecutionMode(UpdateExecutionModeReasonEnum.SessionReady);
            paneManager.SessionChanged();
            paneManager.ReloadLog();
            IsDynamicEventView = Global.SessionLib.UsingStrictLegacyConversion;
            if (IsMuteManikinSounds)
            {
                Global.VcaLib.SetMuteManikin(IsMuteManikinSounds);
            }

            if (!IsScenarioMode)
            {
                Global.MainWindowLib.IsUnlockingGUIAllowed = false;
                Global.MainWindowLib.IsGUILocked = false;
            }

            Global.MainWindowLib.IsUnlockingGUIAllowed = false;
            // Example: NO locks the GUI and forbids unlocking; MAYBE locks but allows unlocking;
            // any other value, or no parameter, leaves the GUI unlocked and unlockable.
            Global.MainWindowLib.IsGUILocked = SAPS_ManualParameterSettingAllowed != null && (SAPS_ManualParameterSettingAllowed.paramValue.Equals("NO") || SAPS_ManualParameterSettingAllowed.paramValue.Equals("MAYBE"));
            Global.MainWindowLib.IsUnlockingGUIAllowed = (SAPS_ManualParameterSettingAllowed == null || !SAPS_ManualParameterSettingAllowed.paramValue.Equals("NO"));

            //Because if the IA was closed without session ending session listener will be removed
            try
            {
                //Session end could become false event after a fail master change assignment, temporarily ignore with try catch block
                if (this.pauseEvent.paramValue && centiSeconds.paramValue == 0)
                {
                    // A visible dialog is left as is rather than opened again.
                    if (startOrEditDialog == null || !startOrEditDialog.IsVisible)
                    {
                        startOrEditDialog = new StartOrEditSessionDialog(_clientLeft, _clientTop, _clientWidth, _clientHeight);
                        startOrEditDialog.Closed += (s, e) => { startOrEditDialog = null; };
                        startOrEditDialog.Show();
                    }
                }
            }
            catch
            { }

            ElteNoWPF.Manikin_PC_Status.Manikin_PC_StatusManager.Instance.TrackStatus();
        }

        private void OnWantToStopChanged(object sender, EventArgs args)
        {
            // -1 means no scenario is asking to stop.
            if (wantToStopEvent.paramValue != -1)
            {
                OnEndSession();
            }
        }
        #endregion Action handlers

        #region Application Layout
        /// <summary>
        /// Example: on-the-fly with scenario name 'Healthy patient adult' gives healthy, other
        /// on-the-fly names give manual, non-on-the-fly sessions give scenario, and patient cases
        /// give patientcase.
        /// </summary>
        private String GetSessionModeName()
        {
            if (!IsPatientCaseMode)
            {
                if (!SessionManager.get().IsOnTheFly)
                {
                    return "scenario";
                }

                if (SAPS_ScenarioName.paramValue.StartsWith("Healthy patient", StringComparison.OrdinalIgnoreCase))
                {
                    return "healthy";
                }
                else
                {
                    return "manual";
                }
            }

            return "patientcase";
        }

        /// <summary>
        /// Two categories in this order: the session mode name, then the manikin type name.
        /// </summary>
        public String[] GetLayoutCategories()
        {
            return new String[] { GetSessionModeName(), SessionManager.get().ManikinType.ToString() };
        }

        private enum UpdateExecutionModeReasonEnum
        {
            StartNewSession,
            LoadSavedSession,
            RestartScenario,
            RestartPatient,
            PauseSimulation,
            StartSimulation,
            CurrentSessionDescriptor,
            Reconnect,
            SessionReady,
            LostConnectionLinkbox,
            LostConnectionSimMan3G,
        }

        /// <summary>
        /// LostConnectionLinkbox only updates the disconnected flag, pause and start only update
        /// pause state, the descriptor only rebuilds the title, and restart, load and new-session
        /// reasons stop there. Only SessionReady and Reconnect run the full refresh; Reconnect
        /// stops when the main window is hidden and again before panes and layout reload.
        /// Exceptions are logged with the reason.
        /// </summary>
        private void UpdateExecutionMode(UpdateExecutionModeReasonEnum reason)
        {
            try
            {
                if (reason == UpdateExecutionModeReasonEnum.LostConnectionLinkbox)
                {
                    // Disconnected when either the linkbox or the manikin flag is false.
                    SetLinkboxDisconnected(!linkboxConnected.paramValue || !manikinConnected.paramValue);
                    return;
                }
                if (reason == UpdateExecutionModeReasonEnum.PauseSimulation || reason == UpdateExecutionModeReasonEnum.StartSimulation)
                {
                    SetPaused(pauseEvent.paramValue);
                    return;
                }
                if (reason == UpdateExecutionModeReasonEnum.CurrentSessionDescriptor)
                {
                    UpdateApplicationTitle();
                }
                // Update execution does not make sense for RestartScenario and RestartPatient
                if (reason != UpdateExecutionModeReasonEnum.SessionReady && reason != UpdateExecutionModeReasonEnum.Reconnect) return;     
                if (reason == UpdateExecutionModeReasonEnum.Reconnect && !System.Windows.Application.Current.MainWindow.IsVisible) return; // happens when close is requested during reconnect attempt


                StartupLib.UpdateExecutionMode();

                SetIsPatientCaseMode(StartupLib.IsPatientCaseMode);
                UpdateDebriefingState(StartupLib.DebriefingEnabled);

                PerformCommonInitialization();
                UpdateMenuItems();
                UpdateApplicationTitle();
                UpdateEnableSupportMaterial(isPatientCaseMode);
                // Pause state is reapplied from the server on each full refresh.
                SetPaused(pauseEvent.paramValue);
                
                if (!System.Windows.Application.Current.MainWindow.IsVisible)
                {
                    System.Windows.Application.Current.MainWindow.Show();
                }

                UpdateGUIFromCapabilities();
                // Reload user layouts
                UpdateUserLayouts();

                // When reconnecting, no need to fire. When not reconnecting, fire and then with ApplyAppropriateLayout the panes will be shown
                if (reason == UpdateExecutionModeReasonEnum.Reconnect)
                {
                    return;
                }

                // Panes are re-read before the last layout loads so the layout applies to the
                // current set.
                NotifyPropertyChanged((Expression<Func<IEnumerable<PaneBase>>>)(() => Panes));

                // load an appropriate layout
                if (!layoutManager.LoadLastLayout())
                {
                    LogError("Unable to load last layout. Please press View->Load layout->Reset to default layout.");
                }
            }
            catch (Exception e)
            {
                LogException(e, "UpdateExecutionMode: " + reason);
            }
        }

        private static void LogTrace(String message)
        {
            ClientWarningManager.get().reportTrace(message);
        }

        private static void LogError(String message)
        {
            ClientWarningManager.get().reportError(message);
        }

        private static void LogException(Exception ex, String message)
        {
            // Inner exceptions are reported separately with their own prefix.
            ClientWarningManager.get().reportException(ex, "Exception: " + message);
            if (ex.InnerException != null)
            {
                ClientWarningManager.get().reportException(ex.InnerException, "Inner exception: " + message);
            }
        }

        #region Dialogs

        // Show technical alert dialog
        private void OnShowMessageDialog()
        {
            // Rebuilds the dialog if it was cleared, and only brings it forward when already
            // visible.
            if (clientWarningDlg == null)
            {
                clientWarningDlg = new ElteNo.DisplayClientWarning(parentForm);
                clientWarningDlg.Init();
            }
            if (clientWarningDlg.Visible)
            {
                clientWarningDlg.BringToFront();
            }
        }

        // Show Technical alert (error/warning) browser (list)
        private void OnTechnicalAlertsBrowser()
        {
            clientWarningList.Show();
        }

        // Show Configure technical alert dialog
        private void OnConfigureMessages()
        {
            // Reused once built; Init runs before every Show.
            if (configClientWarningDlg == null)
            {
                configClientWarningDlg = new ElteNo.ConfigureClientWarning();
            }
            configClientWarningDlg.Init();
            configClientWarningDlg.Show();
        }

        private void TransferProgressChanged(NetFileLib.Wcf.Client.FileTransferClient.TransferDirection direction, string fileName, long bytes, long length)
        {
        }

        #endregion Dialogs

        #region menu items
        #region StartMenu

        /// <summary>
        /// Indicates if (besides all other conditions) the Patient Monitor should be enabled.
        /// Determinated by the license (SessionLicense flags: computerHasPatientmonitorLicense or LocalComputerLicensed)
        /// </summary>
        public bool EnablePatientMonitor
        {
            get
            {
                //Connected with LOCAL or EMBEDDED the SessionLicense flag has no value and has to be calculated here using LocalComputerLicensed
                return ZalrevelUtil.ApplicationExecuter.get().canStartPatientMonitor();
            }
        }

        /// <summary>
        /// Indicates if (besides all other conditions) the EFM Monitor should be enabled.
        /// Determinated by manikintype (Sim Mom only) and the license (SessionLicense flags: computerHasPatientmonitorLicense or LocalComputerLicensed)
        /// </summary>
        public bool EnableEFMMonitor
        {
            get
            {
                // Needs both a MOM manikin type and permission to start the patient monitor.
                return (IsSimMom && ZalrevelUtil.ApplicationExecuter.get().canStartPatientMonitor());
            }
        }


        /// <summary>
        /// Indicates if (besides all other conditions) the Simulation Designer should be enabled.
        /// Determinated by the license (SessionLicense flags: computerHasSimDesignerLicense or LocalComputerLicensed)
        /// Always disabled when connected with EMBEDDED
        /// </summary>
        public bool EnableSimDesigner
        {
            get
            {
                return ZalrevelUtil.ApplicationExecuter.get().canStartSimDesigner();
            }
        }

        /// <summary>
        /// Indicates if (besides all other conditions) the Simulation Setup Assistant should be enabled.
        /// Determinated by the license (SessionLicense flags: computerHasSimSetupLicense or LocalComputerLicensed)
        /// Always disabled when connected with EMBEDDED
        /// </summary>
        public bool EnableSimulationSetup
        {
            get
            {
                return ZalrevelUtil.ApplicationExecuter.get().canStartSimulationSetupAssistant();
            }
        }
        #endregion StartMenu
        
        #region ToolsMenu

        public bool IsCalibrateBPAvailable
        {
            get { return isCalibrateBPAvailable; }
        }
        private bool isCalibrateBPAvailable;
        #endregion ToolsMenu

        #endregion menu items

        public bool Is3GRealManikin { get { return is3GRealManikin; } }
        public bool IsSkagerakOrSimPadRealManikin { get { return isSkagerakOrSimPadRealManikin; } }
        public bool IsSimPadRealManikin { get { return isSimPadRealManikin; } }
        /// <summary>
        /// Recomputed by UpdateMenuItems; the getters return the last computed values.
        /// </summary>
        bool is3GRealManikin;
        bool isSkagerakOrSimPadRealManikin;
        bool isSimPadRealManikin;

        #region UpdateMenuItems

        /// <summary>
        /// Recomputes the manikin-dependent flags, raises notifications for every menu-bound
        /// property and rebuilds the custom tool items. Example: a real non-3G manikin with blood
        /// pressure cuff calibration gives isSkagerakOrSimPadRealManikin true, yet
        /// isSimPadRealManikin stays false when its type is SO_SIMPAD or SIM_BABY.
        /// </summary>
        public void UpdateMenuItems()
        {
            isCalibrateBPAvailable = ManikinCapabilitiesModel.get().HasFeature(AllResponsesEnum.BLOOD_PRESSURE_CUFF_CALIBRATION, SessionManager.get().ManikinType);

            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsCalibrateBPAvailable));

            var isRealManikin = !SessionManager.get().IsVirtualManikin;
            is3GRealManikin = isRealManikin && Is3GManikinType;
            isSkagerakOrSimPadRealManikin = isRealManikin && !Is3GManikinType && isCalibrateBPAvailable;
            isSimPadRealManikin = (isSkagerakOrSimPadRealManikin && SessionManager.get().ManikinType != ManikinNameEnum.SO_SIMPAD && 
                                   SessionManager.get().ManikinType != ManikinNameEnum.SIM_BABY); 
            NotifyPropertyChanged((Expression<Func<bool>>)(() => Is3GRealManikin));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsSkagerakOrSimPadRealManikin));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsSimPadRealManikin));
            NotifyPropertyChanged((Expression<Func<string>>)(() => ScenarioExecuterEnabledText));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => Is3GManikinType));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsSimBaby));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsSimMom));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => HasDrugEvent));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => HasDeviceId));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsPatientCaseMode));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsScenarioMode));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => IsSimJunior));

            createCustomToolMenuItems();
            NotifyPropertyChanged((Expression<Func<ObservableCollection<FrameworkElement>>>)(() => CustomMenuItems));
        }

        /// <summary>
        /// Reads subkeys under the local machine registry path below; a missing or unreadable key
        /// leaves the menu empty. A separator precedes the first item, the command is kept in the
        /// item's Tag, and a failing subkey is reported and skipped.
        /// </summary>
        protected void createCustomToolMenuItems()
        {
            _customMenuItems.Clear();

            string customMenuKey = "SOFTWARE\\Zalrevel Medical" + "\\Zalrevel Instructor Application" + @"\ExtraTools";

            const string COMMAND_VALUE_NAME = "Command";
            const string DISPLAYNAME_VALUE_NAME = "DisplayName";
            string displaynameLocalized = "DisplayName_" + Translator.Locale;

            Microsoft.Win32.RegistryKey customMenuRegistryKey;
            try
            {
                customMenuRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(customMenuKey);
            }
            catch
            {
                return;
            }
            if (customMenuRegistryKey == null)
            {
                return;
            }

            bool firstButton = false;
            foreach (var subKeyName in customMenuRegistryKey.GetSubKeyNames())
            {
                try
                {
                    var subKey = customMenuRegistryKey.OpenSubKey(subKeyName);
                    var command = subKey.GetValue(COMMAND_VALUE_NAME) as string;
                    var displayName = subKey.GetValue(DISPLAYNAME_VALUE_NAME) as string;

                    var displayNameLocalized = subKey.GetValue(displaynameLocalized) as string;
                    // Example: with locale de, DisplayName_de replaces DisplayName when present
                    // and non-empty.
                    if (displayNameLocalized != null && displayNameLocalized != "")
                    {
                        displayName = displayNameLocalized;
                    }

                    if (displayName != "")
                    {
                        if (!firstButton)
                        {
                            firstButton = true;
                            _customMenuItems.Add(new System.Windows.Controls.Separator());
                        }
                        var item = new System.Windows.Controls.MenuItem();
                        item.Header = displayName;
                        item.Tag = command;
                        item.Click += CustomToolMenuItem_Click;
                        _customMenuItems.Add(item);
                    }
                }
                catch (Exception e)
                {
                    ClientWarningManager.get().reportException(e);
                }
            }
        }

        /// <summary>
        /// Replaces each %NAME% of the current environment, matched ignoring case, with its value,
        /// then starts the result; any error is reported rather than thrown. Example:
        /// '%windir%\notepad.exe' matches WINDIR at position 0, so '%windir%' is replaced by that
        /// variable's value.
        /// </summary>
        private void CustomToolMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var command = (sender as System.Windows.Controls.MenuItem).Tag as string;
                System.Collections.IDictionary environmentVariables = Environment.GetEnvironmentVariables();
                foreach (string environmentVariableName in environmentVariables.Keys)
                {
                    int varStart = command.IndexOf("%" + (environmentVariableName)+ "%", StringComparison.InvariantCultureIgnoreCase);
                    if (varStart >= 0)
                    {
                        // The matched text with the command's own casing is what Replace uses, so
                        // every occurrence written that same way is replaced.
                        command = command.Replace(command.Substring(varStart, ("%" + (environmentVariableName)+ "%").Length), environmentVariables[environmentVariableName] as string);
                    }
                }
                Process.Start(command);
            }
            catch (Exception ex)
            {
                ClientWarningManager.get().reportException(ex);
            }
        }
        #endregion UpdateMenuItems
        /// <summary>
        /// True for the five THREEG types listed.
        /// </summary>
        public bool Is3GManikinType { get { return SessionManager.get().ManikinType == ManikinNameEnum.THREEG_INTUBATION ||
                                                    SessionManager.get().ManikinType == ManikinNameEnum.THREEG_INTUBATION_LEGS ||
                                                    SessionManager.get().ManikinType == ManikinNameEnum.THREEG_INTUBATION_ARMS_LEGS ||
                                                    SessionManager.get().ManikinType == ManikinNameEnum.THREEG_INTUBATION_ARMS ||
                                                    SessionManager.get().ManikinType == ManikinNameEnum.THREEG_JUNIOR; } }

        public bool IsSimJunior { get { return SessionManager.get().ManikinType == ManikinNameEnum.SIM_JUNIOR; } }
        public bool IsSimBaby { get { return SessionManager.get().ManikinType == ManikinNameEnum.SIM_BABY; } }
        public bool IsSimMom { get { return SessionManager.get().ManikinType == ManikinNameEnum.MOM || SessionManager.get().ManikinType == ManikinNameEnum.MOM_LEGACY; } }

        /// <summary>
        /// A nonzero running mode shows the EnableScenarioRunner text; zero, or the parameter not
        /// yet created, shows DisableScenarioRunner.
        /// </summary>
        public String ScenarioExecuterEnabledText
        {
            get
            {
                if (this.executerRunningMode != null && this.executerRunningMode.paramValue != 0)
                {
                    return Translator.gettextTranslate("EnableScenarioRunner", false);
                }
                return Translator.gettextTranslate("DisableScenarioRunner", false);
            }
        }
        public bool HasDeviceId { get { return SimStoreManager.Instance.HasDeviceId != 0; } }
        public bool HasDrugEvent { get { return hasDrugEvent.paramValue; } }
        public bool EnableSupportMaterial { get { return enableSupportMaterial; } }
        bool enableSupportMaterial = false;
        private void UpdateEnableSupportMaterial(bool isPatientCaseMode)
        {
            // Called from the full refresh with the current patient-case flag.
            enableSupportMaterial = SupportMaterialLib.HasSupportMaterial(isPatientCaseMode);
            NotifyPropertyChanged((Expression<Func<bool>>)(() => EnableSupportMaterial));
        }

        #region Shared parameter updaters

        private void manikinHardwareActiveInPause_Changed(object sender, EventArgs args)
        {
            NotifyPropertyChanged("IsManikinActiveInPause");
        }

        #endregion Shared parameter updaters

        #region Language

        /// <summary>
        /// Patient cases use the translator's specific locale for the session and hide the language
        /// menu. Otherwise each ';'-separated name becomes a culture, the session language is read,
        /// and the menu is rebuilt. Example: 'en;de' gives two cultures; an empty value gives none,
        /// leaving only the translator's own language in the menu.
        /// </summary>
        private void AvailableLanguages_Changed(object sender, EventArgs args)
        {
            if (availableLanguages == null)
            {
                return;
            }

            string languages = availableLanguages.paramValue;

            var cultures = new List<CultureInfo>();

            if (isPatientCaseMode)
            {
                CultureInfo selectedLanguage = new CultureInfo(Translator.SpecificLocale);
                SessionResources.Get().SetSessionLanguage(selectedLanguage);
                FolderManager.get().SetSessionLanguage(selectedLanguage.TwoLetterISOLanguageName);

                ShowLanguages = false;
                return;
            }

            if (languages != "")
            {
                string[] splitLanguages = languages.Split(';');
                if (splitLanguages.Length > 0)
                {
                    CultureInfo mainLanguage = new CultureInfo(splitLanguages[0]);

                    foreach (var language in splitLanguages)
                    {
                        cultures.Add(new CultureInfo(language));
                    }
                }
            }

            CultureInfo sessionLanguage = SessionResources.Get().GetSessionLanguage();

            SetAvailableLanguages(cultures, sessionLanguage);

            LanguageUpdated();
        }

        public bool ShowLanguages
        {
            get { return showLanguages; }
            set
            {
                showLanguages = value;
                NotifyPropertyChanged("ShowLanguages");
            }
        }
        private bool showLanguages;

        public ObservableCollection<StringMenuItem> Languages
        {
            get { return languages; }
            set
            {
                languages = value;
                NotifyPropertyChanged("Languages");
            }
        }
        private ObservableCollection<StringMenuItem> languages = new ObservableCollection<StringMenuItem>();

        /// <summary>
        /// Items are read-only, clicking just re-checks them, unless there are two or more
        /// languages or the single one differs from the translator locale. The item matching the
        /// session language starts checked. Example: only 'de' with translator locale 'en' makes
        /// items selectable and adds the unsupported 'en' entry first, so two items show.
        /// </summary>
        private void SetAvailableLanguages(List<CultureInfo> availableLanguages, CultureInfo selectedLanguage)
        {
            Languages.Clear();

            Action<StringMenuItem> action = (a) => { a.IsChecked = true; }; //Read only
            if (availableLanguages.Count() > 1 || (availableLanguages.Count == 1 && availableLanguages[0].TwoLetterISOLanguageName != Translator.Locale))
            {
                action = LanguageChanged;
            }

            // Creates menu items only when selectable (more than one language)
            bool foundCurrentTranslatorLanguage = false;
            foreach (CultureInfo cultureInfo in availableLanguages)
            {
                StringMenuItem menuItem = new StringMenuItem(cultureInfo.DisplayName, cultureInfo.TwoLetterISOLanguageName.Equals(selectedLanguage.TwoLetterISOLanguageName), cultureInfo, action);

                if (!Languages.Contains(menuItem))
                    Languages.Add(menuItem);

                if (cultureInfo.TwoLetterISOLanguageName.Equals(Translator.Locale))
                {
                    foundCurrentTranslatorLanguage = true;
                }
            }

            // If system language is not supported by scenario, add it as selectable option
            if (!foundCurrentTranslatorLanguage)
            {
                // The translator's language is added first with a not-supported note, selectable
                // with the same action as the others.
                Languages.Insert(0, new StringMenuItem(new CultureInfo(Translator.Locale).NativeName + " (" + Translator.gettextTranslate("LocaleNotSupported", false) + ")", Translator.Locale.Equals(selectedLanguage.TwoLetterISOLanguageName), new CultureInfo(Translator.SpecificLocale), action));
            }

            // Only display menu if there are any languages
            ShowLanguages = Languages.Count > 1;

            LanguageUpdated();
        }

        /// <summary>
        /// Acts only on a newly checked item: unchecks the others so one stays selected, then
        /// applies its culture to the session resources and folder manager.
        /// </summary>
        private void LanguageChanged(StringMenuItem item)
        {
            if (item.IsChecked)
            {
                // Loop other items and clear selection
                foreach (StringMenuItem menuItem in languages)
                {
                    if (menuItem != item)
                    {
                        menuItem.IsChecked = false;
                    }
                }

                SessionResources.Get().SetSessionLanguage(item.Data as CultureInfo);
                FolderManager.get().SetSessionLanguage((item.Data as CultureInfo).TwoLetterISOLanguageName);
                LanguageUpdated();
            }
        }

        /// <summary>
        /// Raises the Languages notification and lets the panes refresh their text.
        /// </summary>
        private void LanguageUpdated()
        {
            NotifyPropertyChanged("Languages");

            paneManager.LanguageUpdated();
        }
        #endregion Language

        private void AddVideoBookmark()
        {
            // A bookmark is registered only while the session is started and can be paused.
            if (Global.SessionLib.IsStarted && Global.SessionLib.CanPause)
            {
                List<NetRpcLib.LogArgument> parameters = new List<NetRpcLib.LogArgument>();
                NetRpcLib.LogArgument correctParameter = new NetRpcLib.LogArgument();
                correctParameter.name = "CorrectnessEnum";
                correctParameter.value = ElteNo.CorrectnessEnum.NOTSET.ToString();
                parameters.Add(correctParameter);
                NetClientLib.NetClientManager.sGet().registerSessionBookmark();
            }
        }

        AddCommentDialog addCommentDialog = null;

        private void AddComment(string presetMessage)
        {
            // Passes the previous dialog to Open and keeps whatever it returns for the next call.
            addCommentDialog = AddCommentDialog.Open(addCommentDialog, parentForm, presetMessage);
        }

        // Handles the add comment messages from the WPF EventListView
        private void AddCommentWithPresetMessage(AddCommentMessage message)
        {
            AddComment(message.Comment);
        }

        #region User layouts
        public bool HasLayouts
        {
            get { return layouts != null && layouts.Any(); }
        }

        public IEnumerable<LayoutItem> Layouts
        {
            get { return layouts; }
        }

        /// <summary>
        /// Short translation helper used by the layout messages.
        /// </summary>
        private static string _(String message)
        {
            return Translator.gettextTranslate(message, false);
        }

        /// <summary>
        /// An invalid name shows a message and reopens the dialog with the rejected text; an
        /// existing name needs OK to overwrite; cancelling saves nothing.
        /// </summary>
        private void SaveNamedUserLayout(string input = null)
        {
            ITextInputDialog dialog = TextInputDialog.Create();
            dialog.Question = _("Save layout as:");

            if (input != null)
            {
                dialog.Input = input;
            }

            if (dialog.ShowDialog() == true)
            {
                String filename = dialog.Input;
                if (!LayoutManager.IsValidFileName(filename))
                {
                    System.Windows.Forms.MessageBox.Show(_("File name contains invalid characters, please type another name."));
                    SaveNamedUserLayout(filename);
                    return;
                }

                bool replace = false;
                foreach (LayoutItem item in layouts)
                {
                    if (item.Name == filename)
                    {
                        replace = true;
                        break;
                    }
                }

                if (replace && System.Windows.Forms.MessageBox.Show(_("Layout with that name does already exist. Overwrite layout?"), AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.ProductNameAndVersion), MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    return;
                }

                layoutManager.SaveUserLayout(filename);
                System.Windows.Forms.MessageBox.Show(_("Layout saved as:") + " " + filename);
            }
        }

        private void BrowseLayouts(bool factory)
        {
            var openDlg = new Microsoft.Win32.OpenFileDialog();
            // The first filter lists files whose names end in layout.xml.
            openDlg.Filter = "Layouts|*layout.xml|All Files|*.*";
            openDlg.InitialDirectory = LayoutManager.GetPath(factory);

            if (openDlg.ShowDialog() == true)
            {
                if (!System.IO.File.Exists(openDlg.FileName))
                {
                    System.Windows.Forms.MessageBox.Show(_("MainView_SpecifiedFileDoesNotExist"));
                    return;
                }

                if (!layoutManager.LoadBrowseLayout(openDlg.FileName))
                {
                    System.Windows.Forms.MessageBox.Show(_("MainView_UnableToLoadLayout"));
                }
            }
        }

        private void LoadScenarioLayout()
        {
            if (!layoutManager.LoadScenarioLayout())
            {
                System.Windows.Forms.MessageBox.Show(_("MainView_NoLayoutAvailableTryAgain"));
            }
        }

        private void BackToLastLayout()
        {
            if (!layoutManager.BackToLastLayout())
            {
                System.Windows.Forms.MessageBox.Show(_("MainView_NoLayoutAvailableTryAgain"));
            }
        }

        /// <summary>
        /// Snapshots the user layout list and notifies both Layouts and HasLayouts.
        /// </summary>
        public void UpdateUserLayouts()
        {
            layouts = layoutManager.ListUserLayouts().ToList();
            NotifyPropertyChanged((Expression<Func<IEnumerable<LayoutItem>>>)(() => Layouts));
            NotifyPropertyChanged((Expression<Func<bool>>)(() => HasLayouts));
        }

        public IEnumerable<PaneBase> Panes
        {
            // Computed on each read from patient-case mode and manikin type.
            get { return paneManager.GetPanes(IsPatientCaseMode, SessionManager.get().ManikinType); }
        }

        public bool IsDynamicEventView
        {
            get 
            { 
                return isDynamicEventView;
            }
            set
            {
                // Only real changes reach the pane manager and raise a notification.
                if (isDynamicEventView == value)
                {
                    return;
                }
                isDynamicEventView = value;
                paneManager.SetDynamicEventView(isDynamicEventView);
                NotifyPropertyChanged((Expression<Func<bool>>) (() => IsDynamicEventView));
            }
        }

        #endregion User layouts

        public void ShowDisabledMessages()
        {
            ElteNo.DisableableMessage.ClearAllChoices();
            System.Windows.Forms.MessageBox.Show(Properties.Resources.MessageBoxLib_ShowDisabledMessagesAgain);
        }

        /// <summary>
        /// Dispatches Messenger events; each event maps to one branch, and an event with no branch
        /// only produces the log line.
        /// </summary>
        private void HandleEvent(Event ev)
		{
            ElteNoPublic.Tools.Log.Info("Event triggered: {0}", ev);
			// File
			if (ev == Event.StartNewSession)
			{
                OnStartSession(ev);
            }
			else if (ev == Event.RestartSession)
			{
                // Restart needs Button2 on this confirmation and agreement to drop unsaved edits;
                // files are then collected and a patient or scenario restart runs depending on the
                // current mode.
                ElteNo.ICustomMessageDialog msgDlg = ElteNo.CustomMessageDialog.Create("restartSession", false);
                msgDlg.SetupButtons(
                    Properties.Resources.RestartSession_Title, Properties.Resources.RestartSession_Text, Properties.Resources.RestartSession_Cancel, Properties.Resources.RestartSession_Cancel,
                    Properties.Resources.RestartSession_Button, Properties.Resources.RestartSession_Title, "",
                    "", "", "");
                bool? res = msgDlg.ShowDialog();
                if (res == true)
                {
                    if (msgDlg.DialogResult == ElteNo.CustomDialogResult.Button2)
                    {
                        if (ContinueWithoutSavingTheme())
                        {
                            CollectSessionFiles(() =>
                            {
                                if (isPatientCaseMode)
                                {
                                    OnRestartPatient();
                                }
                                else
                                {
                                    OnRestartScenario();
                                }
                            });
                        }
                    }
                }
			}
			else if (ev == Event.LoadSession)
			{
				OnLoadSession();
			}
            else if (ev == Event.ToggleScenarioExecuterMode)
            {
                OnToggleScenarioExecuterMode();
            }
            else if (ev == Event.GotoDebriefViewer)
            {
                OnGoToDebriefViewer();
            }
            else if (ev == Event.TransferMediaFiles)
            {
                OnTransferMedia();
            }
			else if (ev == Event.AutoLabReports)
			{
				OnAutoLabReports();
			}
			else if (ev == Event.Exit)
			{
				RaiseRequestClose(true);
			}
            else if (ev == Event.CommonActions_123)
            {
                paneManager.CommonActionsList.activate123View();
            }
            else if (ev == Event.CommonActions_ABC)
            {
                paneManager.CommonActionsList.activateABCView();
            }
            else if (ev == Event.CommonActions_Custom)
            {
                paneManager.CommonActionsList.activateCustomView();
            }

            // Tools
            else if (ev == Event.AddVideoBookmark)
            {
                AddVideoBookmark();
            }
            else if (ev == Event.PatientMonitor)
			{
                // Same launch call for both monitors, differing only in the EFMMode value appended
                // to the connection arguments.
                ZalrevelUtil.ApplicationExecuter.get().startPatientMonitor(Zalrevel.Startup.StartupLib.GetConnectionArguments() + " EFMMode:PM");
			}
			else if (ev == Event.EFMPatientMonitor)
			{
                ZalrevelUtil.ApplicationExecuter.get().startPatientMonitor(Zalrevel.Startup.StartupLib.GetConnectionArguments() + " EFMMode:EFM");
			}
            else if (ev == Event.ToggleVcaSpeak)
            {
                Global.VcaLib.ToggleSpeak();
            }
            else if (ev == Event.VoiceConf)
            {
                UnifiedTools.WindowHelper.BringToFrontIfExist(Global.VcaLib.ApplicationName);
            }
			else if (ev == Event.SimulationSetup)
			{
				ZalrevelUtil.ApplicationExecuter.get().startSimulationSetupAssistant();
			}
			else if (ev == Event.ProfileEditor)
			{
				ZalrevelUtil.ProfileManager.get().OpenProfileEditor();
			}
			else if (ev == Event.SimDesigner)
			{
                ZalrevelUtil.ApplicationExecuter.get().startSimDesigner(ZalrevelUtil.SessionManager.get().GetCurrentSessionFilePath());
			}
            else if (ev == Event.ActionEditor)
            {
                ZalrevelUtil.ApplicationExecuter.get().startActionEditor(ZalrevelUtil.SessionManager.get().GetCurrentUserActionPath());
            }
            else if (ev == Event.LaunchSessionViewer)
			{
				AskLaunchLocalDebriefingSystem();
			}
			else if (ev == Event.ResetBloodCounter)
			{
				OnResetBloodCounter();
			}
			else if (ev == Event.CalibrateBP)
			{
				OnCalibrateBP();
			}
			else if (ev == Event.CalibrateLungValves)
			{
				OnCalibrateLungValves();
			}
			else if (ev == Event.CalibrateIVFlowMeter)
			{
				OnCalibrateIVFlow();
			}
			else if (ev == Event.ChangeIVCatheterFilter)
			{
				OnChangeIVFilter();
			}
			else if (ev == Event.CheckManikinStatistics)
			{
				CheckStatistics();
			}
			else if (ev == Event.ManikinActiveInPause)
			{
				//Changed to Local manikinHardwareActiveInPause This parameter gets updated in EffectConfig when passed from linkbox. 
				//This setting must afterwards be saved permanently in EffectConfig, however then it is passed back via linkbox
				//because internally the simulator could run Effectconfig, hence to avoid an event storm with several switches
				//the parameter to EffectConfig must be override when it changes from a user operation (now)
				IsManikinActiveInPause = !IsManikinActiveInPause; 
			}
			else if (ev == Event.MessagesHistory)
			{
				OnTechnicalAlertsBrowser();
			}
			else if (ev == Event.MessagesConfigure)
			{
				OnConfigureMessages();
			}
            else if (ev == Event.SimStoreBrowse)
            {
                SimStoreManager.Instance.Browse();
            }
            else if (ev == Event.SimStoreOptions)
            {
                SimStoreManager.Instance.Options();
            }
            else if (ev == Event.SimStoreRegister)
            {
                SimStoreManager.Instance.Register();
            }
            else if (ev == Event.SimStoreSynchronize)
            {
                SimStoreManager.Instance.Synchronize();
            }
            else if (ev == Event.SimStoreImport)
            {
                SimStoreManager.Instance.Import();
            }

            // Help
            else if (ev == Event.SupportMaterial)
            {
                SupportMaterialLib.ShowSupportMaterial(isPatientCaseMode);
            }
            else if (ev == Event.Help)
            {
                HelpLib.ShowHelp();
            }
            else if (ev == Event.About)
            {
                HelpLib.ShowAbout();
            }
            else if (ev == Event.LicenseManager)
            {
                Zalrevel.Startup.LicenseLib.LicenseManager.OpenLicenseManagerApplication(false, false);
            }

            // HotKeys - No menu items visible
            else if (ev == Event.TogglePaused)
            {
                TogglePaused();
            }
            else if (ev == Event.LoadScenarioLayout)
            {
                LoadScenarioLayout();
            }
            else if (ev == Event.BackToLastLayout)
            {
                BackToLastLayout();
            }
            else if (ev == Event.ResetLayout)
            {
                layoutManager.LoadFactoryLayout();
            }
            else if (ev == Event.SaveLayout)
            {
                SaveNamedUserLayout();
            }
            else if (ev == Event.BrowseUserLayouts)
            {
                BrowseLayouts(false);
            }
            else if (ev == Event.BrowseFactoryLayouts)
            {
                BrowseLayouts(true);
            }
            else if (ev == Event.AddComment)
            {
                AddComment(null);
            }
            else if (ev == Event.EndSession)
            {
                OnEndSession();
            }
            else if (ev == Event.FastForward)
            {
                // Fast forward only while running.
                if (this.pauseEvent != null && this.pauseEvent.paramValue == false)
                    Global.SessionLib.FastForward();
            }
            else if (ev == Event.StartOrResume)
            {
                StartOrResume();
            }
            else if (ev == Event.Pause)
            {
                Pause();
            }
            else if (ev == Event.ShowDisabledMessages)
            {
                ShowDisabledMessages();
            }
            else if (ev == Event.DefaultEventView)
            {
                IsDynamicEventView = false;
            }
            else if (ev == Event.DynamicEventView)
            {
                IsDynamicEventView = true;
            }
            else if (ev == Event.ToggleDynamicEventView)
            {
                IsDynamicEventView = !IsDynamicEventView;
            }
            else if (ev == Event.ScenarioUnpacked)
            {
                // Resources reload before the layout manager checks for a scenario layout, and
                // languages refresh last.
                SessionManager.get().loadScenarioResources();
                this.layoutManager.CheckForScenarioLayout();
                LanguageUpdated();
            }
            else if (ev == Event.DebriefingFailed)
            {
                var debrief = Zalrevel.Startup.StartupLib.GetDebriefingSystem();
                if (debrief != null)
                {
                    ClientWarningManager.get().trackEvent("Debrief System Transfer Failed", new Dictionary<string, string>()
                    {
                        { "Debrief System Type", "" + debrief.Type },
                        { "Debrief System Name", debrief.Name },
                        { "Debrief System IP", debrief.Address },
                        { "Debrief System Version", debrief.Version != null ? debrief.Version.ToString() : "" }
                    }, null, prio_enum.PRIO_WARNING);
                }

                // Reverts the saved session time that entering debrief had updated.
                SessionManager.get().RevertToLastSessionSavedTime();

                ElteNo.ICustomMessageDialog msgDlg = ElteNo.CustomMessageDialog.Create("DebriefingFailed", true);
                msgDlg.Icon = System.Drawing.SystemIcons.Warning;
                if (Zalrevel.Startup.StartupLib.IsLocalDebriefing == true)
                {
                    msgDlg.SetupButtons(
                        "",
                        Properties.Resources.DebriefingFailed_Local, Properties.Resources.Debriefing_LocalFallbackRestart_Text, Properties.Resources.DebriefingMissing_LocalFallback_Tooltip,
                        Properties.Resources.Debriefing_Retry_Debrief_Text, Properties.Resources.Debriefing_Retry_Debrief_Tooltip,
                        "", "", "", "");
                }
                else
                {
                    msgDlg.SetupButtons(
                        "",
                        Properties.Resources.DebriefingFailed, Properties.Resources.Debriefing_LocalFallback_Text, Properties.Resources.DebriefingMissing_LocalFallback_Tooltip,
                        Properties.Resources.Debriefing_Retry_Debrief_Text, Properties.Resources.Debriefing_Retry_Debrief_Tooltip,
                        "", "", "", "");
                }
                bool? res = msgDlg.ShowDialog();
                if (res == true)
                {
                    // Button1 falls back to local debriefing, killing a running local viewer
                    // first, and retriggers debrief; Button2 only retriggers; any other accepted
                    // result opens the new-session flow once.
                    if (msgDlg.DialogResult == ElteNo.CustomDialogResult.Button1)
                    {
                        if (Zalrevel.Startup.StartupLib.IsLocalDebriefing == true)
                        {
                            // Restart local viewer
                            ElteNoPublic.Tools.Tools.TryKillLocalServer("SimViewer");
                        }
                        LaunchLocalDebriefingSystem(true);
                        ((ParameterDocEvent)debriefEvent).TriggerEvent(null, null);
                    }
                    else if (msgDlg.DialogResult == ElteNo.CustomDialogResult.Button2)
                    {
                        ((ParameterDocEvent)debriefEvent).TriggerEvent(null, null);
                    }
                    else if (!haveShownStartNewSessionWindowAfterDebrief)
                    {
                        haveShownStartNewSessionWindowAfterDebrief = true;
                        OnStartSession(Event.StartNewSession, true);
                    }
                }
            }
            else if (ev == Event.DebriefingMissing)
            {
                var debrief = Zalrevel.Startup.StartupLib.GetDebriefingSystem();
                if (debrief != null)
                {
                    ClientWarningManager.get().trackEvent("Debrief System Connection Lost", new Dictionary<string, string>()
                    {
                        { "Debrief System Type", "" + debrief.Type },
                        { "Debrief System Name", debrief.Name },
                        { "Debrief System IP", debrief.Address },
                        { "Debrief System Version", debrief.Version != null ? debrief.Version.ToString() : "" }
                    }, null, prio_enum.PRIO_WARNING);
                }
                
                // Shown only while not in debrief; the non-modal dialog is stored so
                // DebriefingConnectionRestored can close it, and its callback clears the field.
                if (debriefEvent != null && debriefEvent.paramValue != true)
                {
                    msgDlgLostDebrief = ElteNo.CustomMessageDialog.Create("DebriefingMissing", true);
                    msgDlgLostDebrief.Icon = System.Drawing.SystemIcons.Warning;
                    if (Zalrevel.Startup.StartupLib.IsLocalDebriefing == true)
                    {
                        msgDlgLostDebrief.SetupButtons(
                            "",
                            Properties.Resources.DebriefingMissing_Local, Properties.Resources.Debriefing_LocalFallbackRestart_Text, Properties.Resources.DebriefingMissing_LocalFallback_Tooltip,
                            Properties.Resources.Debriefing_Retry_Text, Properties.Resources.DebriefingMissing_Retry_Tooltip,
                            "", "", "", "");
                    }
                    else
                    {
                        msgDlgLostDebrief.SetupButtons(
                            "",
                            Properties.Resources.DebriefingMissing, Properties.Resources.Debriefing_LocalFallback_Text, Properties.Resources.DebriefingMissing_LocalFallback_Tooltip,
                            Properties.Resources.Debriefing_Retry_Text, Properties.Resources.DebriefingMissing_Retry_Tooltip,
                            "", "", "", "");
                    }
                    msgDlgLostDebrief.Show((buttonPressed) =>
                    {
                        msgDlgLostDebrief = null;

                        if (buttonPressed == ElteNo.CustomDialogResult.Button1)
                        {
                            // Restart local viewer
                            if (Zalrevel.Startup.StartupLib.IsLocalDebriefing == true)
                            {
                                ElteNoPublic.Tools.Tools.TryKillLocalServer("SimViewer");
                            }
                            LaunchLocalDebriefingSystem(true);
                        }
                    });
                }
            }
            else if (ev == Event.DebriefingConnectionRestored)
            {
                var debrief = Zalrevel.Startup.StartupLib.GetDebriefingSystem();
                if (debrief != null)
                {
                    ClientWarningManager.get().trackEvent("Debrief System Connection Restored", new Dictionary<string, string>()
                    {
                        { "Debrief System Type", "" + debrief.Type },
                        { "Debrief System Name", debrief.Name },
                        { "Debrief System IP", debrief.Address },
                        { "Debrief System Version", debrief.Version != null ? debrief.Version.ToString() : "" },
                    }, null, prio_enum.PRIO_WARNING);
                }

                // Closes the missing-debrief dialog if it is still open.
                if (msgDlgLostDebrief != null)
                {
                    msgDlgLostDebrief.Close();
                }
            }
        }


        private static void AskLaunchLocalDebriefingSystem()
		{
			// Launches local debriefing without going to the viewer afterwards.
			if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(Properties.Resources.LaunchLocalSessionViewerText, Properties.Resources.LaunchLocalSessionViewerTitle, MessageBoxButtons.OKCancel))
			{
				LaunchLocalDebriefingSystem(false);
			}
		}

        private ElteNo.ICustomMessageDialog msgDlgLostDebrief;

        /// <summary>
        /// Tries up to five times to register this machine as debrief system, sleeping one second
        /// after every failed attempt, so a complete failure blocks the caller about five seconds.
        /// On success it processes buffered data and, when asked, publishes GotoDebriefViewer; on
        /// failure it shows a message.
        /// </summary>
        private static bool LaunchLocalDebriefingSystem(bool triggerGotoDebrief = true)
		{
            ElteNoPublic.Tools.Log.Info("Launch local debriefing system");

			bool success = false;
            for (int attemptCount = 0; attemptCount < 5; ++attemptCount)
			{
                success = NetClientLib.NetClientManager.sGet().SetDebriefingSystem(Environment.MachineName, false);
				if (success)
				{
					break;
				}
				Thread.Sleep(1000);
			}

			if (success)
			{
                ElteNoPublic.Tools.Log.Info("Launch local debriefing system succeeded: {0}", Environment.MachineName);

                NetClientLib.NetClientManager.sGet().processBufferedData();

                if (triggerGotoDebrief)
				{
					Messenger.Publish(Event.GotoDebriefViewer);
				}
			}
			else
			{
                ElteNoPublic.Tools.Log.Info("Launch local debriefing system failed: {0}", Environment.MachineName);
                System.Windows.Forms.MessageBox.Show(null, Properties.Resources.LocalDebriefingSystemCannotBeLaunched, "", MessageBoxButtons.OK);
			}
			return success;
		}

        /// <summary>
        /// The flag is set first so PerformClose skips a second collection. With auto-save on and a
        /// server connection it creates the wait handle, disables upload and triggers debrief; a
        /// worker then waits for OnDebriefFilesReady or the timeout and runs the callback on the
        /// captured dispatcher. If TriggerDebrief sends nothing, only the timeout ends the wait.
        /// Otherwise the callback runs at once.
        /// </summary>
        void CollectSessionFiles(Action callbackWhenDone)
        {
            this._collectedSessionFiles = true;    
            if (ConfigurationManager.AppSettings["logAutoSaveEnable"] == "true" && NetClientLib.NetClientManager.sGet().isServerConnectionOk())
            {
                ClientWarningManager.get().reportTrace("Collecting session files");
                var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                dispatcher.Invoke(new Action(() =>
                {
                    sessionFilesCollected = new AutoResetEvent(false);
                }));
                disableDebriefUpload.paramValue = true;
                TriggerDebrief();
                Thread t = new Thread(() =>
                {
                    // WaitOne returns on the signal or after logAutoSaveTimeout milliseconds; the
                    // handle is cleared afterwards so a late OnDebriefFilesReady finds null and
                    // does not signal it.
                    sessionFilesCollected.WaitOne(int.Parse(ConfigurationManager.AppSettings["logAutoSaveTimeout"]));
                    sessionFilesCollected = null;
                    dispatcher.Invoke(new Action(() => 
                    {
                        ClientWarningManager.get().reportTrace("Session file collection done");
                        if (callbackWhenDone != null)
                            callbackWhenDone();
                    }));
                });
                t.Start();
            }
            else
            {
                if (callbackWhenDone != null)
                    callbackWhenDone();
            }
        }

        /// <summary>
        /// Streams the input through the encryptor in 1024-byte blocks; returns false without
        /// writing when the output already exists, and reports any exception and returns false.
        /// </summary>
        static bool EncryptFile(string inFile, string outFile)
        {
            byte[] key = new byte[24]; // placeholder: supply the 24-byte key
            byte[] iv = new byte[8]; // placeholder: supply the 8-byte IV
            try
            {
                if (File.Exists(outFile))
                    return false;
                using(System.IO.Stream outS = File.Create(outFile))
                using(System.IO.Stream inS = File.OpenRead(inFile))
                using (Crypt cryptStream = new Crypt(outS, Crypt.Direction.ENCRYPT, iv, key))
                {
                    byte[] buffer = new byte[1024];
                    int byteCount;
                    while ((byteCount = inS.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        cryptStream.Write(buffer, 0, byteCount);
                    }
                    // FlushFinal runs inside the using block, before the streams are disposed.
                    cryptStream.FlushFinal();
                }
                return true;
            }catch(Exception exc)
            {
                ClientWarningManager.get().reportException(exc);
            }
            return false;
        }

        /// <summary>
        /// Parses the log with unknown attributes and elements ignored and returns its UTC session
        /// time as yyyy_MM_dd_HH_mm_ss, a format whose text order matches time order; any failure
        /// is reported and gives null.
        /// </summary>
        private string ReadSessionDateTimeFromLog(string file)
        {
            try
            {
                Zalrevel.UnifiedLogLib.Log log = null;
                var unifiedLogXmlSerializationContext = new LiquidTechnologies.Runtime.Net40.XmlSerializationContext();
                unifiedLogXmlSerializationContext.IgnoreUnknownAttributes = true;
                unifiedLogXmlSerializationContext.IgnoreUnknownElements = true;
                using (var sr = File.OpenText(file))
                {
                    log = (Zalrevel.UnifiedLogLib.Log)Zalrevel.UnifiedLogLib.ClassFactory.FromXml(sr.ReadToEnd(), unifiedLogXmlSerializationContext);
                }
                if (log != null)
                {
                    var sessionDate = log.SessionDateTime_UTC.AsDateTime;
                    return sessionDate.ToString("yyyy_MM_dd_HH_mm_ss");
                }
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e);
            }
            return null;
        }

        #endregion Application Layout

        /// <summary>
        /// Update GUI for L-signal one way lock.
        /// </summary>
        public void UpdateGUILock()
        {
            // Forwards the lock update to the pane manager.
            this.paneManager.UpdateGUILock();
        }
    }
}
