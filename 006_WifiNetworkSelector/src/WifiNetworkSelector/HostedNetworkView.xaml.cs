/*
 * Drives a wizard step that monitors and controls the Windows hosted wireless network. Start loads
 * the saved options and starts a timer whose handler polls the shared WlanManager, sets the status
 * text and the Start/Stop availability, and on the first run reads the network name and key. The
 * start and stop commands go through NetworkRunner, and the timer is then restarted so the next
 * poll follows the change. When the network is reported unavailable, CheckIfPatchIsNeeded runs
 * netsh to inspect driver support and shows a dialog on the UI thread. Checkbox changes are saved
 * immediately.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using VirtualRouter.Wlan;
using WinAPI = VirtualRouter.Wlan.WinAPI;

namespace WifiNetworkSelector
{
	using Logger = Zalrevel.Startup.Log;
	using Settings = Properties.Settings;
	using Resources = Properties.Resources;
	using Timer = System.Timers.Timer;

	/// <summary>
	/// Interaction logic for HostedNetworkView.xaml
	/// </summary>
	public partial class HostedNetworkView
	{
		public HostedNetworkView()
		{
			InitializeComponent();
		}

		private void CheckBox_Checked( object sender, RoutedEventArgs e )
		{
		}

	}

	public class HostedNetworkViewModel : Zalrevel.Startup.WizardStep
	{
		#region Members
		/// <summary>
		/// Start replaces this instance with Settings.Load(); OnPersistChanged saves through
		/// whichever instance is current.
		/// </summary>
		private Settings _settings = new Settings();

		private string _statusText = "";

		/// <summary>
		/// The _org fields hold the last key and name read or applied, so OnStartCommand can pass
		/// null for values that did not change.
		/// </summary>
		private string _orgPassword = "";
		private string _password = "";
		private string _orgNetworkName = "";
		private string _networkName = "";

		/// <summary>
		/// Static, so every view model shares one manager, created on the first call to
		/// GetWlanManager.
		/// </summary>
		private static WlanManager _manager;

		private Timer _updateTimer;

		private bool _canStart;
		private bool _canStop;

		private bool _startOnLogonChecked;
		private bool _shareInternetChecked;
		private string _statusMessage;
		#endregion
		#region Implementation
		public HostedNetworkViewModel()
		{
			StartCommand = new Zalrevel.Startup.RelayCommand( OnStartCommand );
			StopCommand = new Zalrevel.Startup.RelayCommand( OnStopCommand );
			// _patchedChecked is static, so each new view model allows the driver prompt to appear
			// once more.
			_patchedChecked = false;
		}
		#region Public
		public static WlanManager GetWlanManager()
		{
			if ( _manager == null )
				_manager = new WlanManager();

			return _manager;
		}
		#endregion
		#endregion Implementation
		#region Properties
		public override void Stop( Zalrevel.Startup.StopMethod method )
		{
			try
			{
				// If Start never ran, _updateTimer is null; the exception is swallowed.
				_updateTimer.Stop();
				_updateTimer = null;
			}
			catch
			{
			}
		}
		public override void Start( CancellationToken token )
		{
			_settings = Settings.Load();
			_startOnLogonChecked = _settings.StartHostedNetworkAtLogon;
			_shareInternetChecked = _settings.ShareInternet;
			NotifyPropertyChanged( "StartOnLogonChecked" );
			NotifyPropertyChanged( "ShareInternetChecked" );

			IsReadyForNext = false;
			CanGoBack = true;
			// The first timer tick comes after 3000 ms; each poll then lowers the interval to 500
			// ms.
			_updateTimer = new Timer( 3000 );
			_updateTimer.Elapsed += _updateTimer_Elapsed;
			_updateTimer.Start();
			// A null sender marks the first poll, which also loads the name and key.
			_updateTimer_Elapsed( null, null );
		}
		public bool CanStart
		{
			// Start needs both an idle network and a key of at least 8 characters.
			get { return _canStart & IsPasswordValid; }
			set
			{
				_canStart = value;
				NotifyPropertyChanged( () => CanStart );
				// CanEditPassword depends on _canStart, so it is refreshed here as well.
				NotifyPropertyChanged( () => CanEditPassword);
			}
		}
		public bool CanStop
		{
			get { return _canStop; }
			set
			{
				_canStop = value;
				NotifyPropertyChanged( () => CanStop );
			}
		}	  
		public bool StartOnLogonChecked
		{
			get { return _startOnLogonChecked; }
			set
			{
				_startOnLogonChecked = value;
				NotifyPropertyChanged(() => StartOnLogonChecked);
				OnPersistChanged();
			}
		}
		public bool ShareInternetChecked
		{
			get { return _shareInternetChecked; }
			set
			{
				_shareInternetChecked = value;
				NotifyPropertyChanged(() => ShareInternetChecked);
				OnPersistChanged();
			}
		}
		public string StatusText
		{
			get { return _statusText; }
			set
			{
				_statusText = value;
				NotifyPropertyChanged( () => StatusText );
			}
		}
		public string Password
		{
			get { return _password; }
			set
			{
				_password = value;
				NotifyPropertyChanged( () => Password );
				NotifyPropertyChanged( () => IsPasswordValid);
				NotifyPropertyChanged( () => CanEditPassword );
				NotifyPropertyChanged( () => CanStart );
			}
		}
		public bool IsPasswordValid
		{
			get { return Password.Length >= 8; }
		}
		public bool CanEditPassword
		{
			// The key can be edited while the network is idle or while the key is too short to
			// use; an active network with a valid key locks it.
			get { return _canStart || !IsPasswordValid; }
		}
		public string NetworkName
		{
			get { return _networkName; }
			set
			{
				_networkName = value;
				NotifyPropertyChanged( () => NetworkName );
			}
		}
		public ICommand StartCommand { get; set; }
		public ICommand StopCommand { get; set; }
		public string StatusMessage
		{
			get { return _statusMessage; }
			set
			{
				_statusMessage = value;
				NotifyPropertyChanged(() => StatusMessage);
			}
		}
		#region Timer
		private void _updateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				// Elapsed runs on a pool thread; copying the UI culture makes the resource strings
				// match the interface language.
				System.Threading.Thread.CurrentThread.CurrentUICulture = System.Windows.Application.Current.Dispatcher.Thread.CurrentUICulture;
				// The timer is paused during the poll so ticks cannot overlap. It is re-enabled
				// only at the end of the try block, so after an exception polling stops until a
				// command turns it back on.
				_updateTimer.Enabled = false;
				_updateTimer.Interval = 500;

				var status = GetWlanManager().QueryStatus();

				var statusM = "";
				// Any other state leaves the status and buttons as they were, and statusM stays
				// empty, so the message is cleared.
				switch ( status.HostedNetworkState )
				{
				case WinAPI.WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_active:
					StatusText = Resources.HostedNetworkStatus_Active;
					CanStop = true;
					CanStart = false;
					break;
				case WinAPI.WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_idle:
					StatusText = Resources.HostedNetworkStatus_Idle;
					CanStart = true;
					CanStop = false;
					break;
				case WinAPI.WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_unavailable:
					StatusText = Resources.HostedNetworkStatus_Unavailable;
					CanStart = false;
					CanStop = false;
					CheckIfPatchIsNeeded(false);
					statusM = Resources.NetworkPatch_ConnectFail;
					break;
				}

				StatusMessage = statusM; 

				if ( sender == null ) //First time
				{
					string connectionName, password;
					bool isWEP, suppress;
					int maxPeers;
					GetWlanManager().QuerySecondaryKey( out password, out isWEP, out suppress);
					GetWlanManager().QueryConnectionSettings( out connectionName, out maxPeers);

					NetworkName = connectionName;
					// A key shorter than 8 characters is replaced by a fixed default, while
					// _orgPassword keeps the stored value. The two then differ, so the first Start
					// sends the default key.
					if ( password == null || password.Length < 8 )
					{
						Password = "SimNetwork";
					}
					else
						Password = password;

					_orgNetworkName = connectionName;
					_orgPassword = password;
				}

				_updateTimer.Enabled = true;
			}
			catch (Exception ex)
			{
				try
				{
					Logger.Error(ex.ToString());
					// A failed poll also stops the hosted network.
					NetworkRunner.StopHost();
				}
				catch( Exception ex2 )
				{
					Logger.Error(ex2.ToString());
				}
				catch
				{
				}
			}
		}
		#endregion
		#region Control event handling
		private void OnStartCommand( object o )
		{
			try
			{
				CanStart = false;
				CanStop = false;
				StatusText = Resources.Status_Starting;
				// Only changed values are sent: if only the name was edited, the call is
				// StartHost(newName, null).
				NetworkRunner.StartHost(_orgNetworkName != NetworkName ? NetworkName : null,
					_orgPassword != Password ? Password : null);

				_orgPassword = Password;
				_orgNetworkName = NetworkName;

				// Disabling and re-enabling the timer restarts its countdown, so the next poll
				// comes one full interval after the start request.
				_updateTimer.Enabled = false;
				_updateTimer.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
			}
		}

		private void OnStopCommand( object o )
		{
			CanStart = false;
			CanStop = false;
			StatusText = Resources.Status_Stopping;
			NetworkRunner.StopHost();
			NetworkRunner.Launch( false, false );

			_updateTimer.Enabled = false;
			// The 5000 ms delay applies to the next poll only; that poll sets the interval back to
			// 500 ms.
			_updateTimer.Interval = 5000;
			_updateTimer.Enabled = true;
		}
		#endregion
		#region Other
		private void OnPersistChanged()
		{
			_settings.StartHostedNetworkAtLogon = StartOnLogonChecked;
			_settings.ShareInternet = ShareInternetChecked;
			_settings.Save();
		}
		#endregion
		#endregion Properties
		#region Static
		#region DLL imports
		/// <summary>
		/// Switches WOW64 file-system redirection for the calling thread, so a 32-bit process can
		/// reach the 64-bit system folders.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "Kernel32.Dll", EntryPoint = "Wow64EnableWow64FsRedirection" )]
		public static extern bool EnableWow64FSRedirection( bool enable );
		#endregion

		/// <summary>
		/// _checkingForPatch blocks re-entry during a check; _patchedChecked stops repeat prompts
		/// unless force is true.
		/// </summary>
		private static bool _checkingForPatch;
		private static bool _patchedChecked;

		public static bool CheckIfPatchIsNeeded(bool force = false)
		{
			if ( _checkingForPatch || ( _patchedChecked && !force )) 
				return false;

			_checkingForPatch = true;
			var process = new System.Diagnostics.Process
			{
				StartInfo = new System.Diagnostics.ProcessStartInfo
				{
					FileName = "netsh",
					Arguments = "wlan show drivers",
					UseShellExecute = false,
					RedirectStandardOutput = true,
					CreateNoWindow = true
				}
			};
			process.Start();

			string provider = "";
			string currentDriverVersion = "";
			// Reads the netsh output line by line and keeps the text after the first colon. For
			// example, "Hosted network supported : No" gives "No".
			while ( !process.StandardOutput.EndOfStream )
			{
				var line = process.StandardOutput.ReadLine();
				if ( line != null )
				{
					line = line.Trim();
					if ( line.StartsWith( "Provider" ) )
						provider = line.Substring( line.IndexOf( ":" ) + 1 ).Trim();
					if ( line.StartsWith( "Hosted network supported" ) )
						currentDriverVersion = line.Substring( line.IndexOf( ":" ) + 1 ).Trim();
				}
			}

			// If support is not reported as "No", no dialog is shown and _patchedChecked stays
			// false, so the next unavailable poll checks again.
			if ( currentDriverVersion.Equals("No", StringComparison.OrdinalIgnoreCase) )
			{
				if ( provider == "Intel" )
				{
					_patchedChecked = true;
					// Warn and inform the user to patch network
					Application.Current.Dispatcher.Invoke( () =>
				 {
					 var messBox = new CustomDialog
						 ( 
							"LLEAP: " + Properties.Resources.NetworkPatch_Title, 
							Properties.Resources.NetworkPatch_BaseText + 
								Environment.NewLine + 
								Environment.NewLine + 
								Properties.Resources.NetworkPatch_Text,
							Properties.Resources.NetworkPatch_Text2,
							Properties.Resources.NetworkPatch_YesButton, 
							Properties.Resources.NetworkPatch_NoButton,
							null, 800, 250, System.Drawing.SystemIcons.Information );
					 messBox.ShowDialog();
					 // Index 0 is the first button passed to CustomDialog, the yes caption.
					 if ( messBox.DialogResult == true && messBox.ButtonResult == 0 )
					 {
						 var x = EnableWow64FSRedirection( false );

						 // Runs the driver script from the DriverPatch folder next to the
						 // executable; the runas verb asks for elevation.
						 System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo
						 {
							 CreateNoWindow = true,
							 FileName = "cmd.exe",
							 Arguments = "/C PowerShell -ExecutionPolicy ByPass -File \"" +
							 System.IO.Path.Combine(
									System.IO.Path.GetDirectoryName(
										System.Reflection.Assembly.GetExecutingAssembly().Location ), "DriverPatch", "Replace-WifiDriver.ps1" ) + "\"",
							 Verb = "runas"
						 } );

						 x = EnableWow64FSRedirection( true );
					 }
				 } );
					return true;
				}
				else
				{
					_patchedChecked = true;
					Application.Current.Dispatcher.Invoke( () =>
				 {
					var messBox = new CustomDialog
						 ( 
							"LLEAP: " + Properties.Resources.NetworkPatchNoDriver_Title, 
							Properties.Resources.NetworkPatch_BaseText + 
								Environment.NewLine + 
								Environment.NewLine + 
								Properties.Resources.NetworkPatchNoDriver_Text, "",
							Properties.Resources.NetworkPatch_OKButton, null, null, 800, 250, System.Drawing.SystemIcons.Information );
					 messBox.ShowDialog();
				 } );
				}

			}

			_checkingForPatch = false;
			return false;
		}


		#endregion Static
	}
}
