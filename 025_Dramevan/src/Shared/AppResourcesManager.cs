/*
 * Wraps AppResources for callers that need an instance property, plus one static loading-text
 * passthrough.
 */
using System.Web;

namespace Dramevan.Shared
{
    public class AppResourcesManager
    {
        private static AppResources _resources;
        public AppResourcesManager()
        {
            // The field is static, so each new instance replaces it and every instance's Resources
            // returns the latest one.
            _resources = new AppResources();
        }

        public AppResources Resources
        {
            get
            {
                return _resources;
            }
        }

        public static string Preloader_LoadingText
        {
            get
            {
                return AppResources.Preloader_LoadingText;
            }
        }
    }
}
