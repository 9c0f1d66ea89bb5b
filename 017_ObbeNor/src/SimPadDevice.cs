using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using MDNSServices;

namespace ObbeNor
{
	/// <summary>
	/// Encapsulates a reachable device to be upgraded. Holds version, address, SSID, 
	/// name and is able to determine if the computer can reach it
	/// </summary>
	public class SimPadDevice
	{
		public enum PlatformType {
			PT_UNKNOWN,
			PT_SIMPAD,
			PT_SIMPAD_PLUS,
			PT_LINKBOX,
			PT_LINKBOX_PLUS
		};
		
		/// <summary>
		/// Used to signify that the LinkBox is running the old .vs2
		/// firmware
		/// </summary>
		private static readonly Version UnknownVersion = new Version("0.0.0.0"); //A version older than the oldinst will always be less.
		
		private MDNSServiceItem server;
		private NetworkInterface adapterInterface;		
		private MDNSServiceItemLocation[] deviceAddresses;		
		private IPAddress deviceAddress;
		private IPAddress suggestedAddress = IPAddress.Any;
		private IPAddress adapterMask = IPAddress.Any;
		private IPAddress adapterAddress = IPAddress.Any;

		/// <summary>
		/// Name of LinkBox, PT or RCPR manikin (By factory standard)
		/// </summary>
		public string Name { get; private set; }
		/// <summary>
		/// Firmware Version of device
		/// </summary>
		public Version Version { get; private set; }
		/// <summary>
		/// What type of manikin the device is
		/// </summary>
		public ManikinFamilyType Type { get; private set; }
		/// <summary>
		/// Checks to see if the firmware of the device is using
		/// version 6.x.x build or newer firmware (SMB1 based)
		/// </summary>
		public bool IsNewVersion { get; set; }
		/// <summary>
		/// Checks to see if the device is using PT platform architecture
		/// </summary>
		/// <value>
		/// <c>true</c> if is plus platform; otherwise, <c>false</c>.
		/// </value>
		public bool IsPlusPlatform { get; set; }
		/// <summary>
		/// Platform of the device <see cref="ObbeNor.SimPadDevice+PlatformType"/>
		/// </summary>
		public PlatformType Platform { get; set; }
		/// <summary>
		/// Type of VitalStim type if it is a LinkBox <see cref="ObbeNor.SimPadDevice+PlatformType"/>
		/// </summary>
		public SimPadManikinType ManikinType { get; private set; }

		/// <summary>
		/// Suggested interface that should be used to connec to the device
		/// </summary>
		public IPAddress SuggestedAdapterAddress
		{
			get { return suggestedAddress; }
		}

		/// <summary>
		/// Mask of the adapter (Such as 255.255.255.0 for /24)
		/// </summary>
		public IPAddress AdapterMask
		{
			get { return adapterMask; }
		}

		/// <summary>
		/// OS Adapter which can reach the device 
		/// </summary>
		public NetworkInterface AdapterInterface
		{
			get { return adapterInterface; }
		}

		/// <summary>
		/// IP address used to reach the device
		/// </summary>
		public IPAddress AdapterAddress
		{
			get { return adapterAddress; }
		}

		/// <summary>
		/// Description of the device such as address
		/// </summary>
		public string Description
		{
			get
			{
				List<string> res = new List<string>();
				if(Type == ManikinFamilyType.LinkBox)
				{
					res.Add(Tools.GetDescription(ManikinType));
				}
				foreach(MDNSServiceItemLocation addr in deviceAddresses)
				{
					res.Add(addr.IPAddress.ToString());
				}
				return string.Join(", ", res.ToArray());
			}
		}

		/// <summary>
		/// Indicates if the device can communicate over an interface to this computer
		/// </summary>
		public bool IsReachable { get; private set; }

		/// <summary>
		/// SMB1 service address for device
		/// </summary>
		public IPAddress DeviceAddress
		{
			get { return deviceAddress; }
		}

