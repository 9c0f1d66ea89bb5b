/*
 * Turns Windows Internet Connection Sharing on and off by running IcsManager.exe and waiting for
 * it to exit. EnableSharing passes two interface IDs: the adapter that routes to the internet,
 * found through GetBestInterfaceEx, and the hosted network adapter reported by WlanHost.Manager.
 * The lookup methods return null on any failure instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WifiNetworkSelector
{
	using Logger = Zalrevel.Startup.Log;
	public class InternetSharing
	{
		#region DLL import
		[DllImport( "Iphlpapi", SetLastError = true )]
		internal static extern int GetBestInterfaceEx( byte[] socketAddress, out int pdwBestIfIndex );
		#endregion

		public static void DisableSharing()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo
			{
				FileName = "IcsManager.exe",
				Arguments = "disable",
				CreateNoWindow = true,
				UseShellExecute = false,
				ErrorDialog = false
			};
			// The tool's exit code is not read.
			Process.Start(startInfo).WaitForExit();
		}

		public static void EnableSharing( string hostedNetworkName )
		{
			Console.Write( "Get internet interface: " );
			var internetInterfaceId = GetInternetInterfaceID();

			Console.WriteLine( internetInterfaceId );

			Console.Write( "Get hosted interface: " );
			var hostedInterfaceId = GetHostedInterfaceID();

			Console.WriteLine( hostedInterfaceId );

			// When no internet interface is found, no command runs, although the hosted ID has
			// already been queried.
			if ( internetInterfaceId != null )
			{
				ProcessStartInfo startInfo = new ProcessStartInfo
				{
					FileName = "IcsManager.exe",
					Arguments = String.Format( "enable \"{0}\" \"{1}\" force", internetInterfaceId, hostedInterfaceId ),
					CreateNoWindow = true,
					UseShellExecute = false,
					ErrorDialog = false
				};
				Process.Start( startInfo ).WaitForExit();
			}
		}

		public static string GetHostedInterfaceID()
		{
			var status = WlanHost.Manager.QueryStatus();

			// Braces and upper case match the NetworkInterface.Id form, so a device GUID 1a2b…
			// becomes "{1A2B…}".
			return ( "{" + status.IPDeviceID.ToString() + "}" ).ToUpper();
		}

		public static string GetInternetInterfaceID()
		{
			try
			{
				int ifIndex;
				// Resolves the host name, takes its first address with port 0 and passes the
				// serialized socket address. A nonzero result throws a Win32Exception, which the
				// catch turns into null.
				if ( GetBestInterfaceEx( CopyArray( new IPEndPoint( Dns.GetHostEntry( "www.vendor.example" ).AddressList.FirstOrDefault(), 0 ).Serialize() ), out ifIndex ) != 0 )
				{
					throw new Win32Exception();
				}
				// Picks the adapter whose IPv4 or IPv6 interface index matches; First throws when
				// none does, which also gives null.
				return NetworkInterface.GetAllNetworkInterfaces()
														.Where( ni => ( ni.Supports( NetworkInterfaceComponent.IPv4 ) && ni.GetIPProperties().GetIPv4Properties().Index == ifIndex ) || ( ni.Supports( NetworkInterfaceComponent.IPv6 ) && ni.GetIPProperties().GetIPv6Properties().Index == ifIndex ) )
														.First()
														.Id.ToUpper();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Same lookup as GetInternetInterfaceID, but returns the adapter's display name.
		/// </summary>
		public static string GetInternetInterface()
		{
			try
			{
				int ifIndex;
				if ( GetBestInterfaceEx( CopyArray( new IPEndPoint( Dns.GetHostEntry( "www.vendor.example" ).AddressList.FirstOrDefault(), 0 ).Serialize() ), out ifIndex ) != 0 )
				{
					throw new Win32Exception();
				}
				return NetworkInterface.GetAllNetworkInterfaces()
														.Where( ni => ( ni.Supports( NetworkInterfaceComponent.IPv4 ) && ni.GetIPProperties().GetIPv4Properties().Index == ifIndex ) || ( ni.Supports( NetworkInterfaceComponent.IPv6 ) && ni.GetIPProperties().GetIPv6Properties().Index == ifIndex ) )
														.First()
														.Name;
			}
			catch
		{
			return null;
		}
		}

		/// <summary>
		/// Copies the SocketAddress bytes into a plain array, since GetBestInterfaceEx takes a raw
		/// buffer.
		/// </summary>
		private static byte[] CopyArray( SocketAddress sa )
		{
			var data = new byte[sa.Size];
			for ( int index = 0; index < data.Length; index++ )
				data[index] = sa[index];

			return data;
		}
	}
}
