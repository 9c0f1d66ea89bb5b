/*
 * Builds a standalone HTML page for a simulation's event log and returns it as one string.
 * GenerateReport reads header fields from the log and the simulation file and writes a fixed style
 * block. It then writes the logo and print button as embedded images, followed by one table row
 * per log element. The private helpers supply the comment marker image, the colour swatch, the
 * time text and the escaped cell text. The caller's filter level goes to both converters, so
 * colour and text follow the same filter. All members are static, and no state is kept between
 * calls.
 */
using Dramevan.Shared;
using DramevanPlayer.Converters;
using DramevanPlayer.Helpers;
using DramevanPlayer.Model;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;
using Zalrevel.SimulationLib;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media;

namespace DramevanPlayer.Report
{
    /// <summary>
    /// Simulation report generator.
    /// </summary>
    public class SimulationReport
    {
        /// <summary>
        /// Returns the current Web Application's relative directory path.
        /// </summary>
        /// <returns></returns>
        private static string GetPath()
        {
            var uri = new Uri(HtmlPage.Document.DocumentUri, Application.Current.Host.Source.ToString().Substring(0, Application.Current.Host.Source.ToString().IndexOf("ClientBin") - 1));
            string path = uri.AbsolutePath;
            // An application hosted at the site root yields an empty string rather than "/".
            if (path.Equals("/"))
            {
                path = "";
            }
            return path;
        }

