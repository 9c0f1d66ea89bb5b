/*
 * Filters simulations whose Description contains the form's SimulationDescription text; Valid
 * keeps the filter out of the query when that text is null or empty.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    /// <summary>
    /// Search Simulation by Description
    /// </summary>
    public class SearchSimulationDescription : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchSimulationDescription(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return !string.IsNullOrEmpty(_simulationForm.SimulationDescription);
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // This is a substring match, so "debrief" matches a description reading "Team debrief
            // notes".
            return search.Where(simulation => simulation.Description.Contains(_simulationForm.SimulationDescription));
        }
    }
}
