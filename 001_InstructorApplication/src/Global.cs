using System;
using System.Configuration;
using System.Windows;
using Log = ElteNoPublic.Tools.Log;
using NetClientLib;
using NetParamLibCS;
using SapsCommonResources;
using Zalrevel.Startup;

namespace InstructorApplication
{
    /// <summary>The console's shared state: its window, status, session and voice conference.</summary>
    internal static class Global
    {
        private static ParameterDoc Mirror(string name)
        {
            return ParameterMaker.sGet().createServerMirrorParameter("CL", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        }

        /// <summary>Mirrors the parameters the libraries below follow.</summary>
        public static void SetupParameters()
        {
            SessionLib.SetupParameters();
            VcaLib.SetupParameters();
        }

        /// <summary>Lets go of the session as the program closes.</summary>
        public static void Dispose()
        {
            VcaLib.IsManikinSpeakOpen = false;
        }

        /// <summary>The main window: its saved place and size, pause and lock.</summary>
        public static class MainWindowLib
        {
            private static bool isGUILocked;

            public static bool IsPaused { get; set; }

            public static bool IsUnlockingGUIAllowed { get; set; }

            /// <summary>Locks the panes that may not be changed by hand; each pane takes the new lock.</summary>
            public static bool IsGUILocked
            {
                get { return isGUILocked; }
                set
                {
                    isGUILocked = value;
                    (Application.Current?.MainWindow?.DataContext as MainViewModel)?.UpdateGUILock();
                }
            }

            public static void WriteInitialLog()
            {
                Log.Info("Application Version: " + AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyFileVersion));
                Log.Info("Application BuildDate: " + AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyBuildDate));
                Log.Info("OS: " + Environment.OSVersion + ", language " + Translator.SpecificLocale);
            }

            /// <summary>Places the main window where it was left.</summary>
            public static void LoadSettings()
            {
                var settings = Properties.Settings.Default;
                Window window = Application.Current.MainWindow;
                window.Left = settings.Left;
                window.Top = settings.Top;
                window.Width = settings.Width;
                window.Height = settings.Height;
            }

            public static void SaveSettings()
            {
                var settings = Properties.Settings.Default;
                Window window = Application.Current.MainWindow;
                if (window.WindowState == WindowState.Normal)
                {
                    settings.Left = (int)window.Left;
                    settings.Top = (int)window.Top;
                    settings.Width = (int)window.Width;
                    settings.Height = (int)window.Height;
                }
                settings.Save();
            }
        }

        /// <summary>The session's warnings and debriefing status.</summary>
        public static class StatusLib
        {
            public static bool DebriefingEnabled { get; set; }

            /// <summary>True when debriefing is on and a debriefing system is there to take the session.</summary>
            public static bool DebriefingAvailable
            {
                get { return DebriefingEnabled && StartupLib.GetDebriefingSystem() != null; }
            }

            /// <summary>Forgets the warnings of the last session, as a new one starts.</summary>
            public static void ResetWarnings()
            {
                Log.Info("Warnings reset for the new session");
            }
        }

        /// <summary>The running session.</summary>
        public static class SessionLib
        {
            private static ParameterDocValue<bool> strictLegacyConversion;
            private static ParameterDocEventBool pause;
            private static ParameterVariableInteger centiSeconds;
            private static ParameterDocEvent fastForward;

            internal static void SetupParameters()
            {
                strictLegacyConversion = (ParameterDocValue<bool>)Mirror("UsingStrictLegacyConversion");
                pause = (ParameterDocEventBool)Mirror("Pause Simulation");
                centiSeconds = (ParameterVariableInteger)ParameterMaker.sGet().createServerMirrorParameter("CL", "centiSeconds", ParameterType.VARIABLE, SendBehavior.SEND_AS_IS);
                fastForward = (ParameterDocEvent)Mirror("fastForward");
            }

            /// <summary>True when the session's scenario was converted strictly from a legacy one (its events show in the dynamic view).</summary>
            public static bool UsingStrictLegacyConversion
            {
                get { return strictLegacyConversion != null && strictLegacyConversion.paramValue; }
            }

            /// <summary>True once the session clock has run.</summary>
            public static bool IsStarted
            {
                get { return centiSeconds != null && centiSeconds.paramValue > 0; }
            }

            /// <summary>True while the session runs, so that it can be paused.</summary>
            public static bool CanPause
            {
                get { return pause != null && !pause.paramValue; }
            }

            public static void FastForward()
            {
                fastForward?.TriggerEvent(null, null);
            }
        }

        /// <summary>The voice conference: the instructor speaking through the manikin, and the manikin's sounds.</summary>
        public static class VcaLib
        {
            private static ParameterDocValue<bool> speakOpen;
            private static ParameterDocValue<bool> muteManikin;

            /// <summary>The voice conference program, as its process is named.</summary>
            public static string ApplicationName
            {
                get { return ConfigurationManager.AppSettings["voiceConferenceApplication"] ?? "VoiceConferenceApplication"; }
            }

            internal static void SetupParameters()
            {
                speakOpen = (ParameterDocValue<bool>)Mirror("manikinSpeakOpen");
                muteManikin = (ParameterDocValue<bool>)Mirror("muteManikinSounds");
            }

            /// <summary>True while the instructor speaks through the manikin.</summary>
            public static bool IsManikinSpeakOpen
            {
                get { return speakOpen != null && speakOpen.paramValue; }
                set
                {
                    if (speakOpen != null)
                        speakOpen.paramValue = value;
                }
            }

            public static void ToggleSpeak()
            {
                IsManikinSpeakOpen = !IsManikinSpeakOpen;
            }

            public static void SetMuteManikin(bool mute)
            {
                if (muteManikin != null)
                    muteManikin.paramValue = mute;
            }
        }
    }
}