        /// <summary>
        /// Gets the comment marker.
        /// </summary>
        /// <param name="logElement">the log element</param>
        /// <returns>A string representing the image to display for a given logelement.</returns>
        private static string CommentMarker(LogElementType logElement)
        {
            // Only comment items can get a marker. Neutral comments and any other enum value
            // return null, which GenerateReport treats as no image.
            if (logElement.LogItem.ChoiceSelectedElement == "Comment")
            {
                switch (logElement.LogItem.Comment.CommentTypeA)
                {
                    case CorrectnessEnum.Neutral:
                        {
                            return null;
                        }
                    case CorrectnessEnum.Correct:
                        {
                            return Base64ImageData.LogCorrect;
                        }
                    case CorrectnessEnum.Incorrect:
                        {
                            return Base64ImageData.LogIncorrect;
                        }
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Generates the simulation report.
        /// </summary>
        /// <param name="logElementTypes">The log element type.</param>
        /// <param name="LogFile">The log file.</param>
        /// <param name="simulationActivityFile">The simulation activity file.</param>
        /// <param name="selectedFilter">The selected filter.</param>
        /// <returns>Complete Simulation report</returns>
        public static string GenerateReport(List<LogElementType> logElementTypes, Log LogFile, Simulation simulationActivityFile, LogFilterLevel selectedFilter)
        {
            // Each piece of markup is one entry here. They are joined with newlines only at the
            // end.
            List<string> htmlReportOutput = new List<string>();
            string simulator = LogFile.ManikinUsed;
            string scenarioName = simulationActivityFile.SimulationName;
            string scenarioFileName = LogFile.ScenarioName;
            string servername = "";
            if (simulationActivityFile.IsValidServerName)
            {
                servername = simulationActivityFile.ServerName;
            }
            // Stays null if reading Created throws. The exception is logged and the date row is
            // left out by the IsNullOrEmpty check below.
            string simulationDate=null;
            try
            {
                DateTime created = simulationActivityFile.Created.AsDateTime;
                // A time of exactly midnight is shown as a short date only ("{0:d}"); any other
                // time uses the general date-and-time pattern ("{0:G}"). Both formats follow the
                // current culture.
                if (created.Hour == 0 && created.Minute == 0 && created.Second == 0)
                {
                    simulationDate = string.Format("{0:d}", created);
                }
                else
                {
                    simulationDate = string.Format("{0:G}", created);
                }
            }
            catch (Exception exception)
            {
                LoggerManager.LogException(exception);
            }
            htmlReportOutput.Add("<!DOCTYPE html>");
            htmlReportOutput.Add("<html>");
            htmlReportOutput.Add("<head>");
            htmlReportOutput.Add("<style type='text/css'>");
            htmlReportOutput.Add("#outer{    margin:10px auto 11px 10px;}");
            htmlReportOutput.Add("body#r_b_d{    font-family: Verdana;    min-height:100%; -webkit-print-color-adjust:exact;}");
            htmlReportOutput.Add("#outer .borderButtom {    border-bottom: 1px solid black;    padding-bottom:5px;    margin-bottom: 11px;}");
            htmlReportOutput.Add("#outer .borderTop {    border-top:1px solid black;    margin-top: -11px;    padding-bottom: 5px;  }");
            htmlReportOutput.Add("span.weak {    font-weight: lighter;}");
            htmlReportOutput.Add("#outer #report{    padding-top: 70px;}");
            htmlReportOutput.Add("#outer #contentReport table td{padding-top:2px; padding-bottom:2px; padding-right: 0;padding-left:0; }");
            htmlReportOutput.Add("#outer img.reportlogo{    float:right;    width:209px;    height:43px;}");
            htmlReportOutput.Add("#outer .print_btn{  float: left;  width: 37px;  height: 31px;  background: none;  border: none;}");
            htmlReportOutput.Add("#outer img.printIcon{    width: 23px;    height: 23px;}");
            htmlReportOutput.Add("#outer td { vertical-align: top;}");
            htmlReportOutput.Add(".header { font-size: 75%; }");
            htmlReportOutput.Add("</style>");
            htmlReportOutput.Add("</head>");
            htmlReportOutput.Add("<body id='r_b_d'>");
            htmlReportOutput.Add("<div id='outer'>");
            // The images are embedded as base64 data URIs, so the returned page shows them with no
            // separate image files.
            htmlReportOutput.Add(string.Format("<img class='reportlogo' src='data:image/x-png;base64,{0}' />", Base64ImageData.SimCentreLogo));
            htmlReportOutput.Add(string.Format("<button class='print_btn' onclick='window.print()'> <img class='printIcon' src='data:image/png;base64,{0}'> </button>", Base64ImageData.PrintButton));
            htmlReportOutput.Add("<div id= 'report'>");
            htmlReportOutput.Add("<div class='borderTop'></div>");
            htmlReportOutput.Add("<div class='header'>");
            if (!String.IsNullOrEmpty(simulationDate))
            {
                // The date and the resource labels are written as they are, while the name fields
                // below are HTML-encoded first.
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_SimulationDateAndTime + " : <span class='weak'>" + simulationDate + "</span></b><br/>");
            }
            if (!String.IsNullOrEmpty(scenarioName))
            {
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_SimulationName + " : <span class='weak'>" + HttpUtility.HtmlEncode(scenarioName) + "</span></b><br/>");
            }
            if (!String.IsNullOrEmpty(simulator))
            {
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_SimulatorType + " : <span class='weak'>" + HttpUtility.HtmlEncode(simulator) + "</span></b><br/>");
            }
            if (!String.IsNullOrEmpty(scenarioFileName))
            {
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_ScenarioName + " : <span class='weak'>" + HttpUtility.HtmlEncode(scenarioFileName) + "</span></b><br/>");
            }
            if (!String.IsNullOrEmpty(servername))
            {
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_ServerName + " : <span class='weak'>" + HttpUtility.HtmlEncode(servername) + "</span></b><br/>");
            }
            // Each name is followed by ", " and the last two characters are then removed. Count >
            // 0 ensures that trailing separator exists; for example, ["A","B"] gives "A, B, " and
            // then "A, B".
            if (LogFile.Instructors != null && LogFile.Instructors.PersonCol.Count > 0)
            {
                StringBuilder Instructor = new StringBuilder();
                foreach (var item in LogFile.Instructors.PersonCol)
                {
                    Instructor.Append(HttpUtility.HtmlEncode(item.Name));
                    Instructor.Append(", ");
                }
                Instructor.Remove(Instructor.Length - 2, 2);
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_Instructors + " : <span class='weak'>" + Instructor.ToString() + "</span></b><br/>");
            }
            if (LogFile.Students != null && LogFile.Students.PersonCol.Count > 0)
            {
                StringBuilder Student = new StringBuilder();
                foreach (var item in LogFile.Students.PersonCol)
                {
                    Student.Append(HttpUtility.HtmlEncode(item.Name));
                    Student.Append(", ");
                }
                Student.Remove(Student.Length - 2, 2);
                htmlReportOutput.Add("<b>" + AppResources.SimulationReport_Students + " : <span class='weak'>" + Student.ToString() + "</span></b><br/>");
            }
            htmlReportOutput.Add("</div>");
            htmlReportOutput.Add("<div class='borderButtom'></div>");
            htmlReportOutput.Add("<b>Event Log </b>");
            htmlReportOutput.Add("<div  id='contentReport'>");
            htmlReportOutput.Add("<table>");
            // Both converters get the same filter level, so the swatch colour and the comment text
            // for a row agree.
            var colorConverter = new LogItemReporterToColorConverter();
            colorConverter.SelectedFilter = selectedFilter;
            var textConverter = new LogItemToReporterConverter();
            textConverter.SelectedFilter = selectedFilter;
            foreach (var item in logElementTypes)
            {
                string lineColor = "#000000";
                var strParsedLogItem = EventLogTextParser.Convert(item.LogItem, null, false);
                htmlReportOutput.Add("<tr>");
                htmlReportOutput.Add(string.Format("<td><div>{0}</div></td>", FormatTimeOnWhen_msec(item.When_msec)));
                htmlReportOutput.Add("<td>");
                // Rows that are not comments, or comments without a marker, still get an empty
                // cell, which keeps the columns aligned.
                if (CommentMarker(item) != null)
                {
                    htmlReportOutput.Add(string.Format("<img src='data:image/x-png;base64,{0}'/>", CommentMarker(item)));
                }
                htmlReportOutput.Add("</td>");
                // Only comments in Detailed mode turn the row text blue and add a swatch cell and
                // a converted-text cell; other rows skip these cells.
                if (item.LogItem.ChoiceSelectedElement == "Comment" && selectedFilter == LogFilterLevel.Detailed)
                {
                    lineColor = "#006ADE";
                    // Takes six characters starting at index 3. On a "#AARRGGBB" colour string
                    // this skips "#" and the alpha pair, so "#FF00FF00" gives "00FF00".
                    var COlor = GetColorWithAlpha(colorConverter, item).Substring(3, 6);
                    htmlReportOutput.Add(string.Format("<td bgcolor='#{0}' width='15px'>", COlor));
                    htmlReportOutput.Add("</td>");
                }

                if (item.LogItem.ChoiceSelectedElement == "Comment" && selectedFilter == LogFilterLevel.Detailed)
                {
                    htmlReportOutput.Add("<td>");
                    htmlReportOutput.Add(HttpUtility.HtmlEncode(textConverter.Convert(item.LogItem, typeof(AnyLogItemType), null, null).ToString()));
                    htmlReportOutput.Add("</td>");
                }


                string strParsedLogItemWithoutSpace = string.Empty;
                for (int i = 0; i < strParsedLogItem.Length; i++)
                {
                    strParsedLogItemWithoutSpace += strParsedLogItem[i];
                }
                // The parsed text spans three columns and passes through GetHtmlFormattedString,
                // which escapes it before adding its own tags.
                htmlReportOutput.Add(string.Format("<td style='color: {0}' colspan='3'>{1}</td>", lineColor, GetHtmlFormattedString(strParsedLogItemWithoutSpace)));
                htmlReportOutput.Add("</tr>");
                // The debrief comment gets its own row: two empty cells keep it under the text
                // columns, and it is encoded and drawn in the comment blue.
                if (item.DebriefComment != null && !string.IsNullOrEmpty(item.DebriefComment.PrimitiveValue))
                {
                    htmlReportOutput.Add(string.Format("<tr><td/><td/><td colspan='4' style='color: #006ADE;'>{0}</td></tr>", HttpUtility.HtmlEncode(item.DebriefComment.PrimitiveValue)));
                }
            }
            htmlReportOutput.Add("</table>");
            htmlReportOutput.Add("</div>");
            htmlReportOutput.Add("</div>");
            htmlReportOutput.Add("<div id= 'footer'> </div>");
            htmlReportOutput.Add("</div>");
            htmlReportOutput.Add("</body>");
            htmlReportOutput.Add("</html>");
            // Every entry, including "</html>", is followed by Environment.NewLine.
            StringBuilder htmlString = new StringBuilder();
            foreach (var item in htmlReportOutput)
            {
                htmlString.Append(item.ToString());
                htmlString.Append(Environment.NewLine);
            }
            return htmlString.ToString();
        }

        /// <summary>
        /// Gets the html formatted string.
        /// </summary>
        /// <param name="text">Unformated text</param>
        /// <returns>Html formated text.</returns>
        private static string GetHtmlFormattedString(string text)
        {
            // Encoding must come first; otherwise the "<br />" and "<span>" tags added next would
            // be escaped into visible text. Encoding leaves spaces and newlines as they are, so
            // the replacements still match.
            text = HttpUtility.HtmlEncode(text);
            text = text.Replace("\n", "<br />");
            // Each run of four spaces becomes four non-breaking spaces so indentation survives
            // HTML whitespace collapsing. Tabs are removed. For example, "a\n    b" becomes "a<br
            // /><span>&nbsp;&nbsp;&nbsp;&nbsp;</span>b".
            text = text.Replace("    ", "<span>&nbsp;&nbsp;&nbsp;&nbsp;</span>");
            text = text.Replace("\t", string.Empty);
            return text;
        }

        /// <summary>
        /// Gets the color with alpha value.
        /// </summary>
        /// <param name="logItemReporterToColorConverter">The log item reporter to color converter.</param>
        /// <param name="logElementType">Type of the log element.</param>
        /// <returns>Color value.</returns>
        private static string GetColorWithAlpha(LogItemReporterToColorConverter logItemReporterToColorConverter, LogElementType logElementType)
        {
            // Converts the log item to a brush with the filter-aware converter, then turns it back
            // with ConvertBack and returns its text form for GenerateReport to slice.
            return
                logItemReporterToColorConverter.ConvertBack(
                    logItemReporterToColorConverter.Convert(logElementType.LogItem, typeof(AnyLogItemType), null, null),
                    typeof(SolidColorBrush), null, null).ToString();
        }

        /// <summary>
        /// Formats the time delta when_msec.
        /// </summary>
        /// <param name="when_msec">The when_msec.</param>
        /// <returns></returns>
        private static string FormatTimeOnWhen_msec(int when_msec)
        {
            // The int is turned into text and parsed back, so Out ends up equal to when_msec.
            double Out = 0.0;
            double.TryParse(when_msec.ToString(), out Out);
            TimeSpan TimeSpan = TimeSpan.FromMilliseconds(Out);
            string format = "{0:mm}:{0:ss}";
            // 3600000 ms is one hour; from there on, hours are shown as well. For example, 754000
            // ms gives "12:34" and 3661000 gives "01:01:01". The "hh" specifier shows only the
            // hours part, so whole days are not shown.
            if (Out >= 3600000)
            {
                format = "{0:hh}:{0:mm}:{0:ss}";
            }
            return string.Format(format, TimeSpan);
        }
    }
}
