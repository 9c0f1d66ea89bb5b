/*
 * Handles the license agreement and license activation. Accepting the agreement sets a flag in
 * LicenseHelper; declining it either removes the device license in SimViewer mode or leads to the
 * uninstall page. AddLicense validates an entered key and activates it automatically, and if
 * activation throws, the user is sent to ManualActivation to enter the activation result by hand.
 * Both paths compare the activation result with the key's expected ActivationOk value. On a match,
 * they store the key in the License row for the running application's macro number.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.Models;
using Dramevan.Web.ViewModel;
using Unity;

namespace Dramevan.Web.Controllers
{
    public class LicenseController : Controller
    {
        IUnitOfWork _unitOfWork;
        public LicenseController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        } 

        public ActionResult LicenseAgreement()
        {
            return View();
        }

        [HttpPost]
        public ActionResult LicenseAgreement(string yesNoBtn)
        {
            // yesNoBtn holds the value of the submitted button; any value other than "Yes" or "No"
            // redisplays the agreement.
            switch (yesNoBtn)
            {
                case "Yes":
                    // After acceptance the user goes to the SimViewer start page in SimViewer
                    // mode, otherwise to the Simulation start page.
                    LicenseHelper.AcceptedLicenseAgreement = true;
                    if (SiteConfiguration.IsSimViewer)
                        return RedirectToAction("Index", "SimViewer");
                    else
                        return RedirectToAction("Index", "Simulation");
                case "No":
                    if (SiteConfiguration.IsSimViewer)
                    {
                        // License agreements for Simviewer goes with the device license
                        // We need to get rid of it if we don't accept the agreement.
                        var devicelicense = _unitOfWork.License.Get().Where(x => x.MacroNumber == 85 /* simviewer */ 
                            || x.MacroNumber == 87 /* Simviewer installer on CD*/).FirstOrDefault();
                        _unitOfWork.License.Delete(devicelicense);
                        _unitOfWork.Save();

                        return RedirectToAction("Index", "SimViewer");
                    }
                    else
                        return View("UnInstall");
                default:
                    return View();
            }
        }

        public ActionResult UnInstall()
        {
            return View();
        }

        public ActionResult ReInstall()
        {
            return View();
        }

        public ActionResult InvalidLicense()
        {
            return View();
        }

        /// <summary>
        /// Shows the activation code for the key so it can be activated by hand. A key that fails
        /// validation still renders the page, with the exception added to the model state and
        /// logged.
        /// </summary>
        public ActionResult ManualActivation(string licenseKey)
        {
            var licenseInfo = LicenseHelper.GetLicenseInfo(licenseKey);

            var manualActivationModel = new ManualActivationModel
            {
                LicenseKey = licenseKey,
                ActivationCode = licenseInfo.ActivationCode
            };

            try
            {
                LicenseHelper.Validate(licenseInfo);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex);
                LoggerManager.LogException(ex);
            }
            return View(manualActivationModel);
        }
         
        [HttpPost]
        public ActionResult ManualActivation(ManualActivationModel manualActivationModel)
        {

            // An invalid model redisplays the form with its errors, and nothing is validated or
            // stored.
            if (ModelState.IsValid)
            {
                var licenseInfo = LicenseHelper.GetLicenseInfo(manualActivationModel.LicenseKey);
                try
                {
                    LicenseHelper.Validate(licenseInfo);
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError("", ex.Message);
                    LoggerManager.LogException(ex);
                    return View(manualActivationModel);
                }

                // The activation result typed by the user must match the ActivationOk value
                // derived from the key. A mismatch adds the three explanatory messages and
                // redisplays the form.
                var isValidActivationString = LicenseHelper.ValidateActivationOkString(manualActivationModel.ActivationResult, licenseInfo.ActivationOk);
               
                if (isValidActivationString)
                {
                    // The row is looked up by the running application's macro number and created
                    // when none exists. Its fields are then overwritten from the key, and Save
                    // after the assignments writes them.
                    short macroNumber = LicenseHelper.GetRunningApplicationMacroNumber();
                    var license = _unitOfWork.License.Get().Where(x => x.MacroNumber == macroNumber).FirstOrDefault();

                    if (null == license)
                    {
                        license = new Dramevan.Poco.License();
                        _unitOfWork.License.Insert(license);
                    }

                    license.LicenseKey = manualActivationModel.LicenseKey;
                    license.MacroNumber = licenseInfo.MacroNumber;
                    license.ActivationOk = licenseInfo.ActivationOk;
                    _unitOfWork.Save();

                    if (SiteConfiguration.IsSimViewer)
                        return RedirectToAction("Index", "SimViewer");
                    else
                        return RedirectToAction("Index", "Simulation");
                }
                else
                {
                    ActivationCodeMismatch();
                }
            }
            return View(manualActivationModel);
        }

        /// <summary>
        /// Adds the three possible reasons for a mismatch under an empty key, so they appear as
        /// model-level errors rather than against a field.
        /// </summary>
        private void ActivationCodeMismatch()
        {
            ModelState.AddModelError("", Dramevan.Shared.AppResources.License_LicenseKeyActivatedOtherPCMessage);
            ModelState.AddModelError("", Dramevan.Shared.AppResources.License_PCChangedHardwareMessage);
            ModelState.AddModelError("", Dramevan.Shared.AppResources.License_PCChangedOSMessage);
        }


        public ActionResult AddLicense()
        {
            return View(); 
        }

        [HttpPost]
        public ActionResult AddLicense(AddLicenseModel addLicenseModel)
        {
            if (ModelState.IsValid)
            {
                var licenseInfo = LicenseHelper.GetLicenseInfo(addLicenseModel.LicenseKey);
                try
                {
                    LicenseHelper.Validate(licenseInfo);
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError("", ex.Message);
                    LoggerManager.LogException(ex);
                    return View(addLicenseModel);
                }

                string activationString = null;
                try
                {
                    // Activation runs automatically here. If it throws, the key is passed in the
                    // query string to ManualActivation so the user can complete it by hand.
                    activationString = LicenseHelper.Activate(licenseInfo);
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                    return RedirectToAction("ManualActivation", "License", new { licenseKey = addLicenseModel.LicenseKey });
                }

                // From here on the flow matches the manual POST: compare, update or create the
                // license row, save and redirect, or else add the mismatch messages.
                var isValidActivationString = LicenseHelper.ValidateActivationOkString(activationString, licenseInfo.ActivationOk);
                if (isValidActivationString)
                {
                    short macroNumber = LicenseHelper.GetRunningApplicationMacroNumber();
                    var license = _unitOfWork.License.Get().Where(x => x.MacroNumber == macroNumber).FirstOrDefault();

                    if (null == license)
                    {
                        license = new Dramevan.Poco.License();
                        _unitOfWork.License.Insert(license);
                    }

                    license.LicenseKey = addLicenseModel.LicenseKey;
                    license.MacroNumber = licenseInfo.MacroNumber;
                    license.ActivationOk = licenseInfo.ActivationOk;
                    _unitOfWork.Save();

                    if (SiteConfiguration.IsSimViewer)
                        return RedirectToAction("Index", "SimViewer");
                    else
                        return RedirectToAction("Index", "Simulation");
                }
                else
                {
                    ActivationCodeMismatch();
                }
            }

            return View(addLicenseModel);
        }
    }
}
