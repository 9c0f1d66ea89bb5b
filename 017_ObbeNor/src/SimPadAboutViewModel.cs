using System;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace ObbeNor
{
	/// <summary>
	/// ViewModel class to show information about the SimPad device.
	/// </summary>
	class SimPadAboutViewModel : WizardStepWithMessage
	{
		/// <summary>
		/// The window title is fixed at construction and does not follow later renames of the
		/// device.
		/// </summary>
		private readonly string title;
		private readonly SimPadDevice device;
		private readonly string deviceTypeName;
		private readonly VSCom vscom;		
		private string originalLinkBoxName;
		private string linkBoxName;
		private string aboutText;

		/// <summary>
		/// Implementation of the Title property.
		/// </summary>
		public override string Title
		{
			get { return title; }
		}		

		public SimPadAboutViewModel (SimPadDevice device, VSCom vscom) 
		{
			this.vscom = vscom;
			this.deviceTypeName = Tools.GetDescription(device.Type);
			this.title = Localization.Translate ("About {0}", device.Name);			
			this.device = device;
			// The name is read once here so the edit box starts with the current value; later
			// changes arrive through ParameterChanged.
			linkBoxName = vscom.ParameterManager[VSParameterEnum.LinkBoxName] as string;
			// Kept apart from linkBoxName so CanChangeLinkBoxName can tell whether the user has
			// edited the text.
			originalLinkBoxName = linkBoxName;
			// This subscription is never removed, so the manager keeps this view model alive for
			// as long as the manager lives.
			vscom.ParameterManager.ParameterChanged+= new Action<object, VSParameterEnum, object>(ParameterManager_ParameterChanged);
		}
			
		/// <summary>
		/// Retrieves the event for parameter changes
		/// This is done instead of retrieving parameters only one time. SimPad might reconfigure itself and thereby
		/// change its parameter values, for example after a VS2 connect/disconnect has occurred. This makes sure
		/// the displayed information is always up to date.
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="parEnum">Not used</param>
		/// <param name="parValue">Not used</param>
		void ParameterManager_ParameterChanged(object sender, VSParameterEnum parEnum, object parValue)
		{
			// A rename coming from the device overwrites any unsaved edit in the box, and the name
			// then counts as unchanged.
			if (parEnum == VSParameterEnum.LinkBoxName)
			{
				originalLinkBoxName = parValue as string;
				LinkBoxName = originalLinkBoxName;
				NotifyPropertyChanged (() => CanChangeLinkBoxName);
			}
			// Raised for every parameter, because the view binds through the whole manager instead
			// of to single values.
			NotifyPropertyChanged (() => Parameters);
		}
				
		/// <summary>
		/// Returns the LinkBox name that is used when changing the LinkBox name
		/// </summary>
		public string LinkBoxName 
		{
			get { return linkBoxName; }
			// Returning early on an equal value avoids needless change notifications back to the
			// bound text box.
			set {
				if (linkBoxName == value) {
					return;
				}
				linkBoxName = value;
				NotifyPropertyChanged (() => LinkBoxName);
				NotifyPropertyChanged (() => CanChangeLinkBoxName);
			}
		}

		/// <summary>
		/// Calculates the wifi frequency channel to display for the user based on the msp430 
		/// reported raw channel.
		/// </summary>
		/// <remarks>This conversion is done since customers are used to wifi settings defined as channels.
		/// Displaying raw msp430 data with the name channel is initially confusing for the user.
		/// The msp430 reported data is wifi frequency.</remarks>
		public string ChannelText 
		{
			get 
			{
				int channel, frequency;
				// Newer firmware reports a channel number and older firmware reports a frequency
				// in MHz, so each branch derives the other value from the one it has.
				if (device.IsNewVersion)
				{
					object value = vscom.ParameterManager[VSParameterEnum.BUWiFiChannel];
					if (value == null)
					{
						// Value not yet fetched from server
						return "-";
					}
										
					channel = Convert.ToInt32(value);
					// For example, channel 6 gives 5*(6-1)+2412 = 2437 MHz.
					frequency = 5*(channel-1) + 2412;
				}
				else
				{
					object value = vscom.ParameterManager[VSParameterEnum.BUWiFiFrequency];
					if (value == null)
					{
						// Value not yet fetched from server
						return "-";
					}
										
					// For example, 2462 MHz gives (2462-2412)/5+1 = 11. Integer division rounds
					// toward zero, so values between channels land on the lower channel.
					frequency = Convert.ToInt32(value);
					//work out channel's frequency from freq
					channel = (frequency-2412)/5 + 1;
				}
				
				// Only the displayed channel is clamped. The frequency is shown exactly as
				// derived, so a clamped channel can disagree with the MHz value next to it.
				if (channel < 1)
				{
					channel = 1;
				}
				else if (channel > 13)
				{
					// Every value above 13 is shown as 14, including 14 itself and anything
					// higher.
					channel = 14;
				}

				return string.Format ("{0} ({1} MHz)", channel, frequency);
			}
		}

		/// <summary>
		/// Checks to see if the linkbox name can be changed by the user
		/// </summary>
		/// <returns>True if the LinkBox name is greater than 0 and less than 128 characters and it has been changed by the user</returns>
		public bool CanChangeLinkBoxName
		{
			get
			{
				if (String.IsNullOrEmpty(linkBoxName))
				{
					return false;
				}
				// Names longer than 128 characters are refused here.
				if (linkBoxName.Length > 128)
				{
					return false;
				}
				// Comparison is ordinal and case-sensitive, so changing only the case counts as a
				// change.
				if (linkBoxName == originalLinkBoxName)
				{
					return false;
				}
				return true;
			}
		}
			
		/// <summary>
		/// Changes the linkbox name by sending it to the device
		/// </summary>
		private void ChangeName() 
		{
			vscom.ParameterManager.SetOnServer(VSParameterEnum.LinkBoxName, LinkBoxName);
		}

		/// <summary>
		/// ICommand to change the linkbox name
		/// </summary>
		public ICommand ChangeNameCommand 
		{
			get {
				// A new command object is built on every read, and it passes no can-execute test,
				// so CanChangeLinkBoxName must be enforced by the view.
				return new DelegateCommand(o => ChangeName(), null);
			}
		}

		/// <summary>
		/// Returns the parameter manager
		/// </summary>
		public VSParameterManager Parameters 
		{
			get {
				return vscom.ParameterManager;
			}
		}	

			
		/// <summary>
		/// Property name AboutText, set by other code before this view is displayed
		/// Holds all the compatibility with manikin information for display
		/// </summary>
		public string AboutText
		{
			get{return aboutText;}
			set{
				if (aboutText == value)
				{
					return;
				}

				aboutText = value;
				NotifyPropertyChanged(() => AboutText);
			}
		}

		/// <summary>
		/// Implementation of the Start function
		/// </summary>
		/// <param name="token">not used</param>
		public override void Start (CancellationToken token)
		{						
			CanGoBack = true;
			IsReadyForNext = true;
		}
		
		/// <summary>
		/// Implementation of the Stop function
		/// </summary>
		/// <param name="stopMethod">If Cancelled, will disconnect from VS2 </param>
		public override void Stop (StopMethod stopMethod)
		{	
			// Moving back keeps the VS2 connection for the previous step. Any other way of leaving
			// this step closes it.
			if (stopMethod != StopMethod.Back)
			{
				vscom.Disconnect();
			}
			
			base.Stop(stopMethod);
		}

		/// <summary>
		/// List of VS2 parameters that get fetched
		/// </summary>
		public static readonly VSParameterEnum[] AboutVSParameters =  { 
			VSParameterEnum.LinkBoxName,
			VSParameterEnum.BUSerial,
			VSParameterEnum.BUUID,
			VSParameterEnum.BUBuildStamp,
			VSParameterEnum.IOSoftwareVersion,
			VSParameterEnum.BUBoardControllerVersion,
			VSParameterEnum.BUHostName,
			VSParameterEnum.BUHardwareVersion,
			VSParameterEnum.BUWiFiSsid,
			VSParameterEnum.BUWiFiStatus,
			VSParameterEnum.BUWiFiIp,
			VSParameterEnum.BUWiFiFrequency,
			VSParameterEnum.BUWiFiMac,
			VSParameterEnum.BUWiredIp,
			VSParameterEnum.BUWiredMac,
			VSParameterEnum.ManikinState,
			VSParameterEnum.ManikinUpdateProgress,
			VSParameterEnum.ManikinUpdateInfo,
			VSParameterEnum.ManikinUpdateInfos,
			VSParameterEnum.CurrentManikinType
		};

		/// <summary>
		/// List of VS2 parameters to show in the new SMB1 protocol device
		/// </summary>
		public static readonly VSParameterEnum[] AboutVSParametersNew =  { 
			VSParameterEnum.LinkBoxName,
			VSParameterEnum.BUSerial,
			VSParameterEnum.BUUID,
			VSParameterEnum.BUBuildStamp,
			VSParameterEnum.IOSoftwareVersion,
			VSParameterEnum.BUBoardControllerVersion,
			VSParameterEnum.BUHostName,
			VSParameterEnum.BUHardwareVersion,
			VSParameterEnum.BUWiFiSsid,
			VSParameterEnum.BUWiFiState,
			VSParameterEnum.BUWiFiIp,
			VSParameterEnum.BUWiFiChannel,
			VSParameterEnum.BUWiFiMac,
			VSParameterEnum.BUWiredIp,
			VSParameterEnum.BUWiredMac,
			VSParameterEnum.ManikinState,
			VSParameterEnum.ManikinUpdateProgress,
			VSParameterEnum.ManikinUpdateInfo,
			VSParameterEnum.ManikinUpdateInfos,
			VSParameterEnum.CurrentManikinType
		};
	}
}
