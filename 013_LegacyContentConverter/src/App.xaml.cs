using System.Windows;

namespace LegacyContentConverter
{
    public partial class App : Application
    {
    }
}
