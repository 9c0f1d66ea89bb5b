using System.IO;
using System.Reflection;
using Renci.SshNet;

namespace ObbeNor
{
	/// <summary>
	/// Helper methods for establishing an SSH connection
	/// Different OS's and Devices use different connection methods.
	/// </summary>
	static class SimPadConnectInfo 
	{
		/// <summary>
		/// Both keys are loaded once by the static constructor and then shared by every connection.
		/// </summary>
		private static PrivateKeyFile key;
		private static PrivateKeyFile keyPlus;

		/// <summary>
		/// The PT/RCPR Manikins Linux OS use a different Username and Password
		/// The OS also allows LAN-based communication in addition to USB-based
		/// communication
		/// </summary>
		public static string UserName (SimPadDevice.PlatformType platform)
		{
			// Both plus platforms use the same account and key. Every other platform value,
			// including PT_UNKNOWN, falls back to the older account.
			if (platform == SimPadDevice.PlatformType.PT_SIMPAD_PLUS || platform == SimPadDevice.PlatformType.PT_LINKBOX_PLUS)
			{
				return "root";
			}
			else
			{
			    return "vitalsim2";
			}
		}

		/// <summary>
		/// Setup of encryption keys
		/// </summary>
		static SimPadConnectInfo () 
		{
			// If a resource name does not match an embedded resource, the stream is null and the
			// first use of this class fails with a type initialization error.
			Stream s = typeof(SimPadUploader).Assembly.GetManifestResourceStream ("ObbeNor.SimPad.simpad_service.rsa");
			key = new PrivateKeyFile (s);
			s.Close ();
			Stream s2 = typeof(SimPadUploader).Assembly.GetManifestResourceStream ("ObbeNor.SimPad.simpad_plus_service.rsa");
			keyPlus = new PrivateKeyFile (s2);
			s2.Close ();
		}
		
		/// <summary>
		/// Select the type of key to use for communication with the device
		/// based on platform
		/// </summary>
		public static PrivateKeyFile Key(SimPadDevice.PlatformType platform)
		{
			if(platform == SimPadDevice.PlatformType.PT_SIMPAD_PLUS || platform == SimPadDevice.PlatformType.PT_LINKBOX_PLUS)
			{
				return keyPlus;
			}
			return key;
		}
	}
}
