/*
 * Turns a recorded simulation session into a formatted MigraDoc report document. The constructor
 * parses the XML streams for the event log, the simulation activity, an optional scenario file and
 * an optional original log. Callers then call CreateDocument, which runs DefineStyles, CreatePage
 * and FillContent in that order, because later steps rely on the named styles and the section that
 * earlier steps create. FillContent builds a footer, a session information table, an optional
 * participants table, and a log table whose rows come either from FilterLog or from the
 * time-sorted original log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;

using Dramevan.Shared;

using DramevanPlayer.Helpers;

using Zalrevel.ScenarioFileLib;
using Zalrevel.SimulationLib;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;


namespace Dramevan.Web.Helpers.Report {
    public class SimulationReport {
        public enum LogFilterLevel { Basic, Detailed, Original }
        private static readonly Color TableGray = new Color(242, 242, 242);
        private static readonly string DateTimeFormat = "HH:mm:ss yyyy-MMM-dd";
        /// <summary>
        /// The document and section are replaced on each CreateDocument call and shared by the
        /// private builder methods that follow it.
        /// </summary>
        Document document;
        Section section;
        Log LogFile;
        Log OriginalLogFile;
        Simulation SimulationActivityFile;
        ScenarioFile ScenarioFile;
        TimeSpan ClientUTCOffset;


        private LogFilterLevel logFilterLevel;

        /// <summary>
        /// fsEventLog is parsed with no null check, while fsOriginalEventLog and fsScenarioFile may
        /// be null. A failure while parsing the simulation stream is logged and swallowed, but
        /// failures in the other streams propagate to the caller.
        /// </summary>
        public SimulationReport(
            Stream fsSimulation,
            Stream fsEventLog,
            Stream fsScenarioFile,
            Stream fsOriginalEventLog,
            TimeSpan clientUTCOffset,
            LogFilterLevel filterLevel = LogFilterLevel.Basic) {
                this.logFilterLevel = filterLevel;

                this.ClientUTCOffset = clientUTCOffset;

                // The event log is parsed first because its session language picks the translator
                // language on the next statement.
                LogFile = new Log();
                LogFile.FromXmlStream(fsEventLog);

                // Change language depending on voice settings in scenario description file
                ResourcesManager.LogFileInstance.SetTranslatorLanguageToUse(
                    LogFile.IsValidSessionLanguage ? LogFile.SessionLanguage : string.Empty);

                if (fsOriginalEventLog != null) {
                    OriginalLogFile = new Log();
                    OriginalLogFile.FromXmlStream(fsOriginalEventLog);
                }

                // If parsing fails, SimulationActivityFile stays null, and every later read in
                // FillContent checks it and substitutes an empty string.
                try {
                    SimulationActivityFile = new Simulation();
                    SimulationActivityFile.FromXmlStream(fsSimulation);
                }
                catch (Exception exc) {
                    LoggerManager.LogException(exc);
                    SimulationActivityFile = null;
                }

                // If no scenario stream is given, ScenarioFile stays null and is passed that way
                // to EventLogTextParser.Convert.
                if (fsScenarioFile != null) {
                    ScenarioFile = new ScenarioFile();
                    ScenarioFile.FromXmlStream(fsScenarioFile);
                }
        }

        /// <summary>
        /// Creates the document.
        /// </summary>
        public Document CreateDocument() {
            // Title, subject and author are set to empty strings, so the document metadata carries
            // no values.
            this.document = new Document();
            this.document.Info.Title = "";
            this.document.Info.Subject = "";
            this.document.Info.Author = "";

            DefineStyles();

            CreatePage();

            FillContent();

            return this.document;
        }

        /// <summary>
        /// Defines the styles used in the document.
        /// </summary>
        void DefineStyles() {
            // Get the predefined style Normal.
            Style style = this.document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Arial Unicode MS";

            // The 16cm right tab and the 8cm centre tab follow from the 16cm text width set up in
            // CreatePage.
            style = this.document.Styles["Header"];
            style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);

            style = this.document.Styles["Footer"];
            style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            // FillContent looks these styles up by name, so any rename here must also be made
            // there.
            style = this.document.Styles.AddStyle("LogItemTable", "Normal");
            style.Font.Size = 9;

            style = this.document.Styles.AddStyle("HeadLine", "Normal");
            style.Font.Size = 10;
            style.ParagraphFormat.SpaceBefore = "0.5cm";
            style.ParagraphFormat.SpaceAfter = "0.25cm";

            style = this.document.Styles.AddStyle("HeaderTable", "Normal");
            style.Font.Size = 7;

            style = this.document.Styles.AddStyle("Reference", "Normal");
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);
        }

        void CreatePage() {
            // Plain numbers convert to MigraDoc units in points, so these margins are 25pt at the
            // top and right and 50pt on the left.
            this.section = this.document.AddSection();

            this.section.PageSetup.TopMargin = 25;
            this.section.PageSetup.LeftMargin = 50;
            this.section.PageSetup.RightMargin = 25;
            this.section.PageSetup.PageFormat = PageFormat.Letter;

            //Scale Logo image to fit
            Image image = this.section.Headers.Primary.AddImage(ImageSource.FromFile(
                AppDomain.CurrentDomain.BaseDirectory + "/Content/Images/Print/" + (SiteConfiguration.IsSimViewer ? "SimViewer_logo.png" : "SimView_logo.png")));
            image.Height = "1.0cm";
            image.LockAspectRatio= true;
            // The logo is placed 1cm from the page top and right-aligned to the margin. Because it
            // wraps TopBottom, body text flows below it and not beside it.
            image.RelativeVertical = RelativeVertical.Page;
            image.RelativeHorizontal = RelativeHorizontal.Margin;
            image.Top = "1cm";
            image.Left = ShapePosition.Right;
            image.WrapFormat.Style = WrapStyle.TopBottom;
        }

        /// <summary>
        /// Adds header formatted paragraph
        /// </summary>
        static void AddHeader(Section section, String title) {
            // Adds a bold paragraph in the HeadLine style, which adds space before and after it.
            Paragraph headerParagraph = section.AddParagraph();
            headerParagraph.AddFormattedText(title, TextFormat.Bold);
            headerParagraph.Style = "HeadLine";
        }

        void FillContent() {
            // The UTC session time is converted to a string and parsed back, then shifted by the
            // client offset. For example, 14:00 UTC with an offset of -05:00 becomes 09:00. Month
            // names in the formatted result follow the current UI culture.
            DateTime logFileTime = DateTime.Parse(LogFile.SessionDateTime_UTC.ToString());
            DateTime logDateInClientTimezone = logFileTime.Add(ClientUTCOffset);
            string sessionDateTime = logDateInClientTimezone.ToString(DateTimeFormat, Thread.CurrentThread.CurrentUICulture);

            // Fields that are missing become empty strings, and the loop below turns them into
            // skipped rows instead of blank ones.
            var displayLines = new[]{
                    new { name=AppResources.LogViewInformationFieldTimeAndDate, value=sessionDateTime},
                    new { name=AppResources.LogViewInformationFieldSimulationActivityName, value=SimulationActivityFile!=null ? SimulationActivityFile.SimulationName : string.Empty},
                    new { name=AppResources.LogViewInformationFieldManikinType, value=LogFile.ManikinUsed},
                    new { name=AppResources.LogViewInformationFieldScenarioName, value=LogFile.ScenarioName},
                    new { name=AppResources.LogViewInformationFieldDebriefingSystemName, value=SimulationActivityFile!=null ?  SimulationActivityFile.IsValidServerName ? SimulationActivityFile.ServerName : string.Empty : string.Empty},
                    new { name=AppResources.LogViewSummaryNotesHeaderTitle, value=SimulationActivityFile!=null ? SimulationActivityFile.Description : string.Empty}};

            // Create footer
            Paragraph paragraph = this.section.Footers.Primary.AddParagraph();
            // The footer shows the simulation name, the session time and a live page-number field,
            // which the renderer fills in on each page.
            paragraph.AddText((SimulationActivityFile != null ? SimulationActivityFile.SimulationName : string.Empty)+". "+ sessionDateTime + ". Page ");
            paragraph.AddPageField();
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            Table table = this.section.AddTable();
            table.Style = "HeaderTable";
            table.Rows.LeftIndent = 0;

            Column column = table.AddColumn(Unit.FromCentimeter(5));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(7));
            column.Format.Alignment = ParagraphAlignment.Left;

            // Only rows with non-blank values are written. The time row is always filled, so the
            // table has at least one row, and Rows[0] below exists.
            var customerLines = displayLines.Where(x => x.value.Trim().Length > 0);
            foreach (var line in customerLines) {
                Row row = table.AddRow();
                row.Cells[0].AddParagraph().AddText(line.name);
                row.Cells[1].AddParagraph().AddText(line.value);
            }

            // A 1pt top border on the first row and a 1pt bottom border on the last row frame the
            // information table.
            table.Rows[0].Borders.Top.Width = Unit.FromPoint(1);
            table.Rows[table.Rows.Count - 1].Borders.Bottom.Width = Unit.FromPoint(1);

            // Instructors and Students

            var instructorLines = new[]{
                    new { name=AppResources.LogViewInformationFieldInstructors, value=JoinCol(LogFile.Instructors.PersonCol)},
                    new { name=AppResources.LogViewInformationFieldStudents, value=JoinCol(LogFile.Students.PersonCol)},
                    new { name=AppResources.LogViewInformationFieldCourseName, value=SimulationActivityFile!=null ?  SimulationActivityFile.IsValidCourseName ? SimulationActivityFile.CourseName : string.Empty : string.Empty},
                    new { name=AppResources.LogViewInformationFieldClassName, value=SimulationActivityFile!=null ?  SimulationActivityFile.IsValidClassName ? SimulationActivityFile.ClassName : string.Empty : string.Empty}};

            // The second table is built only when at least one participant or course value is
            // non-blank, so its last-row index below is never negative.
            if (instructorLines.Where(x => x.value.Trim().Length > 0).Any()) {
                Table table2 = this.section.AddTable();
                table2.Style = "HeaderTable";
                table2.Rows.LeftIndent = 0;

                column = table2.AddColumn(Unit.FromCentimeter(5));
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table2.AddColumn(Unit.FromCentimeter(7));
                column.Format.Alignment = ParagraphAlignment.Left;

                var instrustorsAndStudentsValidILines = instructorLines.Where(x => x.value.Trim().Length > 0);
                foreach (var line in instrustorsAndStudentsValidILines) {
                    Row row = table2.AddRow();
                    row.Cells[0].AddParagraph().AddText(line.name);
                    row.Cells[1].AddParagraph().AddText(line.value);
                }

                table2.Rows[table2.Rows.Count - 1].Borders.Bottom.Width = Unit.FromPoint(1);
            }

            AddHeader(this.section, AppResources.LogViewSimulationLogTabHeaderTitle);

            Table tableLogItems = this.section.AddTable();
            tableLogItems.Style = "LogItemTable";
            tableLogItems.Rows.LeftIndent = 0;

            // The time column uses a right-aligned 2cm width, a narrow spacer column follows, and
            // the event text goes in the wide third column.
            column = tableLogItems.AddColumn("2cm"); // 2.5 cm originally but it was still narrower than runtime player and for example "Om 1:05:43" was cut down and hidden in Chrome browser.
            column.Format.Alignment = ParagraphAlignment.Right;

            column = tableLogItems.AddColumn("0.5cm");
            column.Format.Alignment = ParagraphAlignment.Left;

            column = tableLogItems.AddColumn("12cm");
            column.Format.Alignment = ParagraphAlignment.Left;

            // Event log when log filter button are pressed in Dramevan.Web.Controller.WebView/ClientLogViewController.cs
            List<LogElementType> logElements = new List<LogElementType>();
            // The unfiltered original log is used only when it was supplied. Otherwise the
            // Original level goes to FilterLog, which returns the whole current log.
            if (logFilterLevel == LogFilterLevel.Original && OriginalLogFile != null) {
                logElements = OriginalLogFile.LogElements.LogElementCol.ToList();

                // correct time order
                logElements = logElements.OrderBy(x => x.When_msec).ToList();
            }
            else {
                logElements = FilterLog(LogFile.LogElements.LogElementCol, logFilterLevel);
            }

            foreach (var logElement in logElements) {
                // Convert returns one string per line, and formatStringArray joins them with
                // newlines so that they appear inside one cell.
                var text = formatStringArray(EventLogTextParser.Convert(logElement.LogItem, ScenarioFile, false));

                Row row = tableLogItems.AddRow();
                // The explicit cast makes 1.5 a value in points.
                row.TopPadding = (Unit)1.5;
                row.Cells[0].Shading.Color = TableGray;
                row.Cells[0].AddParagraph(TimeHelper.FormatTime(logElement));
                row.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                // The event cell spans the spacer and text columns, so the event text gets 12.5cm
                // of width.
                row.Cells[1].MergeRight = 1;

                paragraph = row.Cells[1].AddParagraph();

                // correct answers or not correct
                var imagePath = GetCommentImagePath(logElement);
                // Comments marked correct or not correct get a 9pt mark image at the start of the
                // paragraph. The text then gets a leading space to separate it from the image.
                if (imagePath != null) {
                    Image image = paragraph.AddImage(ImageSource.FromFile(imagePath));
                    image.Height = Unit.FromPoint(9);
                    image.LockAspectRatio = true;
                    image.RelativeVertical = RelativeVertical.Line;
                    image.RelativeHorizontal = RelativeHorizontal.Character;
                    image.Top = Unit.FromPoint(3);
                    image.Left = ShapePosition.Right;
                    image.WrapFormat.Style = WrapStyle.TopBottom;

                    paragraph.AddFormattedText(" " + text, TextFormat.Bold); // In pastes the image, also adds a space before text
                }
                else {
                    paragraph.AddFormattedText(text, TextFormat.Bold);
                }

                // A debrief comment gets its own row, written in the text column only. The time
                // cell merges down over that row so that its gray shading covers both rows.
                if (logElement.DebriefComment != null) {
                    Row debriefRow = tableLogItems.AddRow();
                    row.Cells[0].MergeDown = 1;
                    paragraph = debriefRow.Cells[2].AddParagraph();
                    paragraph.AddFormattedText(logElement.DebriefComment.PrimitiveValue, TextFormat.NotBold);
                }
            }
        }

        /// <summary>
        /// Joins the parts with a newline between each pair. For example, ["a","b","c"] gives
        /// "a\nb\nc", and an empty array gives an empty string.
        /// </summary>
        private string formatStringArray(string[] arr) {
            StringBuilder sb = new StringBuilder();

            if (0 < arr.Length) {
                sb.Append(arr[0]);
            }

            for (int i = 1; i < arr.Length; i++) {
                sb.Append("\n");
                sb.Append(arr[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a mark image path only when the log item's selected choice is "Comment" and its
        /// correctness is Correct or NotCorrect. In every other case it returns null, and the
        /// caller then adds no image.
        /// </summary>
        private string GetCommentImagePath(LogElementType logElement) {
            if (logElement.LogItem.ChoiceSelectedElement == "Comment") {
                switch (logElement.LogItem.Comment.CommentTypeA) {
                    case CorrectnessEnum.None:
                        return null;
                    case CorrectnessEnum.Correct:
                        return AppDomain.CurrentDomain.BaseDirectory + "/Content/Images/LogMarks/LogCorrectMark.png";
                    case CorrectnessEnum.NotCorrect:
                        return AppDomain.CurrentDomain.BaseDirectory + "/Content/Images/LogMarks/LogNotCorrectMark.png";
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Join double and HeightUnitEnum into a string
        /// </summary>
        private string JoinTwo(double p, IFormattable heightUnitEnum) {
            return p.ToString() + heightUnitEnum.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Basic keeps comments, drug events and master events, plus only the first and last
        /// instructor-feedback entries by Id. Detailed and Original return every entry, and an
        /// unknown level yields an empty list. The result is always sorted by When_msec.
        /// </summary>
        private List<LogElementType> FilterLog(Zalrevel.UnifiedLogLib.XmlObjectCollection<LogElementType> xmlObjectCollection, LogFilterLevel selectedLogFilterLevel) {
            List<LogElementType> resultingLog = new List<LogElementType>();

            switch (selectedLogFilterLevel) {
                case LogFilterLevel.Basic:
                    //First add drug events, comments and master events
                    resultingLog = xmlObjectCollection.Where(x => x.LogItem.Comment != null || x.LogItem.DrugEvent != null || x.LogItem.event_ != null).ToList();

                    // For example, feedback entries with Ids 4, 9 and 12 add the entries with Ids
                    // 4 and 12. A single feedback entry with Id 7 is added only once, because the
                    // min and max Ids are equal.
                    if (xmlObjectCollection.Where(x => x.LogItem.InstructorFeedback != null).Any()) {
                        int minIdInstructorFeedback = xmlObjectCollection.Where(x => x.LogItem.InstructorFeedback != null).Min(x => x.Id);
                        int maxIdInstructorFeedback = xmlObjectCollection.Where(x => x.LogItem.InstructorFeedback != null).Max(x => x.Id);

                        // The entry is looked up again by Id across the whole collection, and
                        // FirstOrDefault takes the first entry that has that Id.
                        var firstInstructorFeedbackItem = xmlObjectCollection.Where(x => x.Id == minIdInstructorFeedback).FirstOrDefault();
                        if (firstInstructorFeedbackItem != null) {
                            resultingLog.Add(firstInstructorFeedbackItem);
                        }

                        var lastInstructorFeedbackItem = xmlObjectCollection.Where(x => x.Id == maxIdInstructorFeedback).FirstOrDefault();
                        if (lastInstructorFeedbackItem != null && maxIdInstructorFeedback != minIdInstructorFeedback) { // If more than one item is in instructor feedback history
                            resultingLog.Add(lastInstructorFeedbackItem); // add last instructor feedback result, because it is the only one that shows the result.
                        }
                    }
                    break;
                case LogFilterLevel.Detailed:
                    resultingLog = xmlObjectCollection.ToList();
                    break;
                case LogFilterLevel.Original:
                    resultingLog = xmlObjectCollection.ToList();
                    break;
                default:
                    break;
            }

            // correct time order
            return resultingLog.OrderBy(x => x.When_msec).ToList();
        }

        /// <summary>
        /// Joins participant names with a bare comma and no space, such as "A,B". An empty
        /// collection gives an empty string, so its row is left out of the participants table.
        /// </summary>
        private string JoinCol(Zalrevel.UnifiedLogLib.XmlObjectCollection<ParticipantType> xmlObjectCollection) {
            string separator = string.Empty;
            StringBuilder content = new StringBuilder();

            foreach (var listItem in xmlObjectCollection) {
                content.Append(separator);
                content.Append(listItem.Name);
                separator = ",";
            }

            return content.ToString();
        }
    }
}
