using System;
using System.Linq;
using VsComLibPort;

namespace ObbeNor
{
	/// <summary>
	/// Encapsulates connection to VS2 over wifi connection to the SimPad device to
	/// be upgraded.
	/// </summary>
	class VSCom
	{
		private string ip;
		private VSParameterManager sink;
		private bool connectedToVS2;
		private NetworkClient vsNetworkClient;
		private ParameterControllerList parameterControllerList;

		/// <summary>
		/// Port to listen for SimPad traffic
		/// </summary>
		private const int ListenPort = 7557;

		/// <summary>
		/// Port to listen for SimPad traffic that has been translated
		/// </summary>
		private const int BrigdeListenPort = 7558;

		/// <summary>
		/// Event triggered on connection Established
		/// </summary>
		public event ConnectionEstablishedHandler ConnectionEstablished;
		/// <summary>
		/// Events for connectiong disconnected
		/// </summary>
		public event ConnectionDisconnectedHandler ConnectionDisconnected;
		
		/// <summary>
		/// Creates an instance of the class
		/// </summary>
		public VSParameterManager ParameterManager
		{
			get { return sink; }
		}

		/// <summary>
		/// Constructor for the VSCom class.
		/// </summary>
		public VSCom()
		{
			Log.Info("VSCom.ctor()");
			parameterControllerList = new ParameterControllerList();
			vsNetworkClient = new NetworkClient();
			sink = new VSParameterManager(vsNetworkClient, parameterControllerList);			
		}
		
		/// <summary>
		/// Connects to VS2 using a socket to the supplied IP address.        
		/// </summary>
		/// <param name="ip">IP for SimPad</param>
		public void StartConnect(string ip) 
		{                                    
			Log.Info("VSCom.StartConnect({0})", ip);
			this.ip = ip;
			// Initialisation happens on every connect, so the same client object is reused across
			// connections.
			vsNetworkClient.initialize("", BrigdeListenPort, NetworkClientTypes.NetworkClient_VSN, parameterControllerList, false, 100);
			if(vsNetworkClient.ConnectToServer(ip, BrigdeListenPort))
			{
				// The handlers are attached only after the connect succeeds, and again on every
				// successful StartConnect, so repeated connects add duplicate handlers.
				vsNetworkClient.ConnectedToServer += new NetworkClient.ConnectedToServerHandler(vsNetworkClient_ConnectedToServer);
				vsNetworkClient.BridgeVS2ParameterChanged += new NetworkClient.BridgeVS2ParameterChangedHandler(vsNetworkClient_BridgeVS2ParameterChanged);
				vsNetworkClient.BridgeReady += new NetworkClient.BridgeReadyHandler(vsNetworkClient_BridgeReady);   
				vsNetworkClient.CommErrorException += new NetworkBase.CommErrorExceptionHandler(vsNetworkClient_CommErrorException);
				Log.Info("VSCom.StartConnect() Success", ip);
			}
			else
			{
				Log.Info("VSCom.StartConnect() Fail", ip);
			}
		}

		/// <summary>
		/// Disconnects VSCom from VS2 connection over SmartProtocol
		/// </summary>
		public void Disconnect()
		{
			Log.Info("VSCom.Disconnect()");
			if(vsNetworkClient != null)
			{
				vsNetworkClient.CloseConnection();
			}
			// The manager is always told about the disconnect, even when no connection was ever
			// made.
			sink.disconnectedOut();
		}
		
		/// <summary>
		/// Is called when the connection to VS2 has been established.	
		/// We can now start sending messages to get information about Sim and linkbox
		/// </summary>
		void vsNetworkClient_BridgeReady(object sender, EventArgs e) 
		{
			// Parameters are reported as connected only when the bridge is ready, not when the
			// socket connects.
			connectedToVS2 = true;
			sink.connectionEstablishedOut();
		}

		/// <summary>
		/// Is called when the connection to VS2 has been established (but not bridge), this is called 
		/// early in the raw protocol
		/// </summary>
		void vsNetworkClient_ConnectedToServer(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Triggers events for parameter changes, called by the network client
		/// </summary>
		/// <param name="sender">The underlying sender of the event</param>
		/// <param name="e">A container object holding the name/value pair</param>
		void vsNetworkClient_BridgeVS2ParameterChanged(object sender, NewBridgeParameterEventArgs e) 
		{			
			// Values arrive as name and value strings, and the manager maps them to parameters.
			sink.parameterChangedOutStr(e.name, e.value);			
		}

		/// <summary>
		/// Handles messages about exceptions in communication
		/// </summary>
		/// <param name="sender">The underlying sender of the exception</param>
		/// <param name="e">Contains details about the exception</param>
		void vsNetworkClient_CommErrorException(object sender, CommErrorParameterEventArgs e)
		{
			Log.Info("VSCom Exception from interface. " + e.header + ". Msg: " + e.message);
		}
		
		/// <summary>
		/// Delegated used for notifying about connection disconnected events
		/// </summary>
		/// <param name="sender">Underlying sender</param>
		/// <param name="e">Event arguments</param>
		public delegate void ConnectionDisconnectedHandler(object sender, EventArgs e);
		/// <summary>
		/// Delegated used for notifying about connection established events
		/// </summary>
		/// <param name="sender">Underlying sender</param>
		/// <param name="e">Event arguments</param>
		public delegate void ConnectionEstablishedHandler(object sender, EventArgs e);
	}
}
