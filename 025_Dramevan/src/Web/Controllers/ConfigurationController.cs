/*
 * Serves the configuration pages and the JSON endpoints behind them. The server settings form is
 * filled from the first stored ServerConfig row laid over built-in defaults. Posting the form
 * inserts or updates that same row through the unit of work, then refreshes the cached working
 * directory. Whether the simulation manager is recording decides if the working directory may
 * change. A separate endpoint connects to a host's SMTP port and reports its greeting.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Dramevan.Web.Auth;
using Dramevan.Web.Helpers;
using Dramevan.Web.ViewModel;
using System.Configuration;
using System.IO;
using Dramevan.Web.Filters;
using Dramevan.Repositories.Interfaces;
using System.Net.Sockets;
using System.Linq;
using AutoMapper;
using Dramevan.Poco;
using Dramevan.Shared;

namespace Dramevan.Web.Controllers
{
    [Internationalization]
    public class ConfigurationController : Controller
    {
        private ISimulationManager _sessionManager;
        private IUnitOfWork _unitOfWork;
            
        public ConfigurationController(ISimulationManager sessionManager, IUnitOfWork unitOfWork)
        {
            _sessionManager = sessionManager;
            _unitOfWork = unitOfWork;
        }

        [AuthorizeLicense]
        public ActionResult Index()
        {
            // The PTZ camera blacklist is loaded while holding a lock on this controller instance,
            // before the view is rendered.
            lock (this)
            {
                HtmlHelperExtensions.LoadPTZCameraBlackList();
            }
            return View();
        }

        

        [AuthorizeLicense]
        [DramevanAuthorize]
        public ActionResult ServerSettings()
        {
            
            // Only the first row is read, so the table acts as a single settings record.
            var config = _unitOfWork.ServerConfig.Get().FirstOrDefault();
            // These defaults stay in place unless the stored config supplies its own values when
            // it is mapped on top.
            var serverSettings = new ViewModel.ServerSettings { EnableCuda = true, ServerName = Environment.MachineName, EnableComments = true };
            Mapper.Map(config, serverSettings);

            // Empty stored values fall back to the factory working directory and the machine name.
            if (string.IsNullOrEmpty(serverSettings.WorkingDirectory))
            {
                serverSettings.WorkingDirectory = SiteConfiguration.FactoryWorkingDirectory;
            }

            if(string.IsNullOrEmpty(serverSettings.ServerName))
            {
                serverSettings.ServerName = Environment.MachineName;
            }
            
            return View(serverSettings);
        }
        
        protected void _RegisterServerName(string name)
        {
        }

        [HttpPost]
        public ActionResult UpdateServerSettings(ViewModel.ServerSettings serverSettings)
        {
            // An invalid model re-renders the full view, while every other path answers with JSON.
            if (!ModelState.IsValid)
            {
                return View("ServerSettings", serverSettings);
            }

            _RegisterServerName(serverSettings.ServerName);

            var config = _unitOfWork.ServerConfig.Get().FirstOrDefault();

            // With no row or no stored directory, the submitted directory is replaced by the
            // factory default before any comparison.
            if (config == null || string.IsNullOrEmpty(config.WorkingDirectory))
            {
                
                serverSettings.WorkingDirectory = SiteConfiguration.FactoryWorkingDirectory;
            }

            if (_sessionManager.IsRecording)
            {
                // While recording, a directory that differs from the stored one is rejected. For
                // example, stored "D:\a" and submitted "D:\b" fails. If nothing was stored, the
                // submitted value is now the factory default, so it is rejected whenever that
                // default is non-empty.
                if ((config == null && !string.IsNullOrEmpty(serverSettings.WorkingDirectory)) ||
                    (config != null && 
                        (string.IsNullOrEmpty(serverSettings.WorkingDirectory) != string.IsNullOrEmpty(config.WorkingDirectory)
                        || (!string.IsNullOrEmpty(serverSettings.WorkingDirectory) && serverSettings.WorkingDirectory != config.WorkingDirectory))
                    ))
                {
                    return Json(new { success = false, message = AppResources.Configuration_WorkingDirectoryWhileRecordingErrorMessage });
                }
            }
            
            if (config == null)
            {
                config = new ServerConfig();
                Mapper.Map(serverSettings, config);
                _unitOfWork.ServerConfig.Insert(config);
            }
            else
            {
                // The folder must already exist, but this check is made only when an existing row
                // is updated.
                var workingDirectory = serverSettings.WorkingDirectory;

                if (!Directory.Exists(workingDirectory))
                {
                    return Json(new { success = false, message = AppResources.Configuration_WorkingDirectoryNotFoundErrorMessage });
                }

                // The stored Id is copied in first, so mapping the view model cannot overwrite the
                // row's key.
                serverSettings.Id = config.Id;
                Mapper.Map(serverSettings, config);
                _unitOfWork.ServerConfig.Update(config);
            }
            
            _unitOfWork.Save();

            // The cached value expires one hour after this call with no sliding renewal, so later
            // readers pick up the new directory.
            HttpRuntime.Cache.Insert("workingDirectory", SiteConfiguration.WorkingDirectory(_unitOfWork),
                                            null, DateTime.Now.AddHours(1), TimeSpan.Zero);

            return Json(new { success = true, message = "" });
        }

        [HttpPost]
        public ActionResult ValidateSMTP(string hostName)
        {
            var isValid = false;
            string firstLine = string.Empty;
            var stringBuilder = new StringBuilder();
            try
            {
                TcpClient tcpClient = new TcpClient();
                // Reads give up after 5000 ms, so a silent server ends the loop with an exception.
                tcpClient.ReceiveTimeout = 5000;
                tcpClient.Connect(hostName, 25);

                if (tcpClient.Connected)
                {
                    NetworkStream networkStream = tcpClient.GetStream();
                    using (StreamReader streamReader = new StreamReader(networkStream))
                    {
                        // Lines are read only while the reader can still peek buffered data, which
                        // usually captures just the greeting.
                        while (streamReader.Peek() >= 0)
                        {
                            var line = streamReader.ReadLine();
                            if(string.IsNullOrEmpty(firstLine))
                            {
                                firstLine = line;
                            }
                            stringBuilder.AppendLine(line);
                        }
                    }

                    // An SMTP server signals that it is ready with reply code 220 in its greeting.
                    if (firstLine.Contains("220"))
                    {
                        isValid = true;
                    }

                    tcpClient.Close();
                }
                // CR and LF are turned into literal backslash escapes, so the whole response fits
                // on one line of text.
                return Json(new { responseMessage = stringBuilder.ToString().Replace("\r", "\\r").Replace("\n", "\\n"), success = isValid });
            }
            catch (Exception e)
            {
                 // Failures to connect, timeouts and read errors all report their exception
                 // message as an invalid host.
                 return Json(new { responseMessage = e.Message, success = false });
            }
        }
    }
}
