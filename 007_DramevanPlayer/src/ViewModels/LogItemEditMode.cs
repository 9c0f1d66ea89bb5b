// ReSharper disable once CheckNamespace
namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Specifies the mode the EventLog is editing from.
    /// </summary>
    public enum LogItemEditMode
    {
        /// <summary>Specifies the user is creating a new logitem.</summary>
        New,

        /// <summary>Specifies the user is editing an existing logitem.</summary>
        Edit
    }
}
