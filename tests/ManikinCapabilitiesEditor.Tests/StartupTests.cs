using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using ManikinCapabilitiesEditor;
using Xunit;

public class StartupTests
{
    // App.xaml's StartupUri is "MainWindow.xaml", which WPF looks up from the application's root.
    [Fact]
    public void MainWindowIsCompiledWhereStartupUriLooks()
    {
        Assembly program = typeof(CapabilitiesViewModel).Assembly;
        using (var reader = new ResourceReader(program.GetManifestResourceStream(program.GetName().Name + ".g.resources")))
            Assert.Contains("mainwindow.baml", reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
    }
}
