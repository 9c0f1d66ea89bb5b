/*
 * Wraps a ManikinStatus view as a pane with content id "ManikinStatus", forwarding parameter setup
 * and shutdown to the shared Manikin_PC_StatusManager instance. Pausing disables the view, and the
 * GUI lock is always cleared.
 */
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using ElteNoWPF;
using ElteNoWPF.Manikin_PC_Status;
using NetClientLib;
namespace InstructorApplication
{
    class ManikinStatusPane : PaneBase, IParameterContainer, IPaneContent
    {
        ManikinStatus content;
        public object Content { get { return content; } }

        public ManikinStatusPane()
        {
            content = new ManikinStatus();

            // The ContentId setter looks up the translated pane title and throws if none exists.
            ContentId = "ManikinStatus";
            // Lets the view flag the pane for attention through the base handler.
            if (content is INeedAttentionInterface)
                (content as INeedAttentionInterface).NeedAttention += NeedAttentionEventHandler;
        }

        public void ConnectionObtained(NetClientLib.INetClient con)
        {
            //Intentionally blank
        }

        public void SetupParameters()
        {
            Manikin_PC_StatusManager.Instance.SetupParameters();
        }

        public void SetPaused(bool paused)
        {
            content.IsEnabled = !paused;
        }

        public void PrepareToClose()
        {
            ElteNoWPF.Manikin_PC_Status.Manikin_PC_StatusManager.Instance.StopClientInfoPoll();
        }

        public void UpdateGUIFromCapabilities()
        {
        }

        public override void UpdateGUILock()
        {
            IsGUILocked = false;
        }

    }
}
