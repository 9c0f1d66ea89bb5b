using System.Collections.ObjectModel;

namespace DirectoryLib
{
    /// <summary>
    /// Finds the capture devices and keeps Devices up to date while it runs.
    /// </summary>
    public interface IDirectoryService
    {
        ObservableCollection<DirectoryDevice> Devices { get; }

        void Run();
        void Shutdown();

        /// <summary>
        /// The device with this id, or null if there is none.
        /// </summary>
        DirectoryDevice GetDevice(string id);
    }
}
