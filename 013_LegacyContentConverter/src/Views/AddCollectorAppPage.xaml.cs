using System.Windows.Controls;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    public partial class AddCollectorAppPage : UserControl
    {
        public AddCollectorAppPage(MainWindow_VM aParent)
        {
            InitializeComponent();

            DataContext = new AddCollectorAppPage_VM(aParent);
        }
    }
}
