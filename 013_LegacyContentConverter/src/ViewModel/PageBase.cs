/*
 * Base view model for pages, with empty selection hooks for subclasses to override.
 */
namespace LegacyContentConverter.ViewModel
{
    public class PageBase : ViewModelBase
    {
        public virtual void PageSelected()
        {
        }
        public virtual void PageUnselected()
        {
        }
    }
}
