/*
 * Keeps a polling-duplex WCF client to the LiveDataService endpoint and turns server-pushed
 * messages into events and Rx observables. The constructor builds the binding and client and
 * attaches two lasting handlers: one raises UpdateHtml, and the other republishes pushed errors on
 * the event aggregator. The observable properties stay null until Connect assigns them, so Connect
 * must run before they are subscribed to; it then sends ConnectMessage. Each observable attaches
 * its own handler per subscriber. Four of them read different fields of the same
 * ServerStatusMessage.
 */
using System;
using System.Collections.Generic;
using DramevanPlayer.LiveDataService;
using System.ServiceModel.Channels;
using System.ServiceModel;
using Caliburn.Micro;
using DramevanPlayer.Messages;
using System.Reactive.Linq;

namespace DramevanPlayer.Services
{
    /// <summary>
    /// This object keeps a duplex connection with the server and exposes the server's
    /// status information (recording state, elapsed recording time, current simulation, errors)
    /// and the available devices as observables.
    /// </summary>
    public class LiveServiceAgent : ILiveServiceAgent
    {
        /// <summary>
        /// Raised with empty EventArgs for each UpdateHtmlMessage; no message content is passed on.
        /// </summary>
        public event EventHandler UpdateHtml;

        #region Observers

        /// <summary>
        /// Like the other observables, this returns null until Connect has run, and it is replaced
        /// on each Connect call.
        /// </summary>
        public IObservable<bool> IsRecording
        {
            get { return _isRecording; }
        }

        public IObservable<Guid> CurrentSimulationId
        {
            get { return _currentSimulationId; }
        }

        public IObservable<List<Device>> Cameras
        {
            get { return _cameras; }
        }

        public IObservable<String> ErrorMessage
        {
            get { return _errorMessage; }
        }

        public IObservable<TimeSpan> RecordingElapsed
        {
            get { return _recordingElapsed; }
        }

        #endregion

        /// <summary>
        /// Bind up all of the event handlers.
        /// </summary>
        public LiveServiceAgent(IEventAggregator events)
        {
            // The binding stacks polling duplex over binary encoding over HTTP; WCF requires the
            // transport element to come last. The receive timeout, at 13 hours, is one hour longer
            // than the 12-hour inactivity timeout.
            CustomBinding binding = new CustomBinding(new BindingElement[] {
                                                          new PollingDuplexBindingElement
                                                          {
                                                              // Set timout to as close to live server configuration as possible
                                                              InactivityTimeout = new TimeSpan(12, 0, 0)
                                                          }, 
                                                          new BinaryMessageEncodingBindingElement(), 
                                                          new HttpTransportBindingElement()});

            // Set timout to as close to live server configuration as possible
            binding.ReceiveTimeout = new TimeSpan(13, 0, 0);

            // No separator is inserted, so App.SilverlightRootURI must already end with "/" for
            // the service name to be appended correctly.
            _receiver = new DuplexServiceClient(binding,
                            new EndpointAddress(string.Format("{0}LiveDataService.svc", App.SilverlightRootURI)));
            
            _receiver.SendToClientReceived += 
                (sender, e) =>
                    {
                        // The null check covers the case where nobody has subscribed to
                        // UpdateHtml.
                        if (UpdateHtml != null &&
                            e.msg is UpdateHtmlMessage)
                        {
                            UpdateHtml(
                                this,
                                new EventArgs());
                        }
                    };

            _receiver.SendToClientReceived +=
                (s, e) =>
                    {
                        // This ErrorMessage is the pushed message type. It is separate from this
                        // class's ErrorMessage observable, which carries the string field of
                        // ServerStatusMessage.
                        if (e.msg is ErrorMessage)
                        {
                            var error = (ErrorMessage) e.msg;
                            events.Publish(new DeviceErrorMessage(error));
                        }
                    };

        }

        /// <summary>
        /// Send the disconnect message to the server.
        /// </summary>
        public void Disconnect()
        {
            if (_receiver != null)
            {
                // The completion result is ignored, and each Disconnect call attaches one more
                // empty handler.
                _receiver.SendToServiceCompleted += (sender, e) => { };
                // The call is asynchronous and returns before the server has received the message.
                _receiver.SendToServiceAsync(new DisconnectMessage());
            }
        }

