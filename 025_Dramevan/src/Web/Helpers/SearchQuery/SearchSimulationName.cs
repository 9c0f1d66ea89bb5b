/*
 * Filters simulations by a substring of their Name, taken from the form's SimulationName; it
 * applies only when that field is non-empty.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    /// <summary>
    /// Search simulation by Name
    /// </summary>
    public class SearchSimulationName : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchSimulationName(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return !string.IsNullOrEmpty(_simulationForm.SimulationName);
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // For example, the text "ward" keeps simulations named "ward round" and "Toward".
            return search.Where(simulation => simulation.Name.Contains(_simulationForm.SimulationName));
        }
    }
}
