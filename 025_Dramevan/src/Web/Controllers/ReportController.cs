/*
 * Builds a simulation report as a PDF and returns it as a download. Get reads the report's XML
 * files from a stored simulation, while GetFromSSX and the static GetStreamFromSSX read them from
 * an .ssx archive. Both feed a SimulationReport, render its MigraDoc document with
 * PdfDocumentRenderer, and save the result to a memory stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Dramevan.Interfaces;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.Report;
using MigraDocCore.Rendering;
namespace Dramevan.Web.Controllers
{
    public class ReportController : Controller
    {
        IUnitOfWork _unitOfWork;
        public ReportController(IUnitOfWork unitOfWork) 
        {
            _unitOfWork = unitOfWork;
        }

        public FileContentResult Get(Guid id, string filterLevel, TimeSpan clientUTCOffset)
        {
            // The simulation's files are requested with it so the report files can be found among
            // them by name.
            var simulation = _unitOfWork.Simulation.Get(x => x.Id == id, null, "Files").SingleOrDefault();
            var simActivityStruct = Protect.GetSimulationFileStruct(simulation.Files, "simulationActivity.xml");
            var eventLogStruct = Protect.GetSimulationFileStruct(simulation.Files, "EventLog.xml");
            var scenarioStruct = Protect.GetSimulationFileStruct(simulation.Files, "Scenario.xml");
            var originalEventLogStruct = Protect.GetSimulationFileStruct(simulation.Files, "OriginalEventLog.xml");

            // The activity and event log files are read unconditionally. The scenario and original
            // event log are optional and are passed as null when the simulation has no such file.
            var simulationActivity = Protect.ReadSimulationFileFromFile(simActivityStruct.ServerPath);
            var eventLog = Protect.ReadSimulationFileFromFile(eventLogStruct.ServerPath);
            var scenario = (scenarioStruct!=null) ? Protect.ReadSimulationFileFromFile(scenarioStruct.ServerPath) : null;
            var originalEventLog = (originalEventLogStruct!=null) ? Protect.ReadSimulationFileFromFile(originalEventLogStruct.ServerPath) : null;
            SimulationReport.LogFilterLevel level = SimulationReport.LogFilterLevel.Basic;
            // filterLevel is parsed as the name of a LogFilterLevel member, and clientUTCOffset is
            // handed to the report unchanged.
            Enum.TryParse<SimulationReport.LogFilterLevel>(filterLevel, out level);
            var report = new SimulationReport(
                simulationActivity,
                eventLog,
                scenario,
                originalEventLog,
                clientUTCOffset,
                level
                );

            var document = report.CreateDocument();

            // The renderer is created in Unicode mode. Save is told not to close the stream, so
            // ToArray can still read the bytes afterwards.
            var pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = document;
            pdfRenderer.RenderDocument();
            MemoryStream ms = new MemoryStream();
            pdfRenderer.Save(ms, false);

            // The browser receives the PDF as an attachment named after the simulation, or
            // "Standardized Patient.pdf" when the name is null or empty.
            Response.AddHeader("Content-Disposition", "attachment;filename=\"" + (string.IsNullOrEmpty(simulation.Name)?"Standardized Patient":simulation.Name) + ".pdf\"");
            return new FileContentResult(ms.ToArray(), "application/pdf");
        }

        public FileContentResult GetFromSSX(string ssxPath, string filterLevel, TimeSpan clientUTCOffset)
        {
            SimulationReport.LogFilterLevel level = SimulationReport.LogFilterLevel.Basic;
            Enum.TryParse<SimulationReport.LogFilterLevel>(filterLevel, out level);

            var ms = ReportController.GetStreamFromSSX(ssxPath, clientUTCOffset, level);

            // The download is named after the archive; for example, C:\data\run1.ssx gives
            // run1.pdf.
            Response.AddHeader("Content-Disposition", "attachment;filename=\"" + Path.GetFileNameWithoutExtension(ssxPath) + ".pdf\"");
            return new FileContentResult(ms.ToArray(), "application/pdf");
        }

        /// <summary>
        /// Static, so the PDF can be produced without a controller instance. The returned stream
        /// holds the whole rendered document and belongs to the caller.
        /// </summary>
        public static MemoryStream GetStreamFromSSX(string ssxPath, TimeSpan clientUTCOffset, SimulationReport.LogFilterLevel filterLevel = SimulationReport.LogFilterLevel.Basic )
        {
            var report = new SimulationReport(
                Protect.ReadSimulationFileFromZip(ssxPath, "SimulationActivity.xml"),
                Protect.ReadSimulationFileFromZip(ssxPath, "EventLog.xml"),
                Protect.ReadSimulationFileFromZip(ssxPath, "Scenario.xml"),
                Protect.ReadSimulationFileFromZip(ssxPath, "OriginalEventLog.xml"),
                clientUTCOffset,
                filterLevel
                );

            var document = report.CreateDocument();

            var pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = document;
            pdfRenderer.RenderDocument();
            MemoryStream ms = new MemoryStream();
            pdfRenderer.Save(ms, false);

            return ms;
        }
    }
}
