/*
 * Wraps a WCF duplex channel so that outgoing messages go through the asynchronous Begin/End pair
 * and the server's callbacks become .NET events. A private callback object is built before the
 * base constructor runs, so it can be handed to the InstanceContext. It is then linked back to the
 * client once the base has been constructed. A failed send is never thrown to the caller: whether
 * the call starts or fails, its outcome reaches listeners through the same completion event.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DramevanPlayer.LiveDataService
{
    public class SendToClientReceivedEventArgs : EventArgs
    {
        public SendToClientReceivedEventArgs(DuplexMessage msg) { this.msg = msg; }
        public DuplexMessage msg { get; }
    }

    /// <summary>
    /// The client of the live data service's duplex contract: messages go to the server with
    /// SendToServiceAsync; the server's SendToClient callbacks arrive as SendToClientReceived.
    /// </summary>
    public class DuplexServiceClient : DuplexClientBase<DuplexService>
    {
        private class Callback : DuplexServiceCallback
        {
            /// <summary>
            /// Assigned in the private constructor after the base constructor has run, because
            /// `this` cannot be passed in a constructor initializer.
            /// </summary>
            internal DuplexServiceClient Owner;
            public void SendToClient(DuplexMessage msg) { Owner.SendToClientReceived?.Invoke(Owner, new SendToClientReceivedEventArgs(msg)); }
        }

        /// <summary>
        /// Chains through the private constructor so that the same Callback instance goes into the
        /// InstanceContext and later gets its Owner.
        /// </summary>
        public DuplexServiceClient(Binding binding, EndpointAddress remoteAddress) : this(new Callback(), binding, remoteAddress) { }

        private DuplexServiceClient(Callback callback, Binding binding, EndpointAddress remoteAddress)
            : base(new InstanceContext(callback), binding, remoteAddress)
        {
            callback.Owner = this;
        }

        public event EventHandler<SendToClientReceivedEventArgs> SendToClientReceived;
        public event EventHandler<AsyncCompletedEventArgs> SendToServiceCompleted;

        /// <summary>Sends the message; the outcome (with the error, if any) comes as SendToServiceCompleted.</summary>
        public void SendToServiceAsync(DuplexMessage msg)
        {
            try
            {
                // The completion event is raised from whichever thread runs this callback, which
                // need not be the caller's thread.
                Channel.BeginSendToService(msg, ar =>
                {
                    Exception error = null;
                    // EndSendToService rethrows any fault of the call; it is caught and passed on
                    // as the event's Error, with Cancelled false and no user state.
                    try { Channel.EndSendToService(ar); } catch (Exception ex) { error = ex; }
                    SendToServiceCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, false, null));
                }, null);
            }
            catch (Exception ex)
            {
                // Begin can also throw before anything is sent; that failure is reported the same
                // way as a failed send.
                SendToServiceCompleted?.Invoke(this, new AsyncCompletedEventArgs(ex, false, null));
            }
        }
    }
}
