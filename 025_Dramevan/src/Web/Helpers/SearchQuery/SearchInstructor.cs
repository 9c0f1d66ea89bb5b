/*
 * Search filter on the instructor name typed into the simulation form. Valid is true only for
 * non-empty text. Search keeps simulations having at least one instructor whose Name contains that
 * text as a substring.
 */
using Dramevan.Poco;
using Dramevan.Web.ViewModel;
using System.Linq;

namespace Dramevan.Web.Helpers.SearchQuery
{
    public class SearchInstructor : ISearchQuery<Simulation>
    {
        SimulationForm _simulationForm;
        public SearchInstructor(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return (!string.IsNullOrEmpty(_simulationForm.Instructor));
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            return search.Where(simulation => simulation.Instructors.Any(p => p.Name.Contains(_simulationForm.Instructor)));
        }
    }
}