        /// <summary>
        /// Calling Connect again replaces all five observables. Subscriptions made on the earlier
        /// ones keep their handlers attached until they are disposed.
        /// </summary>
        public void Connect()
        {
            // Send the connect message and also register the observables for live view and the debriefer.
            _cameras = Observable.Create<List<Device>>(
                observer =>
                {
                    // A handler is attached on every subscribe and is removed again when that
                    // subscription is disposed.
                    EventHandler<SendToClientReceivedEventArgs> handler =
                        (s, e) =>
                        {
                            // Each DeviceMessage pushes its whole Devices list, and subscribers
                            // receive that same list object.
                            if (e.msg is DeviceMessage)
                            {
                                var serverMessage = (DeviceMessage)e.msg;
                                observer.OnNext(serverMessage.Devices);
                            }
                        };
                    _receiver.SendToClientReceived += handler;

                    return () => _receiver.SendToClientReceived -= handler;
                });

            _currentSimulationId = Observable.Create<Guid>(
                observer =>
                {
                    EventHandler<SendToClientReceivedEventArgs> handler =
                        (s, e) =>
                        {
                            // Every ServerStatusMessage produces a value on this observable and on
                            // the next three, each through its own handler, with no filtering of
                            // unchanged values.
                            if (e.msg is ServerStatusMessage)
                            {
                                var serverMessage = (ServerStatusMessage)e.msg;
                                observer.OnNext(serverMessage.SimulationId);
                            }
                        };
                    _receiver.SendToClientReceived += handler;

                    return () => _receiver.SendToClientReceived -= handler;
                });

            _isRecording = Observable.Create<bool>(
                observer =>
                {
                    EventHandler<SendToClientReceivedEventArgs> handler =
                        (s, e) =>
                        {
                            if (e.msg is ServerStatusMessage)
                            {
                                var serverMessage = (ServerStatusMessage)e.msg;
                                observer.OnNext(serverMessage.IsRecording);
                            }
                        };
                    _receiver.SendToClientReceived += handler;

                    return () => _receiver.SendToClientReceived -= handler;
                });


            // Every status message emits here, so subscribers also receive null or empty strings
            // when the server reports no error.
            _errorMessage = Observable.Create<String>(
                observer =>
                {
                    EventHandler<SendToClientReceivedEventArgs> handler =
                        (s, e) =>
                        {
                            if (e.msg is ServerStatusMessage)
                            {
                                var serverMessage = (ServerStatusMessage)e.msg;
                                observer.OnNext(serverMessage.ErrorMessage);
                            }
                        };
                    _receiver.SendToClientReceived += handler;

                    return () => _receiver.SendToClientReceived -= handler;
                });

            // Emits the server-reported elapsed recording time carried by each status message.
            _recordingElapsed = Observable.Create<TimeSpan>(
                observer =>
                {
                    EventHandler<SendToClientReceivedEventArgs> handler =
                        (s, e) =>
                        {
                            if (e.msg is ServerStatusMessage)
                            {
                                var serverMessage = (ServerStatusMessage)e.msg;
                                observer.OnNext(serverMessage.ElapsedRecording);
                            }
                        };
                    _receiver.SendToClientReceived += handler;

                    return () => _receiver.SendToClientReceived -= handler;
                });

            // The observables are cold and keep no buffer. Pushed messages that arrive before
            // anything subscribes are not delivered to later subscribers.
            _receiver.SendToServiceAsync(new ConnectMessage());
        }

        /// <summary>
        /// Created once in the constructor and used by every handler, observable and send call.
        /// </summary>
        private DuplexServiceClient _receiver;

        private IObservable<bool> _isRecording;
        private IObservable<Guid> _currentSimulationId;
        private IObservable<List<Device>> _cameras;
        private IObservable<String> _errorMessage;
        private IObservable<TimeSpan> _recordingElapsed;
    }
}
