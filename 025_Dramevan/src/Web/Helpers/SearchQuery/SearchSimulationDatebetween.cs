namespace Dramevan.Web.Helpers.SearchQuery
{
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Web.ViewModel;

    public class SearchSimulationDatebetween : ISearchQuery<Simulation>
    {
        private SimulationForm _simulationForm;

        public SearchSimulationDatebetween(SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            // The filter applies only when both dates are given. Setting just one of them filters
            // nothing.
            return _simulationForm.StartDate.HasValue && _simulationForm.EndDate.HasValue;
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // Both ends are inclusive. The end date covers the whole of that day, so a simulation
            // created later that same day still falls inside the range.
            var endExclusive = _simulationForm.EndDate.Value.Date.AddDays(1);
            return search.Where(simulation => simulation.Created >= _simulationForm.StartDate.Value && simulation.Created < endExclusive);
        }
    }
}
