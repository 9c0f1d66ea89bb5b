namespace DramevanPlayer
{
    /// <summary>Marks the shells the bootstrapper can start (picked by the "shell" start parameter).</summary>
    public interface IShell { }
}
