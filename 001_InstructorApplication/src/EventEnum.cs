/*
 * Names commands and notifications for the application. StartOrResume, for one, is published on
 * the messenger by the start dialog. Members have implicit values counted from zero in declaration
 * order, so inserting or removing one renumbers every later member.
 */
namespace InstructorApplication
{
	internal enum EventEnum
	{
		StartNewSession,
		RestartSession,
		LoadSession,
		ToggleScenarioExecuterMode,
		GotoDebriefViewer,
        TransferMediaFiles,
        AutoLabReports,
		Exit,

		CommonActions_123,
		CommonActions_ABC,
		CommonActions_Custom,

		ResetLayout,
		SaveLayout,
		DefaultEventView,
		DynamicEventView,
		PatientMonitorSetup,
		PatientMonitor,
		EFMPatientMonitor,
		SimulationSetup,
		ProfileEditor,
		SimDesigner,
        ActionEditor,
		LaunchSessionViewer,
		ToggleVcaSpeak,
		VoiceConf,
		ResetBloodCounter,
		CalibrateBP,
		CalibrateLungValves,
		CalibrateIVFlowMeter,
		ChangeIVCatheterFilter,
		CheckManikinStatistics,
		ManikinActiveInPause,
		MessagesHistory,
		MessagesConfigure,
		SimStoreBrowse,
		SimStoreOptions,
		SimStoreRegister,
		SimStoreSynchronize,
		SimStoreImport,
		SupportMaterial,
		Help,
		About,
		LicenseManager,
		TogglePaused,
		ToggleFullScreen,
		ExitFullScreen,
		ToggleMenu,
		ToogleAllowLayout,
		StartPause,
		EndSession,
		AddComment,
		FastForward,
		BackToLastLayout,
		LoadScenarioLayout,
		StartOrResume,
		Pause,
		BrowseUserLayouts,
		BrowseFactoryLayouts,
		ShowDisabledMessages,
		AddVideoBookmark,

		ScenarioUnpacked,

        /// <summary>
        /// These members sit at the end, so appending after them leaves every earlier value
        /// unchanged.
        /// </summary>
        DebriefingFailed,
        DebriefingMissing,
        DebriefingConnectionRestored,
        ToggleDynamicEventView 
    }
}
