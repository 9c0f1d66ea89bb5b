/*
 * Builds the main window's four panes (events, theme control, session control and manikin status)
 * and keeps them in one list, which every forwarding method walks to pass on the session's
 * changes: start, readiness, pause, language, capabilities, GUI lock and closing. Setup must run
 * before InitializeControls. InitializeControls registers the panes that are parameter containers
 * with StartupLib, and it does so only once. The events pane gets most of the forwarded calls, and
 * its visibility is passed on as IsEventViewVisible.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElteNoPublic.Tools;
using NetParamLibCS;
using NetClientLib;
using Zalrevel.Startup;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;

namespace InstructorApplication
{
    /// <summary>
    /// Creates the panes of the main window (events, theme control, session control, manikin
    /// status), hands them the connection and parameters, and forwards the session's changes to them.
    /// </summary>
    internal class PaneManager : PropertyChangedBase
    {
        /// <summary>
        /// Filled once by Setup, in order: events, theme control, session control, manikin status.
        /// Containers filters this list to the panes that implement IParameterContainer.
        /// </summary>
        private readonly List<PaneBase> panes = new List<PaneBase>();
        private EventsViewPane eventsView;
        private ThemeControlPane themeControl;
        private bool controlsInitialized;
        private WarningManager warningManager;

        /// <summary>The view of the common actions and its order.</summary>
        public class CommonActions
        {
            public enum ViewEnum
            {
                Numbered,
                Alphabetical,
                Custom
            }

            public ViewEnum View { get; private set; }

            public void activate123View()
            {
                View = ViewEnum.Numbered;
            }

            public void activateABCView()
            {
                View = ViewEnum.Alphabetical;
            }

            public void activateCustomView()
            {
                View = ViewEnum.Custom;
            }
        }

        /// <summary>The alarms the panes raise about the manikin.</summary>
        public class WarningManager
        {
            /// <summary>
            /// The mirror is created when a WarningManager is constructed, which
            /// InitializeWarningManager does at most once.
            /// </summary>
            private readonly ParameterDocValue<bool> compressorLeakage = (ParameterDocValue<bool>)ParameterMaker.sGet().createServerMirrorParameter("CL", "compressorLeakage", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);

            /// <summary>Shows the compressor leakage alarm when the simulator has raised it.</summary>
            public void ShowCompressorLeakageAlarmIfTriggered()
            {
                // Reads the mirrored value at the time of the call, so each call while the flag is
                // true shows another modal box.
                if (compressorLeakage.paramValue)
                    MessageBox.Show(NetParamLibCS.CultureConverter.translate("The manikin's compressor leaks. Check the air hoses and connections."));
            }
        }

        public CommonActions CommonActionsList { get; } = new CommonActions();

        public bool IsEventViewVisible
        {
            get { return eventsView != null && eventsView.IsVisible; }
        }

        private IEnumerable<IParameterContainer> Containers
        {
            get { return panes.OfType<IParameterContainer>(); }
        }

        public void Setup(Form owner)
        {
            // The panes show their view models through ElteNoWPF's data templates.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(ElteNoWPF.WindowManager.Views);
            eventsView = new EventsViewPane();
            themeControl = new ThemeControlPane();
            panes.Add(eventsView);
            panes.Add(themeControl);
            panes.Add(new SessionControlPane());
            panes.Add(new ManikinStatusPane());
            foreach (PaneBase pane in panes)
            {
                // Both mode bits are set, so GetPanes never drops these panes by mode; only lack
                // of manikin support can leave one out.
                pane.Supported = SessionModeEnum.PatientCase | SessionModeEnum.Scenario;
                pane.IsVisible = true;
            }
            // Relays the events pane's own visibility change, so bindings on IsEventViewVisible
            // refresh.
            eventsView.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsVisible")
                    NotifyPropertyChanged("IsEventViewVisible");
            };
        }

        /// <summary>Lets the panes take each connection and mirror their parameters with the others (once).</summary>
        public void InitializeControls()
        {
            // If this runs before Setup, the list is still empty, nothing is registered, and later
            // calls return here without registering.
            if (controlsInitialized)
                return;
            controlsInitialized = true;
            foreach (IParameterContainer pane in Containers)
            {
                StartupLib.AddConnectionEstablished(pane.ConnectionObtained);
                StartupLib.AddParameterInitialiser(pane.SetupParameters);
            }
        }

        public void InitializeWarningManager()
        {
            if (warningManager == null)
                warningManager = new WarningManager();
        }

        public WarningManager GetWarningManager()
        {
            InitializeWarningManager();
            return warningManager;
        }

        /// <summary>The panes of the session mode that the manikin supports.</summary>
        public IEnumerable<PaneBase> GetPanes(bool patientCaseMode, ManikinNameEnum manikin)
        {
            SessionModeEnum mode = patientCaseMode ? SessionModeEnum.PatientCase : SessionModeEnum.Scenario;
            // For example, patientCaseMode true gives PatientCase, and a pane with
            // PatientCase|Scenario passes because the AND is nonzero. ToList returns a snapshot,
            // not a live view.
            return panes.Where(p => (p.Supported & mode) != 0 && p.IsManikinSupported(manikin)).ToList();
        }

        public void SessionStarting()
        {
            eventsView?.SessionStarting();
        }

        public void SessionChanged()
        {
            themeControl?.SessionReadyToStart();
        }

        /// <summary>The session log shows in the events pane, which reloads it with the events.</summary>
        public void ReloadLog()
        {
            // Does the same as ReloadEvents.
            eventsView?.ReloadEvents();
        }

        public void ReloadEvents()
        {
            eventsView?.ReloadEvents();
        }

        public void LanguageUpdated()
        {
            eventsView?.LanguageUpdated();
        }

        public void SetPaused(bool paused)
        {
            foreach (IParameterContainer pane in Containers)
                pane.SetPaused(paused);
        }

        public void SetIsPatientCaseMode(bool patientCaseMode)
        {
            // Only raises a change notice named Panes; the mode itself is not kept here.
            NotifyPropertyChanged("Panes");
        }

        /// <summary>The panes are paused while the link box or manikin is gone.</summary>
        public void SetLinkboxDisconnected(bool disconnected)
        {
            // A disconnect pauses the panes whatever the pause state. On reconnect they resume
            // only if the instructor has not paused: disconnected false with IsPaused true keeps
            // them paused.
            SetPaused(disconnected || Global.MainWindowLib.IsPaused);
        }

        public void SetDynamicEventView(bool dynamic)
        {
            eventsView?.SetDynamicEventView(dynamic);
        }

        public void UpdateGUIFromCapabilities()
        {
            foreach (IParameterContainer pane in Containers)
                pane.UpdateGUIFromCapabilities();
        }

        public void UpdateGUILock()
        {
            // Walks every pane, not only the parameter containers, because UpdateGUILock is
            // defined on PaneBase.
            foreach (PaneBase pane in panes)
                pane.UpdateGUILock();
        }

        public void PrepareToClose()
        {
            foreach (IParameterContainer pane in Containers)
                pane.PrepareToClose();
        }
    }
}
