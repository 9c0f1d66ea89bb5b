using System;
using System.IO;
using System.Xml.Serialization;
using Zalrevel.Wlan;

namespace WifiNetworkSelector.Properties
{
    /// <summary>
    /// The choices of the wizard and the runner. The two are separate programs, so the choices are
    /// kept in one XML file in the user's application data, read afresh by every Load.
    /// </summary>
    public class Settings
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Settings));

        public static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical", "WifiNetworkSelector", "Settings.xml"); }
        }

        /// <summary>The SSID of the chosen Wi-Fi network; null when none is chosen.</summary>
        public string SelectedNetwork { get; set; }
        public SelectedNetworkEnum SelectedNetworkType { get; set; }
        public bool ConnectSelectedNetworkAtLogon { get; set; } = true;
        public bool StartHostedNetworkAtLogon { get; set; }
        public bool ShareInternet { get; set; }
        public bool AlertIf5GHzWifiConnected { get; set; } = true;

        public static Settings Load()
        {
            if (!File.Exists(FilePath))
                return new Settings();
            using (var file = File.OpenRead(FilePath))
                return (Settings)serializer.Deserialize(file);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var file = File.Create(FilePath))
                serializer.Serialize(file, this);
        }
    }
}
