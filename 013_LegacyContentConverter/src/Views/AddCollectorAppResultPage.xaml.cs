using System.Windows.Controls;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    public partial class AddCollectorAppResultPage : UserControl
    {
        public AddCollectorAppResultPage(MainWindow_VM aParent)
        {
            InitializeComponent();

            DataContext = new AddCollectorAppResultPage_VM(aParent);
        }
    }
}
