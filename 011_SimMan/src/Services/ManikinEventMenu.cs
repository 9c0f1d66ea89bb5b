using System.Windows.Forms;

namespace SimMan
{
    /// <summary>The menu of the manikin events (the classic ABC and miscellaneous menus) an event can test.</summary>
    public class ManikinEventMenu : ContextMenuStrip
    {
        public ManikinEventMenu()
        {
            addCategory(ABCActionEvent.Category, ABCActionEvent.Events);
            addCategory(MiscActionEvent.Category, MiscActionEvent.Events);
        }

        private void addCategory(string category, string[] events)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(Params.resTranslate(category));
            foreach (string e in events)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(Params.resTranslate(e));
                item.Tag = e;
                menu.DropDownItems.Add(item);
            }
            Items.Add(menu);
        }
    }
}
