/*
 * Serves the player's localized texts as static properties. Each property looks up the resource
 * whose name equals its own name, using one lazily created ResourceManager and the culture held in
 * Culture. Nothing is cached here beyond what ResourceManager keeps itself, so setting Culture
 * changes what the next read of any property returns. When a key exists in no culture along the
 * fallback chain, ResourceManager.GetString returns null. When the base resources are absent from
 * the assembly altogether, it throws MissingManifestResourceException.
 */
using System.Globalization;
using System.Resources;

namespace Dramevan.Shared
{
    /// <summary>The player's texts (Resources/AppResources.resx, embedded as Dramevan.Shared.AppResources.resources), in the culture set here.</summary>
    public class AppResources
    {
        /// <summary>
        /// Filled on the first read of ResourceManager. The ?? check takes no lock, so concurrent
        /// first reads may each build a manager; every such manager reads the same base name from
        /// the same assembly.
        /// </summary>
        private static ResourceManager _resourceManager;

        /// <summary>
        /// The base name must equal the embedded manifest name without its ".resources" extension.
        /// Here "Dramevan.Shared.AppResources" finds Dramevan.Shared.AppResources.resources for the
        /// neutral texts; culture-specific texts come from satellite assemblies under the same base
        /// name.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Dramevan.Shared.AppResources", typeof(AppResources).Assembly));

        /// <summary>
        /// Read once, when the type is first initialized, from the thread's UI culture at that
        /// moment. Later changes to CultureInfo.CurrentUICulture do not reach these texts unless
        /// Culture is set again. Setting it to null makes GetString use the current UI culture at
        /// each call.
        /// </summary>
        public static CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// For the chosen culture, the lookup falls back through parent cultures to the neutral
        /// resources. For example, with "de-AT" it tries de-AT, then de, then neutral, and returns
        /// null only if none of them has the key.
        /// </summary>
        private static string Get(string key) => ResourceManager.GetString(key, Culture);

