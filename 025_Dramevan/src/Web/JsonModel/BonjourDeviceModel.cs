/*
 * Plain data holder for a discovered device's model name, IP address and port, each kept as a
 * string.
 */
namespace Dramevan.Web.JsonModel {
    public class BonjourDeviceModel {
        public BonjourDeviceModel() {
        }

        public string ModelName {
            get;
            set;
        }

        public string IpAddress {
            get;
            set;
        }

        public string Port {
            get;
            set;
        }
    }
}
