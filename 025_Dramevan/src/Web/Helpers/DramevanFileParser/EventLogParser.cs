/*
 * Imports EventLog.xml into a stored simulation, taking the manikin, instructors, students and
 * scenario name from the XML. The old instructors and participants are deleted and saved first,
 * and then the new lists are attached and saved in a second step.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using File = Dramevan.Poco.File;

namespace Dramevan.Web.Helpers.DramevanFileParser
{
    public class EventLogParser : IDramevanFileParser
    {
        private readonly Guid _simulationId;
        private readonly IUnitOfWork _unitOfWork;

        public EventLogParser(Guid simulationId,IUnitOfWork unitOfWork)
        {
            _simulationId = simulationId;
            _unitOfWork = unitOfWork;
 
        }

        public bool CanParse(string filename)
        {
            return Protect.IsSameFileName("EventLog.xml",filename);
        }

        public void Parse(string filename)
        {
            Simulation simulation = _unitOfWork.Simulation.Get(x => x.Id == _simulationId, nameIncludeProperties: "Files,Instructors,Participants").SingleOrDefault();

            // SingleOrDefault gives null when no stored file has this original path and throws
            // when several do; a null simulation or file fails on the next member access.
            var eventLogFile = simulation.Files.Where(x => x.OrgPath == filename).SingleOrDefault();
            var eventLogXml = XDocument.Load(Protect.ReadSimulationFileFromFile(eventLogFile.ServerPath));
            string manikinName;

            // An absent or empty ManikinUsed element keeps the current SimTypeName.
            if ((eventLogXml.Root.Element("ManikinUsed") != null))
            {
                manikinName = eventLogXml.Root.Element("ManikinUsed").Value;
                if (!String.IsNullOrEmpty(manikinName))
                {
                    simulation.SimTypeName = manikinName;
                }
            }

            // Instructors and Students must be present here, since a missing element or Name
            // attribute throws NullReferenceException. New participants get ParticipantRoleId 0.
            var instructors =
                (from o in eventLogXml.Root.Element("Instructors").Elements("Person")
                 select new Instructor { Name = o.Attribute("Name").Value }).ToList();
            var participants =
                (from o in eventLogXml.Root.Element("Students").Elements("Person")
                 select new Participant { Name = o.Attribute("Name").Value, ParticipantRoleId = 0 }).ToList();
            // ToList takes a snapshot of each collection before its members are deleted, and the
            // save that follows removes the old rows before the new lists are attached.
            simulation.Participants.ToList().ForEach(x => _unitOfWork.Participant.Delete(x.Id));
            simulation.Instructors.ToList().ForEach(x => _unitOfWork.Instructor.Delete(x.Id));
            _unitOfWork.Simulation.Update(simulation);
            _unitOfWork.Save();
            simulation.Instructors = instructors;
            simulation.Participants = participants;
            if (eventLogXml.Root.Element("ScenarioName") != null)
            {
                simulation.ScenarioName = eventLogXml.Root.Element("ScenarioName").Value;
                // A simulation still named STANDARDIZED_PATIENT is renamed after its scenario.
                if( simulation.Name == SimulationManager.STANDARDIZED_PATIENT )
                {
                    simulation.Name = eventLogXml.Root.Element("ScenarioName").Value;
                }
            }
            
            _unitOfWork.Simulation.Update(simulation);
            _unitOfWork.Save();
        }
    }
}
