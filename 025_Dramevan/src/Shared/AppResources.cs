/*
 * Looks up the site's localized texts by key from resources embedded in this assembly. The
 * resource manager is built on first use and kept in a static field. Every text property passes
 * its own name, through nameof, to Get, which asks that manager for the string in the shared
 * Culture. Nothing is cached here per text, so each property read does a fresh lookup and sees any
 * change made to Culture since. No call order is needed, because the first property read builds
 * the manager.
 */
using System.Globalization;
using System.Resources;

namespace Dramevan.Shared
{
    /// <summary>The site's texts (AppResources.resx, embedded as Dramevan.Shared.AppResources.resources), in the culture set here.</summary>
    public class AppResources
    {
        /// <summary>
        /// Stays null until the ResourceManager property is first read; nothing else in this class
        /// assigns it.
        /// </summary>
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Builds the manager on first read with ?? and takes no lock, so two threads reading it
        /// first at the same moment can each build one, and the later assignment is the one kept.
        /// The base name must match the embedded resources' name without its .resources ending, and
        /// the lookup searches only this class's own assembly. If no resources are found under that
        /// name, a lookup throws MissingManifestResourceException rather than returning null.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Dramevan.Shared.AppResources", typeof(AppResources).Assembly));

        /// <summary>
        /// Static, so one value serves every thread and every caller, and setting it switches the
        /// language of all later reads at once. Its initializer runs once, when the type is first
        /// used, and takes the UI culture of the thread doing so. Later changes to any thread's
        /// CurrentUICulture are not seen here. If it is set to null, ResourceManager uses the
        /// calling thread's CurrentUICulture for each lookup instead.
        /// </summary>
        public static CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Resolves the key in Culture, falling back through parent cultures to the neutral
        /// resources, so for fr-CA the lookup tries fr-CA, then fr, then the neutral set. Returns
        /// null when no set on that path holds the key. The text comes back as stored, with no
        /// formatting applied here, and keys are matched by exact case.
        /// </summary>
        private static string Get(string key) => ResourceManager.GetString(key, Culture);

