using DramevanPlayer.Converters;

namespace DramevanPlayer.Views
{
    public partial class LogView
    {
        /// <summary>The converter the view's resources hold (Silverlight made a field of a named resource; WPF does not).</summary>
        private LogItemTextParserConverter logItemTextParserConverter => (LogItemTextParserConverter)Resources["logItemTextParserConverter"];
    }
}
