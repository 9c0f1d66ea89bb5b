// ReSharper disable once CheckNamespace

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Represents an enumeration with all viewer logitem dialog tabs.
    /// </summary>
    public enum EventLibraryTab
    {
        /// <summary>
        /// Represents the event tab.
        /// </summary>
        Events = 0, 

        /// <summary>
        /// Represents the drugs tab.
        /// </summary>
        Drugs = 1
    }
}
