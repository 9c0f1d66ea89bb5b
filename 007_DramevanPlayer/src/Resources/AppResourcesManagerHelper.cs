using System.Windows;
using System.Windows.Markup;
using System.Threading;

namespace DramevanPlayer.Resources
{
    /// <summary>
    /// Resource Manager Class to do all resource helper functions
    /// </summary>
    public class AppResourcesManagerHelper
    {


        public static void SetXamlLanguage(FrameworkElement root)
        {
            if (root != null)
            {
                // Without this, XAML formatting and bindings use en-US rather than the thread's
                // culture. A null root is ignored.
                root.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name);
            }
        }
    }
}
