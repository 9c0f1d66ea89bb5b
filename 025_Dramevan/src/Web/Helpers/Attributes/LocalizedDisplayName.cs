/*
 * A display-name attribute whose text is looked up by key in the AppResources resource manager.
 */
namespace Dramevan.Web.Helpers.Attributes
{
  using System.ComponentModel;
  using System.Web;
    using Dramevan.Shared;
    using System.Resources;

    public class LocalizedDisplayName : DisplayNameAttribute
    {
        private static ResourceManager _rm = new ResourceManager(typeof(AppResources));

        private string DisplayNameKey { get; set; }

        public LocalizedDisplayName(string displayNameKey)
            : base(GetstringFromResource(displayNameKey))
        {
            DisplayNameKey = displayNameKey;
        }

        private static string GetstringFromResource(string resourceId)
        {
            return _rm.GetString(resourceId);
        }

        /// <summary>
        /// Looks the key up again on every read, so the text follows the current UI culture rather
        /// than the culture at construction; a missing key returns null.
        /// </summary>
        public override string DisplayName
        {
            get { return _rm.GetString(DisplayNameKey); }
        }
    }
}
