namespace Dramevan.Web.Helpers.DramevanFileParser
{
    using System;
    using System.IO;
    using System.Linq;
    using Dramevan.Poco;
    using Dramevan.Repositories.Interfaces;
    using Dramevan.Web.JsonModel;
    using DriverListWrapper;

    /// <summary>
    /// Parser for legacy EventLog.
    /// </summary>
    public class LegacyEventLogParser : IDramevanFileParser
    {
        private Guid _simulationId;
        private IUnitOfWork _unitOfWork;
        private DebriefViewerService _debriefViewerService;
        private DateTime? _sessionCreateServerTime;
        private TimeSpan _clientTimeOffset;

        /// <summary>
        /// Initializes a new instance of the LegacyEventLogParser class.
        /// </summary>
        /// <param name="simulationId">Simulation id.</param>
        /// <param name="unitOfWork">Unit of work.</param>
        /// <param name="simulationManager">Simulation Manager.</param>
        public LegacyEventLogParser(Guid simulationId, IUnitOfWork unitOfWork, ISimulationManager simulationManager)
        {
            this._simulationId = simulationId;
            this._unitOfWork = unitOfWork;
            this._debriefViewerService = new DebriefViewerService(unitOfWork, simulationManager);
            if (simulationManager != null && simulationManager.SessionInfo != null)
            {
                this._clientTimeOffset = simulationManager.SessionInfo.ClientTimeOffset;
                this._sessionCreateServerTime = simulationManager.SessionInfo.SessionCreateServerTime;
            }
        }

        /// <summary>
        /// Initializes a new instance of the LegacyEventLogParser class.
        /// </summary>
        /// <param name="simulationId">Simulation id.</param>
        /// <param name="unitOfWork">Unit of work.</param>
        /// <param name="sessionInfo">SessionInfo.</param>
        public LegacyEventLogParser(Guid simulationId, IUnitOfWork unitOfWork, SessionInfo sessionInfo)
        {
            this._simulationId = simulationId;
            this._unitOfWork = unitOfWork;
            this._debriefViewerService = new DebriefViewerService(unitOfWork, (ISimulationManager)null);
            if (sessionInfo != null)
            {
                this._clientTimeOffset = sessionInfo.ClientTimeOffset;
                this._sessionCreateServerTime = sessionInfo.SessionCreateServerTime;
            }
        }

        /// <summary>
        /// Checks if the filename is the legacy event log.
        /// </summary>
        /// <param name="filename">Filename to be checked.</param>
        /// <returns>True if filename is legacy event log.</returns>
        public bool CanParse(string filename)
        {
            return string.Equals(filename, "LegacyEventLog.xml", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Converts the specified Legacy Eventlog.
        /// </summary>
        /// <param name="filename">Filename to parse.</param>
        public void Parse(string filename)
        {
            // get Simulation and check if it has an "Eventlog.xml"
            var simulation = this._unitOfWork.Simulation.Get(x => x.Id == _simulationId, null, "Files").SingleOrDefault();
            if (simulation.Files.Where(x => x.OrgPath == "EventLog.xml").Count() != 0)
            {
                return;
            }

            var file = simulation.Files.Where(x => x.OrgPath == filename).SingleOrDefault();
            using (System.IO.Stream input = System.IO.File.Open(file.ServerPath, FileMode.Open))
            {
                using (MemoryStream output = new MemoryStream())
                {
                    var convert = new ConvertLegacyEventLog(input, output, this._sessionCreateServerTime, this._clientTimeOffset, null);
                    output.Seek(0, SeekOrigin.Begin);

                    if (convert.getValid())
                    {
                        Catalog catalogActivity = this._debriefViewerService.GetSimulationActivityCatalogFromDb(_simulationId);

                        this._debriefViewerService.PutSimulationActivityFileInDb(_simulationId, "EventLog.xml", catalogActivity.ChangeDate, DateTime.UtcNow, output);

                        #if !DEBUG
                        Elmah.ErrorLog log = Elmah.ErrorLog.GetDefault(System.Web.HttpContext.Current);
                        log.Log(
                                    new Elmah.Error
                                    {
                                        Message = filename,
                                        Time = DateTime.UtcNow,
                                        Type = "ConvertLegacyEventLog",
                                        Detail = convert.getErrorAndWarningDescription(),
                                        Source = convert.getErrorDescription(),
                                    });
                        #endif
                    }
                    else
                    {
                        #if !DEBUG
                        Elmah.ErrorLog log = Elmah.ErrorLog.GetDefault(System.Web.HttpContext.Current);
                        log.Log(
                                    new Elmah.Error
                                    {
                                        Message = filename,
                                        Time = DateTime.UtcNow,
                                        Type = "ConvertLegacyEventLog",
                                        Detail = convert.getErrorAndWarningDescription(),
                                        Source = convert.getErrorDescription(),
                                    });
                        #endif
                    }
                }
            }
        }
    }
}