        /// <summary>
        /// nameof ties each key to its property name, so renaming a property also changes the key
        /// it reads; the matching resx entry must be renamed with it.
        /// </summary>
        public static string CameraPositionsMaximumAmountMessageText => Get(nameof(CameraPositionsMaximumAmountMessageText));
        public static string CameraPositionsMaximumAmountMessageTitle => Get(nameof(CameraPositionsMaximumAmountMessageTitle));
        public static string CamerasInitializingInfoMessage => Get(nameof(CamerasInitializingInfoMessage));
        public static string DebriefView_ErrorOccurredMessage => Get(nameof(DebriefView_ErrorOccurredMessage));
        public static string DebriefViewerBusySavingFilesMessage => Get(nameof(DebriefViewerBusySavingFilesMessage));
        public static string DebriefViewerIsDirtyMessage => Get(nameof(DebriefViewerIsDirtyMessage));
        public static string DeleteLogItemDialogMessage => Get(nameof(DeleteLogItemDialogMessage));
        public static string DeleteLogItemDialogTitle => Get(nameof(DeleteLogItemDialogTitle));
        public static string DialogViewNoButtonText => Get(nameof(DialogViewNoButtonText));
        public static string DialogViewOKButtonText => Get(nameof(DialogViewOKButtonText));
        public static string DialogViewYesButtonText => Get(nameof(DialogViewYesButtonText));
        public static string DrugEventAppearanceViewModel_dose => Get(nameof(DrugEventAppearanceViewModel_dose));
        public static string EventViewUnsetText => Get(nameof(EventViewUnsetText));
        public static string ExportPDFSaveMessage => Get(nameof(ExportPDFSaveMessage));
        public static string FilesHasBeenSavedMessage => Get(nameof(FilesHasBeenSavedMessage));
        public static string GenericMediaSourceConnectionErrorMessage => Get(nameof(GenericMediaSourceConnectionErrorMessage));
        public static string ImportCPRCardDataErrorMessage => Get(nameof(ImportCPRCardDataErrorMessage));
        public static string InitializingStreamWaitErrorMessage => Get(nameof(InitializingStreamWaitErrorMessage));
        /// <summary>
        /// The license texts come in message/title pairs as separate keys; both keys of a pair must
        /// exist in the resx.
        /// </summary>
        public static string LicenseMissingOnRecording => Get(nameof(LicenseMissingOnRecording));
        public static string LicenseMissingOnRecordingTitle => Get(nameof(LicenseMissingOnRecordingTitle));
        public static string LicenseMissingOnSave => Get(nameof(LicenseMissingOnSave));
        public static string LicenseMissingOnSaveTitle => Get(nameof(LicenseMissingOnSaveTitle));
        public static string LiveSynchingMessage => Get(nameof(LiveSynchingMessage));
        public static string LogFileCreatedCommentText => Get(nameof(LogFileCreatedCommentText));
        public static string LogFileInstructionCommentText => Get(nameof(LogFileInstructionCommentText));
        public static string LogItemDialogViewAddButton => Get(nameof(LogItemDialogViewAddButton));
        public static string LogItemDialogViewSaveButton => Get(nameof(LogItemDialogViewSaveButton));
        public static string LogViewBLSResultOverallScorePerformaceLevelTooltip => Get(nameof(LogViewBLSResultOverallScorePerformaceLevelTooltip));
        public static string LogViewBLSResultTabHeaderTitle => Get(nameof(LogViewBLSResultTabHeaderTitle));
        public static string LogViewBLSResultTabHeaderTitle_SkillReporter => Get(nameof(LogViewBLSResultTabHeaderTitle_SkillReporter));
        public static string LogViewDefaultManikinUsedText => Get(nameof(LogViewDefaultManikinUsedText));
        public static string LogViewDefaultScenarioNameUsedText => Get(nameof(LogViewDefaultScenarioNameUsedText));
        public static string NoCamerasActiveInfoMessage => Get(nameof(NoCamerasActiveInfoMessage));
        public static string PlayerChangeStateOnRecordingWarning => Get(nameof(PlayerChangeStateOnRecordingWarning));
        public static string PlayerView_AvailableRecordingStarted => Get(nameof(PlayerView_AvailableRecordingStarted));
        public static string Preloader_LoadingText => Get(nameof(Preloader_LoadingText));
        public static string RecordingPausedCommentText => Get(nameof(RecordingPausedCommentText));
        public static string RecordingResumedCommentText => Get(nameof(RecordingResumedCommentText));
        public static string RecordingStartedCommentText => Get(nameof(RecordingStartedCommentText));
        public static string RecordingStoppedCommentText => Get(nameof(RecordingStoppedCommentText));
        public static string SaveFilesConflictMessage => Get(nameof(SaveFilesConflictMessage));
        public static string SessionCloseErrorMessage => Get(nameof(SessionCloseErrorMessage));
        public static string SessionCreateErrorMessage => Get(nameof(SessionCreateErrorMessage));
        public static string SessionStartErrorMessage => Get(nameof(SessionStartErrorMessage));
        public static string SessionStopErrorMessage => Get(nameof(SessionStopErrorMessage));
        public static string SimManagerNoVideoWarning => Get(nameof(SimManagerNoVideoWarning));
        public static string SimManagerNoVideoWarningTitle => Get(nameof(SimManagerNoVideoWarningTitle));
        public static string SimulationActivityFetchErrorMessage => Get(nameof(SimulationActivityFetchErrorMessage));
        public static string SimulationBLSResultsFetchErrorMessage => Get(nameof(SimulationBLSResultsFetchErrorMessage));
        public static string SimulationCatalogFetchErrorMessage => Get(nameof(SimulationCatalogFetchErrorMessage));
        public static string SimulationEventLogLoadErrorMessage => Get(nameof(SimulationEventLogLoadErrorMessage));
        public static string SimulationOriginalEventLogLoadErrorMessage => Get(nameof(SimulationOriginalEventLogLoadErrorMessage));
        public static string SimulationReport_Instructors => Get(nameof(SimulationReport_Instructors));
        public static string SimulationReport_ScenarioName => Get(nameof(SimulationReport_ScenarioName));
        public static string SimulationReport_ServerName => Get(nameof(SimulationReport_ServerName));
        public static string SimulationReport_SimulationDateAndTime => Get(nameof(SimulationReport_SimulationDateAndTime));
        public static string SimulationReport_SimulationName => Get(nameof(SimulationReport_SimulationName));
        public static string SimulationReport_SimulatorType => Get(nameof(SimulationReport_SimulatorType));
        public static string SimulationReport_Students => Get(nameof(SimulationReport_Students));
        public static string SimulationScenarioPatientLoadErrorMessage => Get(nameof(SimulationScenarioPatientLoadErrorMessage));
        public static string SimulationUploadInternalErrorMessage => Get(nameof(SimulationUploadInternalErrorMessage));
        public static string StopRecordingMessageText => Get(nameof(StopRecordingMessageText));
        public static string StopRecordingMessageTitle => Get(nameof(StopRecordingMessageTitle));
        /// <summary>
        /// Each validation message is a plain string lookup; any placeholders in the text are
        /// filled by the caller, not here.
        /// </summary>
        public static string ValidationErrorMessageAxisCharsNotAllowed => Get(nameof(ValidationErrorMessageAxisCharsNotAllowed));
        public static string ValidationErrorMessageAxisHomeIdentifierNotAllowed => Get(nameof(ValidationErrorMessageAxisHomeIdentifierNotAllowed));
        public static string ValidationErrorMessageAxisLeadingTrailingSpaceNotAllowed => Get(nameof(ValidationErrorMessageAxisLeadingTrailingSpaceNotAllowed));
        public static string ValidationErrorMessageMustBeWithinRange => Get(nameof(ValidationErrorMessageMustBeWithinRange));
        public static string ValidationErrorMessageTimeWithinRecordingTime => Get(nameof(ValidationErrorMessageTimeWithinRecordingTime));
        public static string ValidationErrorMessageValueIsRequired => Get(nameof(ValidationErrorMessageValueIsRequired));
        public static string VideoStreamsConsumingTooMuchMemory_ErrorMessage => Get(nameof(VideoStreamsConsumingTooMuchMemory_ErrorMessage));
    }
}
