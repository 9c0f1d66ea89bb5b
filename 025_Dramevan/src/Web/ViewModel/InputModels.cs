/*
 * View and input models for the web pages. AboutViewModel assembles the version, license notice
 * texts, third-party links and stored license keys; StatusViewModel holds checkable lists of
 * simulations, database files and physical files and joins participant or instructor names for
 * display. The remaining classes are property bags bound to forms, some with validation
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using Dramevan.Shared;
using Dramevan.Poco;
using Unity;

namespace Dramevan.Web.ViewModel
{
	public class AboutViewModel
	{
        public string Version()
        {
            return Dramevan.Web.Helpers.SiteConfiguration.BuildVersion;
        }
        /// <summary>
        /// Returns the three license notice texts from resources.
        /// </summary>
        public string[] LGPLText()
        {
            return new string[] { 
                AppResources.About_LGPLFFMpegText,
                AppResources.About_LGPLLive555Text, 
                AppResources.About_LGPLShareZipLibraryText 
            };
        }
        /// <summary>
        /// Both branches return the same three anchors; under SimViewer each one also gets the
        /// openUrl class.
        /// </summary>
        public Array Links()
        {
            if (Dramevan.Web.Helpers.SiteConfiguration.IsSimViewer)
            {
                return new MvcHtmlString[]{
                    MvcHtmlString.Create("<a class=\"openUrl\" href=\"http://www.icsharpcode.net/opensource/sharpziplib/\">Link to SharpZipLib</a>"),
                    MvcHtmlString.Create("<a class=\"openUrl\" href=\"http://www.ffmpeg.org/\">Link to FFmpeg</a>"), 
                    MvcHtmlString.Create("<a class=\"openUrl\" href=\"http://www.live555.com/\">Link to LIVE555</a>")};
            }
            else
            {
                return new MvcHtmlString[]{
                    MvcHtmlString.Create("<a href=\"http://www.icsharpcode.net/opensource/sharpziplib/\">Link to SharpZipLib</a>"),
                    MvcHtmlString.Create("<a href=\"http://www.ffmpeg.org/\">Link to FFmpeg</a>"), 
                    MvcHtmlString.Create("<a href=\"http://www.live555.com/\">Link to LIVE555</a>")};
            }
        }

        /// <summary>
        /// Same pattern as Links: a single download anchor, with the openUrl class only under
        /// SimViewer.
        /// </summary>
        public Array ZalrevelDownload()
        { 
            if (Dramevan.Web.Helpers.SiteConfiguration.IsSimViewer)
            {
                return new MvcHtmlString[]{
                    MvcHtmlString.Create("<a class=\"openUrl\" href=\"http://www.simvendor.example/downloads/\">www.simvendor.example/downloads</a>")};
            }
            else
            {
                return new MvcHtmlString[]{
            	    MvcHtmlString.Create("<a href=\"http://www.simvendor.example/downloads/\">www.simvendor.example/downloads</a>")};
            }
        }

        /// <summary>
        /// Resolves a unit of work from the container on each call and returns the LicenseKey of
        /// every license whose MacroNumber equals macro, or an empty array when none match.
        /// </summary>
        Array Licenses(int macro)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<Dramevan.Repositories.Interfaces.IUnitOfWork>();
            var lics = unitOfWork.License.Get(x => x.MacroNumber == macro);
            return lics.Select(c => c.LicenseKey).ToArray();
        }
        /// <summary>
        /// The three public accessors below differ only in the macro number passed to Licenses.
        /// </summary>
        public Array SimViewerLicenses()
        {
            return Licenses(85);
        }
        public Array SimViewerMobileLicenses()
        {
            return  Licenses(87);
        }
        public Array SimViewServerLicenses()
        {
            return Licenses(86);
        }
    }

    public class AnalogCameraModel
    {
        public int ChannelPlusOne { get; set; }
    }

	public class HelpViewModel
	{
    }

	public class LicenseLogInModel
	{
    }

	/// <summary>
	/// Every field is a string, including Port and ChannelPlusOne, so any conversion to numbers
	/// happens outside this class.
	/// </summary>
	public class SelectedDeviceModel
	{
        public string DeviceType { get; set; }
        public string IpAddress { get; set; }
        public string Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Filename { get; set; }
        public string UsbDeviceId { get; set; }
        public string ChannelPlusOne { get; set; }
        public string ModelName { get; set; }
    }

	public class ManualActivationModel
	{
        /// <summary>
        /// Required makes model validation fail when ActivationResult is missing; the Display name
        /// is used in labels and validation messages.
        /// </summary>
        [Display(Name = "Activation Result")]
        [Required]
        public string ActivationResult { get; set; }
        public string ActivationCode { get; set; }
        public string LicenseKey { get; set; }
    }

    public class SendMailModel
    {
        public string SendTo { get; set; }
        public string ErrorMessage { get; set; }
    }

	public class AddLicenseModel
	{
        /// <summary>
        /// Required makes model validation reject a missing license key.
        /// </summary>
        [Display(Name = "License key")]
        [Required]
        public string LicenseKey { get; set; }
    }

    public class StatusViewModel
    {
        /// <summary>
        /// Lists start empty rather than null so views can iterate them before any are filled.
        /// </summary>
        public StatusViewModel()
        {
            this.Simulations = new List<SimulationSelector>();
            this.Files = new List<FileSelector>();
            this.PhysicalFiles = new List<PhysicalFileSelector>();
        }

        /// <summary>
        /// Returns false instead of throwing if the existence check raises an exception.
        /// </summary>
        public bool FileExist(string fileName)
        {
            try
            {
                return System.IO.File.Exists(fileName);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Appends each name followed by "; ", then drops the final two characters: names A and B
        /// give "A; B; " and then "A; B". An empty collection returns an empty string.
        /// </summary>
        public string ParticipantsToString(ICollection<Dramevan.Poco.Participant> participants)
        {
            var sum = "";
            foreach (var participant in participants)
            {
                sum += participant.Name + "; ";
            }
            if (sum.Length > 0)
            {
                sum = sum.Substring(0, sum.Length - 2);
            }
            return sum;
        }
        /// <summary>
        /// Same joining rule as ParticipantsToString, applied to instructor names.
        /// </summary>
        public string InstructorsToString(ICollection<Dramevan.Poco.Instructor> instructors)
        {
            var sum = "";
            foreach (var inst in instructors)
            {
                sum += inst.Name + "; ";
            }
            if (sum.Length > 0)
            {
                sum = sum.Substring(0, sum.Length - 2);
            }
            return sum;
        }

        public List<SimulationSelector> Simulations { get; set; }
        public List<FileSelector> Files { get; set; }
        public List<PhysicalFileSelector> PhysicalFiles { get; set; }
    }

    /// <summary>
    /// The selector classes pair an item with an IsChecked flag for checkbox lists.
    /// </summary>
    public class SimulationSelector
    {
        public bool IsChecked { get; set; }
        public Simulation Simulation { get; set; }
    }

    public class FileSelector
    {
        public bool IsChecked { get; set; }
        public Dramevan.Poco.File File { get; set; }
    }

    public class PhysicalFileSelector
    {
        public bool IsChecked { get; set; }
        public int Id { get; set; }
        public FileInfo File { get; set; }
    }

    public class UsbDeviceModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class User
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Role { get; set; }
        public bool IsDeletable { get; set; }
    }
}
