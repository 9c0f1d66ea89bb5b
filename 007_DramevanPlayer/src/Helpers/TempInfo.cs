/*
 * Holds a user name in a single shared TempInfo instance, created on first access to
 * TempInfoInstance; the private constructor keeps other code from creating more instances.
 */
namespace DramevanPlayer.Helpers
{
    public class TempInfo
    {
        private static TempInfo instance;
        private TempInfo()
        {
        }

        public static TempInfo TempInfoInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TempInfo();
                }

                return instance;
            }
        }

        public string UserName { get; set; }
    }
}
