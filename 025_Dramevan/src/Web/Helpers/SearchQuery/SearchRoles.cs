/*
 * Filters simulations to those with a participant holding the form's selected role; it applies
 * only when RoleId has a value.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    /// <summary>
    /// Search simulation by Role
    /// </summary>
    public class SearchRoles : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchRoles(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return _simulationForm.RoleId.HasValue;
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // Valid ensures RoleId is set, so with RoleId 3 a simulation is kept if any
            // participant has role 3.
            return search.Where(simulation => simulation.Participants.Any(p => p.ParticipantRoleId == _simulationForm.RoleId));
        }
    }
}
