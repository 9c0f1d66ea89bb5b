/*
 * Displays a single information string. The string is given at construction and can be replaced
 * later with a change notification.
 */
namespace DramevanPlayer.ViewModels
{
    using System.ComponentModel.Composition;
    using Caliburn.Micro;

    [Export(typeof(InfoViewModel))]
    public class InfoViewModel : Screen
    {
        public InfoViewModel(string information)
        {
            _information = information;
        }

        private string _information;
        /// <summary>
        /// The setter notifies the view; the constructor assigns the field without notifying.
        /// </summary>
        public string Information
        {
            get { return _information; }
            set
            {
                _information = value;
                NotifyOfPropertyChange(() => Information);
            }
        }
    }
}
