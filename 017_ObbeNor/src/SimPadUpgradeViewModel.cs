/*
 * Runs the wizard step that upgrades a SimPad or LinkBox device once the user confirms. Start
 * shows the device details and asks for confirmation. Device versions below 1.5 get instructions
 * to copy the upgrade file by hand; newer devices have the file pushed over the network through
 * SimPadUploader, on the calling thread. The network path is a fixed chain: an optional script
 * upload and run, the upgrade file upload, then the upgrade trigger. ServerStatus is checked after
 * each step before the next one runs. A USB route watches WMI for a newly inserted volume and
 * offers to copy the file onto it. All progress reaches the GUI through SetMessage.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using Renci.SshNet;

namespace ObbeNor
{
	/// <summary>
	/// Encapsulates data and logic for the SimDeviceUpgradeView
	/// </summary>
	class SimPadUpgradeViewModel : WizardStepWithMessage
	{		
		private readonly string title;
		private readonly SimPadDevice device;
		/// <summary>
		/// Readable device family name, taken once from the Type description and reused in every
		/// user message.
		/// </summary>
		private readonly string deviceTypeName;
		/// <summary>
		/// Version the upgrade file will install; used only in the confirmation text.
		/// </summary>
		private readonly Version installerVersion;
		/// <summary>
		/// Version currently on the device; Start uses it to choose between manual copying and the
		/// network path.
		/// </summary>
		private readonly Version deviceVersion;
		/// <summary>
		/// Local path of the upgrade file; both the USB copy and the network upload read from it.
		/// </summary>
		private readonly string upgradeFile;

		/// <summary>
		/// Title property of the wizard step
		/// </summary>
		public override string Title
		{
			get { return title; }
		}

		/// <summary>
		/// Constructor for new SMB1 LinkBox firmware updates
		/// </summary>
		/// <param name="device">Device being updated</param>
		/// <param name="installerVersion">Version number of new upgrade</param>
		/// <param name="deviceVersion">Currently running version number</param>
		/// <param name="upgradeFile">Path and file to upgrade file with new software</param>
		public SimPadUpgradeViewModel(SimPadDevice device, Version installerVersion, Version deviceVersion, string upgradeFile)
		{
			this.installerVersion = installerVersion;
			this.deviceVersion = deviceVersion;
			this.upgradeFile = upgradeFile;
			deviceTypeName = Tools.GetDescription(device.Type);
			this.title = Localization.Translate ("Preparing {0} for upgrade", device.Name);
			this.device = device;				
		}

		/// <summary>
		/// Starts updating of LinkBox or SimPad
		/// </summary>
		/// <param name="token">Not used</param>
		public override void Start(CancellationToken token)
		{ 					
			SetMessage (MessageEnum.Message, 
			            Localization.Translate ("Upgrading {0} device named: {1}", deviceTypeName, 
			                                    device.Name)); 
			SetMessage (MessageEnum.DetailOnly, Localization.Translate("Device information: {0}", device.Description));
			// The same text goes to the detail log and to the dialog, so the log records exactly
			// what the user was asked.
			string confirmationMessage = Localization.Translate("Are you sure you want to upgrade the connected {0} from version {1} to version {2}?", 
			                                                    deviceTypeName, deviceVersion, installerVersion);
			SetMessage(MessageEnum.DetailOnly, confirmationMessage);

			// The modal dialog blocks Start until the user answers; Cancel only reports the
			// cancellation and skips every upgrade path.
			if (MessageBox.Show(confirmationMessage, AppTools.ProgramName, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				if (deviceVersion.Major < 1 || (deviceVersion.Major < 2 && deviceVersion.Minor < 5))
				{
					// LinkBoxes get USB-drive instructions and other devices are told to copy over
					// a USB cable to their own drive; both branches only show text and copy
					// nothing themselves.
					if (device.Type == ManikinFamilyType.LinkBox)
					{
						SetMessage (MessageEnum.Message, 
						            Localization.Translate ("This version of {0} must be upgraded by copying the upgrade file to an USB drive and inserting it into the {0}. Please copy the file {1}\\SimPad\\simpad-upgrade.vs2 to an USB drive and insert into the {0}. The upgrade process can take up to ten minutes and is done when the two green diodes are continuously on.", 
						                                    deviceTypeName, AppTools.ProgramPath));						
					} 
					else 
					{
						SetMessage (MessageEnum.Message, 
						            Localization.Translate ("This version of {0} must be upgraded by copying the upgrade file to the {0}. Please connect an USB cable between the computer and the {0}. Copy the file {1}\\SimPad\\simpad-upgrade.vs2 to the drive of the {0}. Then eject the drive on the computer and disconnect the USB cable. The upgrade process can take up to ten minutes and is done when the {0} restarts.", 
						                                    deviceTypeName, AppTools.ProgramPath));
					}
				} 
				else 
				{
					// Runs synchronously, so Start does not return until every upload and the
					// upgrade trigger have finished or failed.
					CopyByLAN();
				}
			} 
			else 
			{
				SetMessage (MessageEnum.Message, 
				            Localization.Translate("Upgrade of {0} was canceled.", deviceTypeName));
			}
			
			// Set on every branch, including cancel and failure, so the user can always leave the
			// step.
			IsReadyForNext = true; // Inform GUI, updating done
		}
		
		/// <summary>
		/// Copies upgrade file over USB, used by LinkBoxes running
		/// original .vs2 firmware
		/// </summary>
		private void CopyByUSB()
		{
			SetMessage (MessageEnum.Message, 
			            Localization.Translate ("This version of {0} must be upgraded by copying the upgrade file to an USB drive and inserting it into the linkbox.\n" + 
			                                    "\n" + 
			                                    "Please insert an USB drive into the computer.\n" +
			                                    "\n" + 
			                                    "If the USB drive is already inserted, please remove and insert again.",
			                                    deviceTypeName));

			// The watcher keeps listening after this method returns; UsbInserted stops it when the
			// first event arrives.
			ManagementEventWatcher mew = new ManagementEventWatcher();			
			// EventType 2 limits events to volume arrivals, so removing a drive does not trigger
			// UsbInserted.
			WqlEventQuery wql = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2");
			mew.EventArrived += new EventArrivedEventHandler(UsbInserted);
			mew.Query = wql;
			mew.Start();
		}
		
		/// <summary>
		/// Allows automatic detection of inserted USB drives using WMI, and then asks the user if
		/// the upgrade file should be copied to the USB drive
		/// </summary>
		private void UsbInserted(object sender, EventArrivedEventArgs e)
		{
			ManagementBaseObject evt = e.Context as ManagementBaseObject;
			
			// Stays null if the event carries no DriveName property, which ends the handler with
			// an exception below.
			string driveName = null;
			string mbText;
			
			// This will give one event for each removable drive connected to the computer
			foreach(PropertyData propertyData in e.NewEvent.Properties)
			{
				if (propertyData.Name == "DriveName")
				{
					// The drive that was just inserted
					driveName = propertyData.Value as string;
				}
			}
			
			// Don't get any more events
			(sender as ManagementEventWatcher).Stop();

			// Checked after the watcher is stopped, so a missing name does not leave it listening
			// for further drives.
			if (driveName == null)
			{
				throw new ApplicationException("Unable to get drive name from the just inserted USB drive.");
			}
			
			DriveInfo drive = new DriveInfo(driveName);
			// Compared with the upgrade file size below; the copy is refused when the drive has
			// less free space than the file needs.
			long freeSpace = drive.TotalFreeSpace;
			Log.Info("Free space on drive {0} is {1}", drive, freeSpace);
			
			FileInfo fi = new FileInfo(upgradeFile);
			long fileSize = fi.Length;
			Log.Info("File size of {0} is {1}", upgradeFile, fileSize);
			
			if (freeSpace < fileSize)
			{
				// The required size is rounded down to whole megabytes by integer division, so a
				// 5,500,000 byte file is reported as 5 MB.
				mbText = Localization.Translate ("There is not enough free space on drive {0}. There must be at least {1} MB free.", 
				                                 driveName, fileSize / (1024 * 1024));
				Log.Info(mbText);
								
				MessageBox.Show(mbText, AppTools.ProgramName, MessageBoxButton.OK);
				SetMessage (MessageEnum.Message, Localization.Translate ("Upgrade of {0} was canceled.", deviceTypeName));
				// No further drive insertion is handled after this return, because the watcher has
				// already been stopped.
				return;
			}
			
			mbText = Localization.Translate ("Do you want to copy the file '{0}' to the USB drive you just inserted?", 
			                                 upgradeFile);
			Log.Info(mbText);
				
			if (MessageBox.Show(mbText, AppTools.ProgramName, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				// Copy the file
				SetMessage (MessageEnum.Message, Localization.Translate ("Copying from {0} to {1}. Please wait...", 
				                                                    upgradeFile, driveName));
				// Overwrites any file of the same name on the drive; the target name depends on
				// the device platform, not on the source file name.
				File.Copy(upgradeFile, driveName + "\\" + Constants.SimUpdateUpgradeFileName(device.Platform), true);					
								
				mbText = Localization.Translate ("The upgrade file has been copied to the USB drive.\n\nRemove " +
				                          "the USB drive from the computer and insert it into the {0}. " +
				                          "After some time the green power LED on the {0} will start to blink, " +
				                          "and the upgrade will be applied.", deviceTypeName);
				SetMessage(MessageEnum.Message, mbText);					
			} 
			else 
			{
				SetMessage (MessageEnum.Message, Localization.Translate ("Upgrade of {0} was canceled.", deviceTypeName));				
			}					
		}

		/// <summary>
		/// Notified when upgrade status changes
		/// </summary>
		void UpgradeStatusChanged (object sender, SimPadServerStatus status, string message)
		{
			// A null message is shown as <null> so the detail line always carries the status.
			SetMessage (MessageEnum.DetailOnly, "Update status " + status + ": " + (message == null ? "<null>" : message));
		}

		/// <summary>
		/// Copies software uppgrade over LAN, is used by all PT and RCPR manikins in addition
		/// to LinkBoxes running new SMB1 firmware
		/// </summary>
		private void CopyByLAN()
		{			
			try {
				// The uploader gets this single timeout for every step below.
				TimeSpan timeout = TimeSpan.FromMinutes (6); // The upgrade will require a reboot which can take some time

				string strAdress = device.DeviceAddress.ToString();
				SimPadUploader up = new SimPadUploader (device.Platform, strAdress, timeout);
				up.StatusChanged += new Action<object,SimPadServerStatus, string> (UpgradeStatusChanged);
				
				//Update scripts if the platform and LinkBox compatibility versions are outdated
				if (device.Platform != SimPadDevice.PlatformType.PT_LINKBOX_PLUS && device.Platform != SimPadDevice.PlatformType.PT_SIMPAD_PLUS) {
					// Only non-plus platforms get the script upload and run first; PT_SIMPAD_PLUS
					// and PT_LINKBOX_PLUS go straight to the upgrade file upload.
					SetMessage (MessageEnum.Message, Localization.Translate ("Copying scripts to {0}. Please wait...", deviceTypeName));
					up.Upload (device.Platform, Constants.SimPadScriptSource, Constants.SimPadScriptDestination);

					// Failure is read from ServerStatus after each call; returning here skips all
					// later steps and leaves this error message as the last one shown.
					if (up.ServerStatus == SimPadServerStatus.Error) {
						SetMessage (MessageEnum.Message, Localization.Translate ("Copyping scripts to {0} has failed. See the log for more information.", deviceTypeName));
						return;
					}
					SetMessage (MessageEnum.Message, Localization.Translate ("Running scripts on {0}. Please wait...", deviceTypeName));
					// The script is made executable and then run with root rights through sudo;
					// {0} is the same destination path the upload above wrote to.
					string command = string.Format ("chmod +x {0}; sudo bash {0}", Constants.SimPadScriptDestination);
					Log.Info ("Executing command on server: '{0}'", command);
					up.RunScript (device.Platform, command);
					if (up.ServerStatus == SimPadServerStatus.Error) {
						SetMessage (MessageEnum.Message, Localization.Translate ("Running scripts on {0} has failed. See the log for more information.", deviceTypeName));
						return;
					}
				}
				
				SetMessage (MessageEnum.Message, Localization.Translate ("Copying upgrade file to {0}. This will take 1-3 minutes. Please wait...", deviceTypeName));
				// The destination path depends on the platform, so plus and non-plus devices
				// receive the file in different places.
				up.Upload (device.Platform, upgradeFile, Constants.SimPadUpgradeDestination(device.Platform));
				if (up.ServerStatus == SimPadServerStatus.Error) {
					SetMessage (MessageEnum.Message, Localization.Translate ("Copying upgrade file to {0} has failed. See the log for more information.", deviceTypeName));
					return;
				}
				
				SetMessage (MessageEnum.Message, Localization.Translate ("Starting upgrade of {0}. Please wait...", deviceTypeName));
				// Only reached when every earlier upload succeeded; this call starts the install,
				// which the device then carries on by itself.
				up.PerformUpgrade (device.Platform);
				
				if (up.ServerStatus == SimPadServerStatus.Error) {
					SetMessage (MessageEnum.Message, Localization.Translate ("Starting upgrade of {0} has failed. See the log for more information.", deviceTypeName));
					return;
				}
				
				// The wait text differs only in how completion shows: steady green LEDs on a
				// LinkBox, a restart on other devices.
				if(device.Type == ManikinFamilyType.LinkBox)
				{
					SetMessage (MessageEnum.Message, 
						Localization.Translate ("Please wait while updating the {0}. This update takes about 10 minutes. The green Power LED will blink while updating. Wait until the LEDs on the {0} are steady green.", 
						                         deviceTypeName));
				}
				else
				{
					SetMessage (MessageEnum.Message, 
						Localization.Translate ("Please wait while updating the {0}. This update takes about 10 minutes. Please wait for it to restart.", 
					                         deviceTypeName));
				}
				// Hints about red LED errors and log retrieval go to the detail pane only.
				SetMessage(MessageEnum.DetailOnly, Localization.Translate("If the LED starts to blink red, an error has occurred and the device is not updated. It will blink red until the power button is pressed once.")); 
				SetMessage(MessageEnum.DetailOnly, Localization.Translate("Please use the Get last Update Log option to get the log files from the device."));
			} 
			catch (Exception e) 
			{
				// Any exception thrown in the chain ends it here; it is logged and the user sees
				// only a generic message.
				Log.Error (e, "Exception while copying");
				SetMessage (MessageEnum.Message, Localization.Translate ("An exception occurred while copying."));
			}
		}		
	}
}
