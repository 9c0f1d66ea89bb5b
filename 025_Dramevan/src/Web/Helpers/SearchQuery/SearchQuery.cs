/*
 * Three ISearchQuery<Simulation> filters, each holding a SimulationForm, narrow a Simulation query
 * by class name, course name or scenario name. Valid reports whether the matching form field is
 * non-empty. Search appends a Where clause on the matching column and returns the composed query
 * without running it, so several filters can be chained on one query.
 */
using Dramevan.Poco;
using System;
using System.Linq;

namespace Dramevan.Web.Helpers.SearchQuery
{
    public class SearchClass : ISearchQuery<Simulation>
    {
        Dramevan.Web.ViewModel.SimulationForm _simulationForm;

        public SearchClass(Dramevan.Web.ViewModel.SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return (!String.IsNullOrEmpty(_simulationForm.ClassName));
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            // Contains gives a substring match, e.g. form value A1 keeps a simulation whose
            // ClassName is 2A1B; the course and scenario filters work the same way.
            return search.Where(simulation => simulation.ClassName.Contains(_simulationForm.ClassName));
        }


    }

    public class SearchCourse : ISearchQuery<Simulation>
    {
        Dramevan.Web.ViewModel.SimulationForm _simulationForm;

        public SearchCourse(Dramevan.Web.ViewModel.SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return (!String.IsNullOrEmpty(_simulationForm.CourseName));
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            return search.Where(simulation => simulation.CourseName.Contains(_simulationForm.CourseName));
        }


    }

    public class SearchScenarioName : ISearchQuery<Simulation>
    {
        Dramevan.Web.ViewModel.SimulationForm _simulationForm;

        public SearchScenarioName(Dramevan.Web.ViewModel.SimulationForm simulationForm)
        {
            _simulationForm = simulationForm;
        }

        public bool Valid()
        {
            return (!String.IsNullOrEmpty(_simulationForm.ScenarioName));
        }

        public IQueryable<Simulation> Search(IQueryable<Simulation> search)
        {
            return search.Where(simulation => simulation.ScenarioName.Contains(_simulationForm.ScenarioName));
        }


    }

}
