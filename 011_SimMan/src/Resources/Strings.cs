/*
 * Exposes one ResourceManager over the "SimMan.Resources.Strings" resources of this assembly,
 * created on first access.
 */
using System.Resources;

namespace SimMan.Resources
{
    /// <summary>The editor's own texts (Strings.resx), looked up by Params.resTranslate.</summary>
    public static class Strings
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The first read creates the manager, and every later read returns that same
                // instance.
                if (resourceManager == null)
                    resourceManager = new ResourceManager("SimMan.Resources.Strings", typeof(Strings).Assembly);
                return resourceManager;
            }
        }
    }
}
