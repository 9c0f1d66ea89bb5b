/*
 * Search filter for the favourite checkbox in the simulation form. Valid is true only when
 * Favorite is set, so whenever Search applies, it keeps just the simulations marked Favorite.
 */
using Dramevan.Poco;
using Dramevan.Web.ViewModel;
using System.Linq;

namespace Dramevan.Web.Helpers.SearchQuery
{
    public class SearchSimulationFavorite : ISearchQuery<Simulation>
    {
        SimulationForm _simulationForm;

        public SearchSimulationFavorite(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return _simulationForm.Favorite;
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            return search.Where(x => x.Favorite == _simulationForm.Favorite);
        }
    }
}
