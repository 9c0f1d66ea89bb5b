/*
 * Plain data holder carrying a device's Id, Name and Type as strings, with no validation or
 * behavior.
 */
namespace Dramevan.Web.JsonModel {
    public class DirectoryDeviceModel {
        public DirectoryDeviceModel() {
        }

        public string Id {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }

        public string Type {
            get;
            set;
        }
    }
}
