// Stand-in for WPF's Application and DesignerProperties of PresentationFramework, which Mono does not
// have, so that the debrief player's App (an Application) and its platform provider load under Mono in
// the player's tests: the application of the process with its dispatcher, and the design-mode property
// that a designer turns on. Windows loads the framework's own assembly instead.
using System.Windows;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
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
