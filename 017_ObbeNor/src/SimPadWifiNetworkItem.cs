/*
 * Holds one entry of the Wi-Fi network list: the network's SSID, display name, description,
 * tooltip and signal quality, all fixed when it is constructed. Its SelectedCommand hands the item
 * back to the owning SimPadWifiViewModel through SelectNetwork, which copies the item's name and
 * ad hoc flag into the connection form.
 */
using System.ComponentModel;

namespace ObbeNor
{
    class SimPadWifiNetworkItem 
    {
       /// <summary>
       /// Display name used in place of a blank SSID; SelectNetwork compares against it to clear
       /// the name field.
       /// </summary>
       public static readonly string OtherNetwork = Localization.Translate("Other Network");

        public string Ssid {get; private set;}
        public bool IsLocalAdHoc { get; private set; }
        public bool IsAdhoc { get; private set; }
        public string Name {get; private set;}
        public string Description { get; private set; }
        public string ToolTip { get; private set; }
        public bool GotSignal { get { return SignalStrength > 0; } }
        public double SignalStrength { get; private set; }

        SimPadWifiViewModel parent;
        
        public SimPadWifiNetworkItem(SimPadWifiViewModel parent, string ssid, bool isAdhoc, string name, string description, string tooltip, double signalStrength)
        {
            SignalStrength = signalStrength;
            Ssid = ssid;
            IsAdhoc = isAdhoc;
            this.parent = parent;
            Name = name;
            Description = description;
            ToolTip = tooltip;
        }
        void Selected()
        {
            parent.SelectNetwork(this); 
        }

        public System.Windows.Input.ICommand SelectedCommand
        {
            get
            {
                // Each read builds a new command, and the command parameter is ignored.
                return new DelegateCommand((o) => {Selected();});
            }
        }

    }
}
