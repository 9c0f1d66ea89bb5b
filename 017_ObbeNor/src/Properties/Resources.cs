/*
 * Typed access to the embedded string table: every property looks up its key through one shared
 * ResourceManager on each read, so the text follows the thread's current UI culture.
 */
using System.Resources;

namespace ObbeNor.Properties
{
    /// <summary>The texts of Resources.resx.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or every getter throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("ObbeNor.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// When the resource file is found but the key is not, GetString returns null instead of
        /// throwing.
        /// </summary>
        internal static string ConnectionState_Connecting { get { return resourceManager.GetString("ConnectionState_Connecting"); } }
        internal static string ConnectionState_Failed { get { return resourceManager.GetString("ConnectionState_Failed"); } }
        internal static string ConnectionState_FailedAndIsNowUsingFallback { get { return resourceManager.GetString("ConnectionState_FailedAndIsNowUsingFallback"); } }
        internal static string ConnectionState_Succeeded { get { return resourceManager.GetString("ConnectionState_Succeeded"); } }
        internal static string Description_LocallyHostedNetwork { get { return resourceManager.GetString("Description_LocallyHostedNetwork"); } }
        internal static string Warning_AdHoc_SSID_AlreadyExists { get { return resourceManager.GetString("Warning_AdHoc_SSID_AlreadyExists"); } }
        internal static string Warning_AdHoc_Title_SSID_AlreadyExists { get { return resourceManager.GetString("Warning_AdHoc_Title_SSID_AlreadyExists"); } }
        internal static string WifiNetworkType_ExternalWifi { get { return resourceManager.GetString("WifiNetworkType_ExternalWifi"); } }
        internal static string WifiNetworkType_StandardSimLink { get { return resourceManager.GetString("WifiNetworkType_StandardSimLink"); } }
        internal static string WifiNetworkType_CustomSimLink { get { return resourceManager.GetString("WifiNetworkType_CustomSimLink"); } }
    }
}
