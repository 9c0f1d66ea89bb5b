/*
 * Lets a layout manager enumerate the host's panes, refresh user layouts and read layout category
 * names.
 */
using System.Collections.Generic;

namespace InstructorApplication
{
    interface ILayoutManagerParent
    {
        IEnumerable<PaneBase> Panes { get; }
        void UpdateUserLayouts();
        string[] GetLayoutCategories();
    }
}
