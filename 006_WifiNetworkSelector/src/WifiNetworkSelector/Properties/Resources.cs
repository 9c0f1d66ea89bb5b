using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace WifiNetworkSelector.Properties
{
    /// <summary>
    /// The texts of Resources.resx, in the current UI culture, and the two tray pictures, which are
    /// plain placeholders (green: all well, red: after an error).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must be the embedded .resx's full name, or every lookup throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager manager = new ResourceManager("WifiNetworkSelector.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each property reads the key
        /// equal to its own name. Renaming a property changes its key. A missing key gives null. No
        /// culture is passed, so the current UI culture is used.
        /// </summary>
        private static string Get([CallerMemberName] string name = null)
        {
            return manager.GetString(name);
        }

        internal static Bitmap Image_WifiSelect_OK
        {
            // Each get builds a new bitmap; the caller owns it and should dispose it.
            get { return Square(Color.Green); }
        }

        internal static Bitmap Image_WifiSelect_Error
        {
            get { return Square(Color.Red); }
        }

        private static Bitmap Square(Color color)
        {
            // A new Bitmap is transparent until Clear paints it.
            var picture = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(picture))
                graphics.Clear(color);
            return picture;
        }

        /// <summary>
        /// These names must stay equal to the keys in Resources.resx.
        /// </summary>
        internal static string Apply => Get();
        internal static string Close => Get();
        internal static string Next => Get();
        internal static string Detected5GHzWarningText => Get();
        internal static string Detected5GHzWarningTitle => Get();
        internal static string HostedNetworkStatus_Active => Get();
        internal static string HostedNetworkStatus_Idle => Get();
        internal static string HostedNetworkStatus_Unavailable => Get();
        internal static string NetworkPatch_BaseText => Get();
        internal static string NetworkPatch_ConnectFail => Get();
        internal static string NetworkPatch_NoButton => Get();
        internal static string NetworkPatch_OKButton => Get();
        internal static string NetworkPatch_Text => Get();
        internal static string NetworkPatch_Text2 => Get();
        internal static string NetworkPatch_Title => Get();
        internal static string NetworkPatch_YesButton => Get();
        internal static string NetworkPatchNoDriver_Text => Get();
        internal static string NetworkPatchNoDriver_Title => Get();
        internal static string Notify_ChangedWifiFailFormat => Get();
        internal static string Notify_ChangedWifiOKFormat => Get();
        internal static string Notify_ClickToOpen => Get();
        internal static string Notify_FailedRemovedLinkboxIP => Get();
        internal static string Notify_FailedToShareHost => Get();
        internal static string Notify_FailedToStartHost => Get();
        internal static string Notify_GenericTitle => Get();
        internal static string Notify_HostedNetworkStarted => Get();
        internal static string Notify_RemovedLinkboxIP => Get();
        internal static string Notify_WifiNotFound => Get();
        internal static string Status_Starting => Get();
        internal static string Status_Stopping => Get();
    }
}
