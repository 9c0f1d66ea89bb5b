// Stand-in for the licence system behind the programs' session licence checks, which is not
// rebuilt here. It always refuses: no licence can be had from it.
namespace LicenseService
{
    public static class LicenseServer
    {
        /// <summary>Asks for a session licence for the product; the answer is always no.</summary>
        public static bool RequestSessionLicense(string product)
        {
            return false;
        }
    }
}
