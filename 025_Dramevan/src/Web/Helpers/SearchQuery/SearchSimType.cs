/*
 * Filters simulations whose SimTypeName contains the form's SimTypeName text; it applies only when
 * that text is non-empty.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    /// <summary>
    /// Search Simulation by SimType
    /// </summary>
    public class SearchSimType : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchSimType(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return !string.IsNullOrEmpty(_simulationForm.SimTypeName);
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // This is a substring match, so the text "Adult" keeps a simulation whose SimTypeName
            // is "Adult Patient".
            return search.Where(simulation => simulation.SimTypeName.Contains(_simulationForm.SimTypeName));
        }
    }
}
