/*
 * Lets the user choose which found resources to convert, then moves on to conversion. Its tree is
 * the root's own child list, so selections made here change the nodes the search filled.
 */
using System.Collections.ObjectModel;

namespace LegacyContentConverter.ViewModel
{
    public class SelectResourcesToConvertPage_VM : PageBase
    {
        MainWindow_VM Parent;

        public ObservableCollection<ResourceTree_VM> ResourcesTree { get { return Parent.ResourcesToConvert.Children; } }
        public Command ConvertCommand { get; set; }

        public SelectResourcesToConvertPage_VM(MainWindow_VM aParent)
        {
            Parent = aParent;
            // Resets conversion state across the whole tree, clearing every source's error and
            // warning flags; ResourcesToConvert must already exist.
            Parent.ResourcesToConvert.IsConverted = false;
            
            ConvertCommand = new Command(CanConvert, OnConvertCommand);
        }

        public bool CanConvert()
        {
            return true;
        }

        public void OnConvertCommand(object o)
        {
            Parent.CurrentPage = Parent.ConvertingPage;
        }

        public override void PageSelected()
        {
            Parent.HeaderText = LegacyContentConverter.Properties.Resources.Header_SelectResourcesToConvert;
        }
    }
}
