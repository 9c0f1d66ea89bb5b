using System.Configuration;

namespace Simbox
{
    public static class Util
    {
        /// <summary>The password of exported session archives: the "zipPassword" app setting (none when unset).</summary>
        public static string GetZipPassword() => ConfigurationManager.AppSettings["zipPassword"];
    }
}
