/*
 * Filters simulations by participant name when the form's ParticipantName is filled in; the
 * builder calls Valid to decide whether Search is applied.
 */
namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    public class SearchParticipantName : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchParticipantName(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return !string.IsNullOrEmpty(_simulationForm.ParticipantName);
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // A simulation is kept if any one participant's name contains the text, e.g. "ann"
            // matches "Joanna".
            return search.Where(simulation => simulation.Participants.Any(p => p.Name.Contains(_simulationForm.ParticipantName)));
        }
    }
}
