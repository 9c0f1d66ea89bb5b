/*
 * Message object that carries a camera state value in its settable Status property.
 */
using Caliburn.Micro;
using DramevanPlayer.Model;

namespace DramevanPlayer.Messages
{
    public class CameraStatusMessage : MessageBase
    {
        public CameraStates Status
        {
            get;
            set;
        }
    }
}
