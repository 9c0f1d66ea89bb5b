/*
 * Wraps each episode of a card in a checkable item for the dialog's list, and keeps the check
 * state on those items. When the dialog closes, the checked episodes are collected and passed to
 * the callback given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;
using Dramevan.CPRCardData;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Lets the user pick the episodes of a CPR card to import. When the dialog closes with OK the
    /// picked episodes go to the callback (in card order); Cancel imports nothing.
    /// </summary>
    public class SelectEpisodeViewModel : Screen
    {
        public class EpisodeItem : PropertyChangedBase
        {
            private bool _isSelected;
            public Episode Episode { get; set; }
            public string Text => Episode.TimeStamp + "  " + Episode.Compressions + " compressions, " + Episode.Duration + " s";
            public bool IsSelected { get { return _isSelected; } set { _isSelected = value; NotifyOfPropertyChange(() => IsSelected); } }
        }

        private readonly Action<IEnumerable<Episode>> _selected;

        public SelectEpisodeViewModel(CardData cardData, Action<IEnumerable<Episode>> selected)
        {
            _selected = selected;
            // A null episode list becomes an empty one, so the dialog opens with no rows instead
            // of throwing. The items keep the card's order.
            Episodes = (cardData.Episodes ?? new List<Episode>()).Select(e => new EpisodeItem { Episode = e }).ToList();
            DisplayName = cardData.CardNo1;
        }

        public List<EpisodeItem> Episodes { get; }

        /// <summary>
        /// ToList takes a snapshot, so later toggles don't change a sequence already handed to the
        /// callback.
        /// </summary>
        public IEnumerable<Episode> SelectedEpisodes => Episodes.Where(e => e.IsSelected).Select(e => e.Episode).ToList();

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The callback runs only on a closing deactivation whose view is a ChildWindow with
            // DialogResult true. A null or false result passes nothing.
            if (close && GetView() is ChildWindow window && window.DialogResult == true)
                _selected(SelectedEpisodes);
            return base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
