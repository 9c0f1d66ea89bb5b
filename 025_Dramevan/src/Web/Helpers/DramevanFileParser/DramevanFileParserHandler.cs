/*
 * Dispatches a simulation file to a fixed list of three parsers, all built for the same simulation
 * and unit of work. Every parser whose CanParse accepts the file name is run, in list order.
 */
using System.Collections.Generic;
using Dramevan.Repositories.Interfaces;

namespace Dramevan.Web.Helpers.DramevanFileParser
{
    public class DramevanFileParserHandler
    {
        private readonly List<IDramevanFileParser> _dramevanFileParsers;

        public DramevanFileParserHandler(IUnitOfWork unitOfWork,System.Guid simulationId):this(unitOfWork,simulationId,null)
        {
            
        }

        public DramevanFileParserHandler(IUnitOfWork unitOfWork, System.Guid simulationId, ISimulationManager simulationManager)
        {
            _dramevanFileParsers = new List<IDramevanFileParser>
                                  {
                                      new EventLogParser(simulationId,unitOfWork),
                                      new SimulationactivityParser(simulationId,unitOfWork),
                                      new LegacyEventLogParser(simulationId,unitOfWork,simulationManager)
                                  };
        }

        public void ParseFile(string filename)
        {
            // A file is not claimed by its first match: several parsers may parse the same file,
            // and a file that no parser accepts is ignored.
            _dramevanFileParsers.ForEach(dramevanParser =>
                {
                    if (dramevanParser.CanParse(filename))
                    {
                        dramevanParser.Parse(filename);
                    }
                }
                );
        }
    
     }
}