        /// <summary>
        /// Each property passes nameof of itself, so the key is the property's own name: this one
        /// asks for About_LGPLFFMpegText. Renaming a property therefore renames the key it reads.
        /// The resx entry must be renamed with it, or the property returns null.
        /// </summary>
        public static string About_LGPLFFMpegText => Get(nameof(About_LGPLFFMpegText));
        public static string About_LGPLLive555Text => Get(nameof(About_LGPLLive555Text));
        public static string About_LGPLShareZipLibraryText => Get(nameof(About_LGPLShareZipLibraryText));
        /// <summary>
        /// These texts, like all the rest, are read anew on each access, so a caller that stores
        /// one keeps the language that was in force when it read it.
        /// </summary>
        public static string Account_DefaultErrorMessage => Get(nameof(Account_DefaultErrorMessage));
        public static string Account_DuplicateEmailErrorMessage => Get(nameof(Account_DuplicateEmailErrorMessage));
        public static string Account_DuplicateUserNameErrorMessage => Get(nameof(Account_DuplicateUserNameErrorMessage));
        public static string Account_InvalidAnswerErrorMessage => Get(nameof(Account_InvalidAnswerErrorMessage));
        public static string Account_InvalidPasswordErrorMessage => Get(nameof(Account_InvalidPasswordErrorMessage));
        public static string Account_InvalidQuestionErrorMessage => Get(nameof(Account_InvalidQuestionErrorMessage));
        public static string Account_InvalidUserNameErrorMessage => Get(nameof(Account_InvalidUserNameErrorMessage));
        public static string Account_OneAdminUserDeleteWarningMessage => Get(nameof(Account_OneAdminUserDeleteWarningMessage));
        public static string Account_OneAdminUserUpdateWarningMessage => Get(nameof(Account_OneAdminUserUpdateWarningMessage));
        public static string Account_PasswordNotChanged => Get(nameof(Account_PasswordNotChanged));
        public static string Account_PasswordResetMailBodyText => Get(nameof(Account_PasswordResetMailBodyText));
        public static string Account_PasswordResetMailErrorText => Get(nameof(Account_PasswordResetMailErrorText));
        public static string Account_PasswordResetMailSubject => Get(nameof(Account_PasswordResetMailSubject));
        public static string Account_ProviderErrorErrorMessage => Get(nameof(Account_ProviderErrorErrorMessage));
        public static string Account_UserNameOrPasswordIncorrect => Get(nameof(Account_UserNameOrPasswordIncorrect));
        public static string Account_UserRejectedErrorMessage => Get(nameof(Account_UserRejectedErrorMessage));
        /// <summary>
        /// Names without an underscore prefix are keys all the same. The order of the properties is
        /// alphabetical and has no effect on lookup.
        /// </summary>
        public static string BonjourException => Get(nameof(BonjourException));
        public static string BonjourFailedToStart => Get(nameof(BonjourFailedToStart));
        public static string BonjourIsStopped => Get(nameof(BonjourIsStopped));
        public static string BonjourNotInstalled => Get(nameof(BonjourNotInstalled));
        public static string BonjourService => Get(nameof(BonjourService));
        public static string CleanupHandler_CleanupSimulationsErrorMessage => Get(nameof(CleanupHandler_CleanupSimulationsErrorMessage));
        public static string CleanupHandler_DeleteFilesErrorMessage => Get(nameof(CleanupHandler_DeleteFilesErrorMessage));
        public static string CleanupHandler_DeleteRecordingsErrorMessage => Get(nameof(CleanupHandler_DeleteRecordingsErrorMessage));
        public static string Configuration_WorkingDirectoryNotFoundErrorMessage => Get(nameof(Configuration_WorkingDirectoryNotFoundErrorMessage));
        public static string Configuration_WorkingDirectoryWhileRecordingErrorMessage => Get(nameof(Configuration_WorkingDirectoryWhileRecordingErrorMessage));
        public static string DebriefViewerService_OnSimulationActivityErrorMessage => Get(nameof(DebriefViewerService_OnSimulationActivityErrorMessage));
        public static string DebriefViewer_CouldNotFindCatalogErrorMessage => Get(nameof(DebriefViewer_CouldNotFindCatalogErrorMessage));
        public static string DeviceController_DevicesIdenticalMessage => Get(nameof(DeviceController_DevicesIdenticalMessage));
        public static string Device_CannotActivateMoreThanANumberOfCameras => Get(nameof(Device_CannotActivateMoreThanANumberOfCameras));
        /// <summary>
        /// This key is looked up with exactly the spelling of the property name, so the resource
        /// entry must carry the same spelling.
        /// </summary>
        public static string Device_CannotAddEquipmentErrorMeassage => Get(nameof(Device_CannotAddEquipmentErrorMeassage));
        public static string Device_CannotDeleteWhileRecordingMessage => Get(nameof(Device_CannotDeleteWhileRecordingMessage));
        public static string Device_DeviceCannotBeRemovedMessage => Get(nameof(Device_DeviceCannotBeRemovedMessage));
        public static string DramevanWebService_CouldNotFindPathErrorMessage => Get(nameof(DramevanWebService_CouldNotFindPathErrorMessage));
        public static string DramevanWebService_CouldNotFindProcessErrorMessage => Get(nameof(DramevanWebService_CouldNotFindProcessErrorMessage));
        public static string DramevanWebService_UnknownCommandErrorMessage => Get(nameof(DramevanWebService_UnknownCommandErrorMessage));
        /// <summary>
        /// The lowercase ending of this name is part of the key. Since lookups are case-sensitive,
        /// an entry spelled with a different case would not be found, and this property would
        /// return null.
        /// </summary>
        public static string DrugEventAppearanceViewModel_dose => Get(nameof(DrugEventAppearanceViewModel_dose));
        public static string GraphStream_ConnectingToStreamErrorMessage => Get(nameof(GraphStream_ConnectingToStreamErrorMessage));
        public static string GraphStream_DeviceNotFoundErrorMessage => Get(nameof(GraphStream_DeviceNotFoundErrorMessage));
        public static string GraphStream_MediaSourceErrorMessage => Get(nameof(GraphStream_MediaSourceErrorMessage));
        public static string GraphStream_MediaSourceInitializationFailedErrorMessage => Get(nameof(GraphStream_MediaSourceInitializationFailedErrorMessage));
        public static string GraphStream_MediaSourceNotReadyErrorMessage => Get(nameof(GraphStream_MediaSourceNotReadyErrorMessage));
        public static string GraphStream_MediaSourceNullErrorMessage => Get(nameof(GraphStream_MediaSourceNullErrorMessage));
        public static string GraphStream_NoGraphAvailableErrorMessage => Get(nameof(GraphStream_NoGraphAvailableErrorMessage));
        public static string GraphStream_OpeningStreamErrorMessage => Get(nameof(GraphStream_OpeningStreamErrorMessage));
        public static string License_LicenseKeyActivatedOtherPCMessage => Get(nameof(License_LicenseKeyActivatedOtherPCMessage));
        public static string License_LicenseKeyInvalidMessage => Get(nameof(License_LicenseKeyInvalidMessage));
        public static string License_NoLicenseSpecifiedMessage => Get(nameof(License_NoLicenseSpecifiedMessage));
        public static string License_NotAKeyMessage => Get(nameof(License_NotAKeyMessage));
        public static string License_NotAVideoKeyMessage => Get(nameof(License_NotAVideoKeyMessage));
        public static string License_PCChangedHardwareMessage => Get(nameof(License_PCChangedHardwareMessage));
        public static string License_PCChangedOSMessage => Get(nameof(License_PCChangedOSMessage));
        public static string License_UnableToAddLicenseMessage => Get(nameof(License_UnableToAddLicenseMessage));
        public static string LiveDataService_FailedToLoadGraphsErrorMessage => Get(nameof(LiveDataService_FailedToLoadGraphsErrorMessage));
        public static string LogController_IllegalFileNameErrorMessage => Get(nameof(LogController_IllegalFileNameErrorMessage));
        public static string LogController_UnableToFindErrorMessage => Get(nameof(LogController_UnableToFindErrorMessage));
        public static string LogController_UnableToLoadErrorMessage => Get(nameof(LogController_UnableToLoadErrorMessage));
        public static string LogFileCreatedCommentText => Get(nameof(LogFileCreatedCommentText));
        public static string LogFileInstructionCommentText => Get(nameof(LogFileInstructionCommentText));
        public static string LogViewInformationFieldClassName => Get(nameof(LogViewInformationFieldClassName));
        public static string LogViewInformationFieldCourseName => Get(nameof(LogViewInformationFieldCourseName));
        public static string LogViewInformationFieldDebriefingSystemName => Get(nameof(LogViewInformationFieldDebriefingSystemName));
        public static string LogViewInformationFieldInstructors => Get(nameof(LogViewInformationFieldInstructors));
        public static string LogViewInformationFieldManikinType => Get(nameof(LogViewInformationFieldManikinType));
        public static string LogViewInformationFieldScenarioName => Get(nameof(LogViewInformationFieldScenarioName));
        public static string LogViewInformationFieldSimulationActivityName => Get(nameof(LogViewInformationFieldSimulationActivityName));
        public static string LogViewInformationFieldStudents => Get(nameof(LogViewInformationFieldStudents));
        public static string LogViewInformationFieldTimeAndDate => Get(nameof(LogViewInformationFieldTimeAndDate));
        public static string LogViewSimulationLogTabHeaderTitle => Get(nameof(LogViewSimulationLogTabHeaderTitle));
        public static string LogViewSummaryNotesHeaderTitle => Get(nameof(LogViewSummaryNotesHeaderTitle));
        public static string Log_ShowErrorMessage => Get(nameof(Log_ShowErrorMessage));
        public static string Notifications_CudaMissingActionNotificationMessage => Get(nameof(Notifications_CudaMissingActionNotificationMessage));
        public static string Notifications_CudaMissingNotificationMessage => Get(nameof(Notifications_CudaMissingNotificationMessage));
        public static string Notifications_LowDiskActionNotificationMessage => Get(nameof(Notifications_LowDiskActionNotificationMessage));
        /// <summary>
        /// The trailing 2 makes this its own key and its own entry, separate from the one above; it
        /// is not a second part of the same text.
        /// </summary>
        public static string Notifications_LowDiskActionNotificationMessage2 => Get(nameof(Notifications_LowDiskActionNotificationMessage2));
        public static string Notifications_NVidiaDriverActionNotificationMessage => Get(nameof(Notifications_NVidiaDriverActionNotificationMessage));
        public static string Notifications_NVidiaDriverTooOldNotificationMessage => Get(nameof(Notifications_NVidiaDriverTooOldNotificationMessage));
        public static string Notifications_RunningLowDiskSpaceNotificationMessage => Get(nameof(Notifications_RunningLowDiskSpaceNotificationMessage));
        public static string Preloader_LoadingText => Get(nameof(Preloader_LoadingText));
        public static string RecordingPausedCommentText => Get(nameof(RecordingPausedCommentText));
        public static string RecordingResumedCommentText => Get(nameof(RecordingResumedCommentText));
        public static string RecordingStartedCommentText => Get(nameof(RecordingStartedCommentText));
        public static string RecordingStoppedCommentText => Get(nameof(RecordingStoppedCommentText));
        public static string ServerSettings_DaysLabel => Get(nameof(ServerSettings_DaysLabel));
        public static string ServerSettings_DebriefingSystemName => Get(nameof(ServerSettings_DebriefingSystemName));
        public static string ServerSettings_DeleteDataThatIsOlderThan => Get(nameof(ServerSettings_DeleteDataThatIsOlderThan));
        public static string ServerSettings_DeleteTheOldestData => Get(nameof(ServerSettings_DeleteTheOldestData));
        public static string ServerSettings_EnableCommentsLabel => Get(nameof(ServerSettings_EnableCommentsLabel));
        public static string ServerSettings_EnableCudaLabel => Get(nameof(ServerSettings_EnableCudaLabel));
        public static string ServerSettings_LicenseAgreement => Get(nameof(ServerSettings_LicenseAgreement));
        public static string ServerSettings_NoNotificationsText => Get(nameof(ServerSettings_NoNotificationsText));
        public static string ServerSettings_PercentOfFreeSpaceOnDisk => Get(nameof(ServerSettings_PercentOfFreeSpaceOnDisk));
        public static string ServerSettings_SMTPServerLabel => Get(nameof(ServerSettings_SMTPServerLabel));
        public static string ServerSettings_WorkingDirectoryLabel => Get(nameof(ServerSettings_WorkingDirectoryLabel));
        public static string ShareLinkDescription => Get(nameof(ShareLinkDescription));
        public static string SimulationController_ExportDownloadErrorMessage => Get(nameof(SimulationController_ExportDownloadErrorMessage));
        public static string SimulationNoActiveSessionErrorMessage => Get(nameof(SimulationNoActiveSessionErrorMessage));
        public static string SimulationSearchAdvancedClass => Get(nameof(SimulationSearchAdvancedClass));
        public static string SimulationSearchAdvancedCourse => Get(nameof(SimulationSearchAdvancedCourse));
        public static string SimulationSearchAdvancedDebriefingSystemName => Get(nameof(SimulationSearchAdvancedDebriefingSystemName));
        public static string SimulationSearchAdvancedEndDate => Get(nameof(SimulationSearchAdvancedEndDate));
        public static string SimulationSearchAdvancedInstructor => Get(nameof(SimulationSearchAdvancedInstructor));
        public static string SimulationSearchAdvancedParticipant => Get(nameof(SimulationSearchAdvancedParticipant));
        public static string SimulationSearchAdvancedPatientSimulator => Get(nameof(SimulationSearchAdvancedPatientSimulator));
        public static string SimulationSearchAdvancedProtected => Get(nameof(SimulationSearchAdvancedProtected));
        public static string SimulationSearchAdvancedScenarioName => Get(nameof(SimulationSearchAdvancedScenarioName));
        public static string SimulationSearchAdvancedSimulationName => Get(nameof(SimulationSearchAdvancedSimulationName));
        public static string SimulationSearchAdvancedStartDate => Get(nameof(SimulationSearchAdvancedStartDate));
        public static string SimulationSearchAdvancedSummaryNotes => Get(nameof(SimulationSearchAdvancedSummaryNotes));
        public static string SimulationSessionIdDoesNotMatchErrorMessage => Get(nameof(SimulationSessionIdDoesNotMatchErrorMessage));
        public static string SiteConfiguration_RecordingDirectoryCannotBeCreatedErrorMessage => Get(nameof(SiteConfiguration_RecordingDirectoryCannotBeCreatedErrorMessage));
        public static string StorageReader_CannotPlaybackCompressedVideoErrorMessage => Get(nameof(StorageReader_CannotPlaybackCompressedVideoErrorMessage));
        public static string StorageReader_CannotPlaybackEncryptedVideoErrorMessage => Get(nameof(StorageReader_CannotPlaybackEncryptedVideoErrorMessage));
        /// <summary>
        /// As with every property here, nothing is read until a caller asks, so a missing entry
        /// shows only when this property is first used, not when the class loads.
        /// </summary>
        public static string StorageReader_VideoNotFoundErrorMessage => Get(nameof(StorageReader_VideoNotFoundErrorMessage));
    }
}
