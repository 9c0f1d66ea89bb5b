/*
 * A pane with ContentId "ThemeControl" that wraps one ThemeView_VM created in its constructor. It
 * forwards parameter setup, session-ready, pause and capability updates to that view model.
 */
using ElteNoWPF.ThemeView;
using NetClientLib;

namespace InstructorApplication
{
    class ThemeControlPane : PaneBase, IParameterContainer, IPaneContent
    {
        private ThemeView_VM content;

        public ThemeControlPane()
        {
            ContentId = "ThemeControl";
            content = new ThemeView_VM();
        }

        #region IParameterContainer Members

        public void ConnectionObtained(INetClient con)
        {
        }

        /// <summary>
        /// The view model's setup runs through its Base_VM type.
        /// </summary>
        public void SetupParameters()
        {
            ((ElteNoWPF.Base_VM)content).SetupParameters();
        }

        /// <summary>
        /// The same view model instance is returned for the pane's lifetime.
        /// </summary>
        public object Content => content;

        public void SessionReadyToStart()
        {
            content.SessionReadyToStart();
        }

        public void SetPaused(bool paused)
        {
            content.PauseChanged(paused);
        }

        /// <summary>
        /// Closing needs no work in this pane.
        /// </summary>
        public void PrepareToClose() { }

        public void UpdateGUIFromCapabilities()
        {
            content.UpdateGUIFromCapabilities();
        }
        #endregion
    }
}
