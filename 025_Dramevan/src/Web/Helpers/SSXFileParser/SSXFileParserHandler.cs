/*
 * Imports an SSX archive into a simulation. Each file entry with a safe relative name is handed to
 * the simulation manager as a stream. Once the archive is closed, the simulation is reloaded with
 * its Files. Every file it now lists is then parsed by a DramevanFileParserHandler, so parsing
 * sees what AddFile stored.
 */
using System;
using System.Data.Entity;
using System.IO;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;
using Dramevan.Web.Helpers.DramevanFileParser;
using Dramevan.Web.Helpers.SSXFileParser;
using CSharp.Library.Log;
using File = System.IO.File;

namespace Dramevan.Web.Helpers.SSXFileParser
{
    public class SSXFileParserHandler
    {
        private Guid _simulationId;
        private IUnitOfWork _unitOfWork;
        private ISimulationManager _simulationManager;

        public SSXFileParserHandler(IUnitOfWork unitOfWork, ISimulationManager simulationManager, Guid simulationId)
        {
            _unitOfWork = unitOfWork;
            _simulationId = simulationId;
            _simulationManager = simulationManager;
        }

        public void Parse(String filename)
        {
            DramevanFileParserHandler dramevanFileParserHandler = new DramevanFileParserHandler(_unitOfWork, _simulationId);
        
            using (FileStream fs = File.OpenRead(filename))
            using (ZipFile zf = new ZipFile(fs))
            {
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsDirectory && IsRelativeEntryName(zipEntry.Name))
                    {
                        _simulationManager.AddFile(_simulationId, zipEntry.Name, zf.GetInputStream(zipEntry), false);
                    }
                }
               
            }

            // The "Files" include loads the list that the ForEach below walks; SingleOrDefault
            // throws if more than one simulation has this id.
            var simulation = _unitOfWork.Simulation.Get(x => x.Id == _simulationId, null, "Files").SingleOrDefault();
            simulation.Files.ToList().ForEach(file =>
            {
               dramevanFileParserHandler.ParseFile(file.OrgPath);
            });
           
        }

        /// <summary>
        /// Rejects names that start with a slash or backslash or contain a colon. It also rejects
        /// any name with a segment that is ".." after trimming, so "a/../b" and "a\ ..\b" fail
        /// while "a..b" passes.
        /// </summary>
        private static bool IsRelativeEntryName(string name)
        {
            if (string.IsNullOrEmpty(name) || name[0] == '/' || name[0] == '\\' || name.IndexOf(':') >= 0)
                return false;
            return !name.Split('/', '\\').Any(part => part.Trim() == "..");
        }
    }



   
}
