namespace NetDataLib
{
    /// <summary>The client's side of the data the simulator sends.</summary>
    public class ClientFacade
    {
        private static readonly ClientFacade instance = new ClientFacade();

        public static ClientFacade sGet()
        {
            return instance;
        }

        /// <summary>The kinds of content (a bit mask) the client takes from the simulator.</summary>
        public int ReceiveContentFilter { get; private set; }

        public void SetReceiveContentFilter(int filter)
        {
            ReceiveContentFilter = filter;
        }

        public void SetReceiveContentFilter(uint filter)
        {
            SetReceiveContentFilter((int)filter);
        }
    }
}
