/*
 * Advanced simulation search form whose fields feed the filters that SearchQueryBuilder applies,
 * while Simulations holds a page of results. The constructor resolves the unit of work from the
 * Unity container and loads every participant role into Roles. Each option's value is a role Id,
 * matching the RoleId that SearchRoles compares with participants.
 */
namespace Dramevan.Web.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using Dramevan.Web.Helpers.Attributes;
    using Unity;
    using Poco;
    using Webdiyer.WebControls.Mvc;
    using Dramevan.Repositories.Interfaces;
    using Dramevan.Web.Helpers;

    public class SimulationForm
    {
        #region Properties

        /// <summary>
        /// Value is the role Id as text, e.g. Id 2 gives "2", which lines up with the int RoleId.
        /// </summary>
        public List<SelectListItem> Roles { get; set; }

        /// <summary>
        /// Matched as a substring of each simulation's SimTypeName; null or empty skips that
        /// filter.
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedPatientSimulator")]
        public string SimTypeName { get; set; }

        /// <summary>
        /// Matched as a substring of any participant's name; null or empty leaves participants
        /// unfiltered.
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedParticipant")]
        public string ParticipantName { get; set; }

        [LocalizedDisplayName("SimulationSearchAdvancedInstructor")]
        public string Instructor { get; set; }
        
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public PagedList<Simulation> Simulations { get; set; }

        /// <summary>
        /// Nullable so that no selection means no role filter, because SearchRoles applies only
        /// when this has a value.
        /// </summary>
        public int? RoleId { get; set; }

        /// <summary>
        /// The search is simulations using the Name property
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedSimulationName")]
        public string SimulationName { get; set; }

        /// <summary>
        /// The search is simulations using the Description attribute
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedSummaryNotes")]
        public string SimulationDescription { get; set; }

        /// <summary>
        /// A start date to search for simulations between
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedStartDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// An end date to search for simulations between
        /// </summary>
        [LocalizedDisplayName("SimulationSearchAdvancedEndDate")]
        public DateTime? EndDate { get; set; }

        [LocalizedDisplayName("SimulationSearchAdvancedProtected")]
        public bool Favorite { get; set; }

        
        [LocalizedDisplayName("SimulationSearchAdvancedCourse")]
        public string CourseName { get; set; }

        [LocalizedDisplayName("SimulationSearchAdvancedClass")]
        public string ClassName { get; set; }

        [LocalizedDisplayName("SimulationSearchAdvancedScenarioName")]
        public string ScenarioName { get; set; }

        [LocalizedDisplayName("SimulationSearchAdvancedDebriefingSystemName")]
        public string ServerName { get; set; }

        #endregion

        #region Constructors and Destructors

        public SimulationForm()
        {
            // Runs on every construction, including when model binding creates the form, so each
            // instance queries the repository.
            IUnitOfWork unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();

            // ToList loads the roles before Select, so the projection, including Id.ToString(),
            // runs in memory rather than inside the repository query.
            Roles = unitOfWork.ParticipantRole.Get().ToList().Select(x => new SelectListItem
            {
                Text = x.RoleName,
                Value = x.Id.ToString(),
            }).ToList();
        }

        #endregion
    }
}
