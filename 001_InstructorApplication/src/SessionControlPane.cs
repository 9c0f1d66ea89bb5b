/*
 * A docked pane with ContentId "SessionControl" that exposes a bindable pause flag and a localized
 * pause title. SetPaused is the only interface member here that does anything; the others are
 * empty.
 */
using System.Windows;

namespace InstructorApplication
{
    class SessionControlPane : PaneBase, IParameterContainer
    {
        public bool IsPaused
        {
            get => _isPaused;
            set
            {
                // Change notification is raised on every assignment, even when the value is
                // unchanged.
                _isPaused = value;
                NotifyPropertyChanged(nameof(IsPaused));
            }
        }

        public string PauseText => Properties.Resources.TitlePauseText;

        private bool _isPaused;

        public SessionControlPane()
        {
            ContentId = "SessionControl";
        }

        public void ConnectionObtained(NetClientLib.INetClient con)
        {
        }

        public void SetupParameters()
        {
        }

        public void SetPaused(bool paused)
        {
            IsPaused = paused;
        }

        public void PrepareToClose()
        {
        }

        public void UpdateGUIFromCapabilities()
        {
        }

        /// <summary>
        /// This pane always reports itself as unlocked.
        /// </summary>
        public override void UpdateGUILock()
        {
            IsGUILocked = false;
        }
    }
}
