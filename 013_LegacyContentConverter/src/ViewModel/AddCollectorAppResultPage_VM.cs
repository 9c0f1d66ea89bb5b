/*
 * Shows the page after collector copying and sets its header. Its Next command, which is always
 * enabled, returns the main window to the source-selection page.
 */
namespace LegacyContentConverter.ViewModel
{
    public class AddCollectorAppResultPage_VM : PageBase
    {
        private MainWindow_VM Parent;

        public Command NextCommand { get; set; }

        public AddCollectorAppResultPage_VM(MainWindow_VM aParent)
        {
            Parent = aParent;

            NextCommand = new Command(CanNextCommand, DoNextCommand);
        }

        public bool CanNextCommand()
        {
            return true;
        }

        public void DoNextCommand(object o)
        {
            Parent.CurrentPage = Parent.SelectSourcePage;
        }

        public override void PageSelected()
        {
            base.PageSelected();

            Parent.HeaderText = LegacyContentConverter.Properties.Resources.Header_AddCollectorAppResult;
        }
    }
}
