/*
 * Message object that carries a chosen Layout in its settable Layout property.
 */
using Caliburn.Micro;
using DramevanPlayer.Model;

namespace DramevanPlayer.Messages
{
    public class ChangeViewerLayoutMessage : MessageBase
    {
        public Layout Layout
        {
            get;
            set;
        }
    }
}
