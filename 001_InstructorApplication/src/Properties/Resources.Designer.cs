namespace InstructorApplication.Properties
{
    /// <summary>The console's texts and pictures (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("InstructorApplication.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string TitlePauseText => ResourceManager.GetString("TitlePauseText", Culture);
        internal static string Virtual => ResourceManager.GetString("Virtual", Culture);
        internal static string MessageBoxLib_Loading => ResourceManager.GetString("MessageBoxLib_Loading", Culture);
        internal static string MessageBoxLib_ShowDisabledMessagesAgain => ResourceManager.GetString("MessageBoxLib_ShowDisabledMessagesAgain", Culture);
        internal static string MessageBoxLib_EditedStatesNotSaved => ResourceManager.GetString("MessageBoxLib_EditedStatesNotSaved", Culture);
        internal static string MessageBoxLib_EditedStatesNotSavedTitle => ResourceManager.GetString("MessageBoxLib_EditedStatesNotSavedTitle", Culture);
        internal static string MessageBoxLib_EditedStatesNotSavedButton => ResourceManager.GetString("MessageBoxLib_EditedStatesNotSavedButton", Culture);
        internal static string MessageBoxLib_EditedStatesNotSavedCancel => ResourceManager.GetString("MessageBoxLib_EditedStatesNotSavedCancel", Culture);
        internal static string MessageBoxLib_StartNewSessionWithoutGoingToDebrief => ResourceManager.GetString("MessageBoxLib_StartNewSessionWithoutGoingToDebrief", Culture);
        internal static string MessageBoxLib_StartNewSessionWithoutGoingToDebriefTitle => ResourceManager.GetString("MessageBoxLib_StartNewSessionWithoutGoingToDebriefTitle", Culture);
        internal static string MessageBoxLib_StartNewSessionWithoutGoingToDebriefButton => ResourceManager.GetString("MessageBoxLib_StartNewSessionWithoutGoingToDebriefButton", Culture);
        internal static string MessageBoxLib_StartNewSessionWithoutGoingToDebriefCancel => ResourceManager.GetString("MessageBoxLib_StartNewSessionWithoutGoingToDebriefCancel", Culture);
        internal static string MessageBoxLib_QuitWithoutGoingToDebrief => ResourceManager.GetString("MessageBoxLib_QuitWithoutGoingToDebrief", Culture);
        internal static string MessageBoxLib_QuitWithoutGoingToDebriefTitle => ResourceManager.GetString("MessageBoxLib_QuitWithoutGoingToDebriefTitle", Culture);
        internal static string MessageBoxLib_QuitWithoutGoingToDebriefButton => ResourceManager.GetString("MessageBoxLib_QuitWithoutGoingToDebriefButton", Culture);
        internal static string MessageBoxLib_QuitWithoutGoingToDebriefCancel => ResourceManager.GetString("MessageBoxLib_QuitWithoutGoingToDebriefCancel", Culture);
        internal static string RestartSession_Title => ResourceManager.GetString("RestartSession_Title", Culture);
        internal static string RestartSession_Text => ResourceManager.GetString("RestartSession_Text", Culture);
        internal static string RestartSession_Button => ResourceManager.GetString("RestartSession_Button", Culture);
        internal static string RestartSession_Cancel => ResourceManager.GetString("RestartSession_Cancel", Culture);
        internal static string OtherInstructorApplicationsConnected => ResourceManager.GetString("OtherInstructorApplicationsConnected", Culture);
        internal static string EndSessionQuestion => ResourceManager.GetString("EndSessionQuestion", Culture);
        internal static string DebriefingFailed => ResourceManager.GetString("DebriefingFailed", Culture);
        internal static string DebriefingFailed_Local => ResourceManager.GetString("DebriefingFailed_Local", Culture);
        internal static string DebriefingMissing => ResourceManager.GetString("DebriefingMissing", Culture);
        internal static string DebriefingMissing_Local => ResourceManager.GetString("DebriefingMissing_Local", Culture);
        internal static string DebriefingMissing_LocalFallback_Tooltip => ResourceManager.GetString("DebriefingMissing_LocalFallback_Tooltip", Culture);
        internal static string DebriefingMissing_Retry_Tooltip => ResourceManager.GetString("DebriefingMissing_Retry_Tooltip", Culture);
        internal static string Debriefing_LocalFallback_Text => ResourceManager.GetString("Debriefing_LocalFallback_Text", Culture);
        internal static string Debriefing_LocalFallbackRestart_Text => ResourceManager.GetString("Debriefing_LocalFallbackRestart_Text", Culture);
        internal static string Debriefing_Retry_Text => ResourceManager.GetString("Debriefing_Retry_Text", Culture);
        internal static string Debriefing_Retry_Debrief_Text => ResourceManager.GetString("Debriefing_Retry_Debrief_Text", Culture);
        internal static string Debriefing_Retry_Debrief_Tooltip => ResourceManager.GetString("Debriefing_Retry_Debrief_Tooltip", Culture);
        internal static string LaunchLocalSessionViewerText => ResourceManager.GetString("LaunchLocalSessionViewerText", Culture);
        internal static string LaunchLocalSessionViewerTitle => ResourceManager.GetString("LaunchLocalSessionViewerTitle", Culture);
        internal static string LocalDebriefingSystemCannotBeLaunched => ResourceManager.GetString("LocalDebriefingSystemCannotBeLaunched", Culture);
        internal static string PaneName_EventsView => ResourceManager.GetString("PaneName_EventsView", Culture);
        internal static string PaneName_ThemeControl => ResourceManager.GetString("PaneName_ThemeControl", Culture);
        internal static string PaneName_SessionControl => ResourceManager.GetString("PaneName_SessionControl", Culture);
        internal static string PaneName_ManikinStatus => ResourceManager.GetString("PaneName_ManikinStatus", Culture);
        internal static global::System.Drawing.Bitmap DialogBackground => (global::System.Drawing.Bitmap)ResourceManager.GetObject("DialogBackground", Culture);
    }
}
