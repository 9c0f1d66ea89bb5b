// Stand-in for WPF's Application, DesignerProperties and ThemeInfoAttribute of PresentationFramework,
// which Mono does not have, so that the debrief player's App (an Application), its platform provider and
// its assembly's attributes load under Mono in the player's tests: the application of the process with
// its dispatcher, the design-mode property that a designer turns on, and where the assembly's theme
// styles are. Windows loads the framework's own assembly instead.
using System.Windows;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
    }

    public enum ResourceDictionaryLocation { None = 0, SourceAssembly = 1, ExternalAssembly = 2 }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation)
        {
        }
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static readonly DependencyProperty IsInDesignModeProperty = DependencyProperty.RegisterAttached("IsInDesignMode", typeof(bool), typeof(DesignerProperties), new PropertyMetadata(false));

        public static bool GetIsInDesignMode(DependencyObject element) { return (bool)element.GetValue(IsInDesignModeProperty); }
    }
}
