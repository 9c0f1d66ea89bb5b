/*
 * Pairs a uint command code with a byte payload, both fixed at construction.
 */
namespace DramevanPlayer.Feed
{
    public sealed class Message
    {
        private uint _cmd;
        private byte[] _payload;

        public Message(uint cmd, byte[] payload)
        {
            _cmd = cmd;
            // The array is stored by reference, so changes made through the caller's array or
            // through Payload are visible to every holder of this Message.
            _payload = payload;
        }

        public uint Command
        {
            get
            {
                return _cmd;
            }
        }

        public byte[] Payload
        {
            get
            {
                return _payload;
            }
        }
    }
}
