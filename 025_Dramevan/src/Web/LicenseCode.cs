namespace Dramevan.Web
{
    /// <summary>The licence a client states when it starts a recording (-1: none, the server's own licence decides).</summary>
    public enum LicenseCode
    {
        SimViewer = 2,
    }
}