		/// <summary>
		/// Calculates if the device can be reached from any interface of the computer
		/// </summary>
		/// <param name="networkInterfaces">List of interfaces provided by the OS</param>
		public void UpdateIsReachable(NetworkInterface[] networkInterfaces)
		{
			// The adapter is chosen from the interface where the first mDNS address was seen,
			// which must be the same address as deviceAddress.
			adapterInterface = NetworkTools.FindNetworkInterface(networkInterfaces, server.Addresses.First().InterfaceIndex);
			IsReachable = NetworkTools.IsReachable(adapterInterface, deviceAddress, out adapterAddress, out adapterMask, out suggestedAddress);
		}

		/// <summary>
		/// Constructs a device based on MDNS service provided. This allows the program using bonjour
		/// to discover a device offering the SMB1 service running rest on top of SSH
		/// </summary>
		/// <param name="server">The Bonjour/MDNS Service</param>
		/// <param name="type">Type device LinkBox, PT, RCPR</param>
		public SimPadDevice(MDNSServiceItem server, ManikinFamilyType type)
		{
			IsReachable = false;
			this.Type = type;
			this.server = server;			
			this.IsPlusPlatform = false; //Default if not mDNS works, this gets adjusted accordingly if mDNS works
			deviceAddresses = server.Addresses.ToArray();		
			// Devices found without a resolved address are rejected, so later code can rely on
			// deviceAddresses[0].
			if (deviceAddresses == null || deviceAddresses.Count() == 0)
			{
				throw new ApplicationException(Localization.Translate("No addresses available for device '{0}' yet, please try again in a short while.", server.FullName));
			}
			deviceAddress = deviceAddresses[0].IPAddress;
			Version = UnknownVersion;
			ManikinType = SimPadManikinType.NOT_DEFINED;
			string simpadName = server.HostName.ToLower ();
			string simpadLower = "simpad";
			// A host name such as "simpad-ab..." is treated as a plus platform when the 2nd and
			// 3rd characters after "simpad" are letters. The character right after "simpad" is not
			// checked.
			if (simpadName.StartsWith (simpadLower) && simpadName.Length >= (simpadLower.Length +3) 
			    && char.IsLetter (simpadName [simpadLower.Length + 1]) 
			    && char.IsLetter (simpadName [simpadLower.Length + 2])) {
				Platform = PlatformType.PT_SIMPAD_PLUS;			
			}
			
			// A "pf=" entry in the TXT record overrides the platform guessed from the host name.
			// If the entries repeat, the last valid one wins.
			foreach(string txt in server.TxtArray)
			{			
				if (txt.StartsWith("ver="))
				{					
					Version ver;
					if (Version.TryParse(txt.Substring("ver=".Length), out ver))
					{
						Version = ver;
						// IsNewVersion changes only when "ver=" parses, so an unparsable version
						// leaves it false.
						IsNewVersion = Version.Major >= 6;
					}
				}
				else if(txt.StartsWith("manikin="))
				{					
					SimPadManikinType manikinType;
					if(Enum.TryParse<SimPadManikinType>(txt.Substring("manikin=".Length), out manikinType))
					{
						ManikinType = manikinType;						
					}				
				}
				//Is set by D-Bus Interface in VitalStim LinkBox and services start script in PT and RCPR
				else if(txt.StartsWith("pf=")) 
				{
					PlatformType pf;
					if(Enum.TryParse<PlatformType>(txt.Substring("pf=".Length), out pf))
					{
						IsPlusPlatform = pf == PlatformType.PT_LINKBOX_PLUS || pf == PlatformType.PT_SIMPAD_PLUS;
						Platform = pf;
					}
					else
					{
						// An unparsable "pf=" value resets the platform even when the host name
						// had set it. IsPlusPlatform is left unchanged.
						Platform = PlatformType.PT_UNKNOWN;
					}
				}
			}
			string name = server.FullName;			
			// Only the part of the service name before the first dot is kept.
			int ix = name.IndexOf(".");
			if (ix != -1)
			{
				name = name.Substring(0, ix);
			}
			// A bracketed suffix with a space in front, for example "Name [ab:cd]", is removed,
			// giving "Name".
			name = System.Text.RegularExpressions.Regex.Replace(name, " \\[.+\\]", "");
			Name = name;			
		}		
	}
}
