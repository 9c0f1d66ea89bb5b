/*
 * Combines all the simulation search filters into one query. The constructor builds every filter
 * from the same SimulationForm, and DoSearch passes the query through them in list order. Only
 * filters whose Valid returns true are applied, and each one adds another Where, so results must
 * match every filled-in field.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Collections.Generic;
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    public class SearchQueryBuilder
    {
        private List<ISearchQuery<Simulation>> _searchQueries;

        public SearchQueryBuilder(SimulationForm simulationForm)
        {
            // Each filter holds a reference to the same form, so changes made to the form before
            // DoSearch runs are still seen.
            _searchQueries = new List<ISearchQuery<Simulation>>
                                {
                                    new SearchRoles(simulationForm),
                                    new SearchParticipantName(simulationForm),
                                    new SearchSimType(simulationForm),
                                    new SearchSimulationDatebetween(simulationForm),
                                    new SearchSimulationDescription(simulationForm),
                                    new SearchSimulationName(simulationForm),
                                    new SearchInstructor(simulationForm),
                                    new SearchSimulationFavorite(simulationForm),
                                    new SearchCourse(simulationForm),
                                    new SearchClass(simulationForm),
                                    new SearchScenarioName(simulationForm),
                                };
        }

        public IQueryable<Simulation> DoSearch(IQueryable<Simulation> search)
        {
            foreach (var searchQuery in _searchQueries)
            {
                // A filter whose form field is empty is skipped, so an empty form returns the
                // query unchanged.
                if (searchQuery.Valid())
                {
                    search = searchQuery.Search(search);
                }
            }

            return search;
        }
    }
}
