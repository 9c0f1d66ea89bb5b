/*
 * Decodes, validates and activates product license keys and checks whether the running application
 * is licensed. A native library decodes a key into serial, macro, machine id and date fields, and
 * it generates activation strings from a serial number and a short hardware id. GetLicenseInfo
 * combines the decoded key with this machine's hardware id into a LicenseInfo. Validate then
 * checks that the key suits the running application type. Activate sends the activation code to
 * the activation server and extracts the returned ActivationOk string. IsLicensed recomputes a
 * LicenseInfo from the stored License row and compares its ActivationOk digits with the stored
 * ones. The class also keeps an external license value in the HTTP runtime cache and the license
 * agreement flag in the ServerConfig row.
 */
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using CSharp.Library.Log;
using Unity;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Dramevan.Web.Model;
using Simbox.Client;

// http://stackoverflow.com/questions/3469368/how-to-reliably-detect-if-the-application-runs-on-windows-xp
namespace Dramevan.Web.Helpers
{
    public static class LicenseHelper
    {
        /// <summary>
        /// One shared Licensing instance supplies the hardware id to every caller.
        /// </summary>
        private static Licensing licensing = new Licensing("simview"); 
        /// <summary>
        /// Macro numbers mark which application a key is for: Validate and
        /// GetRunningApplicationMacroNumber accept 85 or 87 for SimViewer (default type or other)
        /// and 86 for the server.
        /// </summary>
        public const int MACRO_NUMBER_SIMVIEWER_VIDEO = 85;
        public const int MACRO_NUMBER_SIMVIEW_SERVER = 86;
        public const int MACRO_NUMBER_SIMVIEWER_MOBILE = 87;

        /// <summary>
        /// Thin managed wrappers over three native entry points; each generator gets a
        /// 1024-character buffer together with its capacity.
        /// </summary>
        private class EnigmaNet
        {
            [System.Runtime.InteropServices.DllImport("enigma_20121019.dll", EntryPoint = "fgac")]
            private static extern void fgac(int serialNumber, int hardwareId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] StringBuilder s, int nMaxCount);

            [System.Runtime.InteropServices.DllImport("enigma_20121019.dll", EntryPoint = "fgao")]
            private static extern void fgao(int serialNumber, int hardwareId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] StringBuilder s, int nMaxCount);

            [System.Runtime.InteropServices.DllImport("enigma_20121019.dll", EntryPoint = "fdk")]
            private static extern void fdk([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string key,
                                           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string programCode,
                                           ref int serialNumber,
                                           ref int macroNumber,
                                           ref int machineId,
                                           ref int days,
                                           ref int year,
                                           ref int month);

        
            /// <summary>
            /// Returns whatever text the native call writes into the buffer.
            /// </summary>
            public static string GenerateActivationCode(int serialNumber, int hardwareId)
            {
                StringBuilder ret = new StringBuilder(1024);
                fgac(serialNumber, hardwareId, ret, ret.Capacity);
                return ret.ToString();
            }

            public static string GenerateActivationOk(int serialNumber, int hardwareId)
            {
                StringBuilder ret = new StringBuilder(1024);
                fgao(serialNumber, hardwareId, ret, ret.Capacity);
                return ret.ToString();
            }

            /// <summary>
            /// The decoded fields are returned through the ref parameters exactly as the native
            /// call sets them.
            /// </summary>
            public static bool DecodeKey(string key,
                                      string programCode,
                                      ref int serialNumber,
                                      ref int macroNumber,
                                      ref int machineId,
                                      ref int days,
                                      ref int year,
                                      ref int month)
            {
                // serialNumber is preset to -1 as a sentinel, and decoding counts as failed when
                // the native call leaves it at -1.
                serialNumber = -1;
                fdk(key, programCode, ref serialNumber, ref macroNumber, ref machineId, ref days, ref year, ref month);
                return serialNumber != -1;
            }
        }


        /// <summary>
        /// True for any non-SimViewer site; for SimViewer it requires an OS major version above 5,
        /// e.g. 6.1 passes and 5.1 does not.
        /// </summary>
        public static bool CanLicense
        {
            get
            {
                return
                    (!SiteConfiguration.IsSimViewer) ||
                    (Environment.OSVersion.Version.Major > 5);
            }
        }

        public static string ActivationServer
        {                
            get
            {
                var activationServer = SiteConfiguration.ActivationServer;
                return activationServer;
            }
        }

        public static string ActivationSiteUrl
        {
            get
            {
                var activationSiteUrl = "http://" + ActivationServer + "/activate.aspx";
                return activationSiteUrl;
            }
        }

        /// <summary>
        /// Returns null both when Licensing reports no id (logged with its last error) and when it
        /// throws (logged with the exception).
        /// </summary>
        public static Guid? GetHardwareId()
        {
            try
            {
                Guid? hardwareId = licensing.getHardwareId();
                if (!hardwareId.HasValue)
                {
                    Logger.Instance.LogTrace(CSharp.Library.Enums.LogFilter.LogFilter_3, string.Format("LicenseHelper::GetHardwareId guid == null: {0}", licensing.getLastError()));
                }
                return hardwareId;
            }
            catch(Exception ex)
            {
                Logger.Instance.LogTrace(CSharp.Library.Enums.LogFilter.LogFilter_3, string.Format("LicenseHelper::GetHardwareId exception: {0}", ex.ToString()));   
            }   
            return null;
        }

        /// <summary>
        /// On .NET Framework this attribute lets the catch below also handle corrupted-state
        /// exceptions such as access violations raised inside the native calls.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        internal static LicenseInfo GetLicenseInfo(string licenseKey)
        {   
            string activationCode = null;
            string activationOk = null;
            // Every decoded value starts at -1, so fields the decoder does not set keep that
            // value.
            int macroNumber = -1;
            int serialNumber = -1;
            int machineId = -1;
            int days = -1;
            int year = -1;
            int month = -1;

            // A null key returns null at once; an empty key still goes to the decoder.
            if (licenseKey == null)
            {
                return null;
            }
                        
            try
            {
                var hardwareId = GetHardwareId();

                // The fixed program code goes to the decoder and into the result, so Activate can
                // compare it with the code the server returns.
                StringBuilder programCode = new StringBuilder("sc");

                bool decodeOk = EnigmaNet.DecodeKey(licenseKey, programCode.ToString(), ref serialNumber, ref macroNumber, ref machineId, ref days, ref year, ref month);
                // A failed decode forces MacroNumber to -1, which Validate rejects.
                if (!decodeOk)
                {
                    macroNumber = -1;
                }
                else if (hardwareId.HasValue)
                {
                    // Activation strings are generated only when the key is unbound (machineId -1)
                    // or bound to this machine's short hardware id. Otherwise, or with no hardware
                    // id, they stay null and Validate rejects the key.
                    short hardwareId2 = Simbox.Client.Licensing.convertHardwareId2Short(hardwareId.Value);
                    if (machineId == -1 || machineId == hardwareId2)
                    {
                        activationCode = EnigmaNet.GenerateActivationCode(serialNumber, hardwareId2);
                        activationOk = EnigmaNet.GenerateActivationOk(serialNumber, hardwareId2);
                    }
                }
               
                // A LicenseInfo is returned even after a failed decode, so callers must check
                // MacroNumber and ActivationCode themselves.
                return new LicenseInfo { HardwareId = hardwareId, MacroNumber = (short)macroNumber, ActivationCode = activationCode, ActivationOk = activationOk, ProgramCode = programCode.ToString()};
            }
            catch (Exception ex)
            {
                // Any failure, including one from the native library, is logged and turned into a
                // null result.
                LoggerManager.LogException(ex);
                return null;
            }
        }

        internal static string Activate(LicenseInfo licenseInfo)
        {
            // The activation code is sent as the activation_code query value of a GET request. A
            // WebException from GetResponse is not caught here and reaches the caller.
            WebRequest webRequest = WebRequest.Create(ActivationSiteUrl + "?activation_code=" + licenseInfo.ActivationCode);
            webRequest.Method = "GET";
            webRequest.ContentLength = 0;

            using (var response = (HttpWebResponse)webRequest.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(responseStream))
                    {
                        string responseValue = reader.ReadToEnd();

                        // The reply is scanned as text. If it contains ProgramCode:"…" that
                        // differs from the key's program code after trimming, activation fails
                        // with null; if the marker is absent, the check is skipped.
                        string[] resultValues = { "ProgramCode:\"" };
                        if (responseValue.IndexOf(resultValues[0]) != -1)
                        {
                            // For example, a reply of ProgramCode:"ab" ActivationOk:"12-34" is
                            // split after the marker and cut at the next quote, which gives "ab".
                            string programCode = responseValue.Split(resultValues, StringSplitOptions.None)[1].Split('\"')[0];
                            if (licenseInfo.ProgramCode.Trim() != programCode.Trim())
                            {
                                return null;
                            }
                        }

                        string[] resultValuesAct = { "ActivationOk:\"" };
                        if (responseValue.IndexOf(resultValuesAct[0]) == -1)
                        {
                            return null;
                        }

                        // With the same example reply this yields "12-34", which is returned
                        // trimmed; a reply without the ActivationOk marker returns null.
                        string activationOk = responseValue.Split(resultValuesAct, StringSplitOptions.None)[1].Split('\"')[0];
                        return activationOk.Trim();
                    }
                }
            }  
        }

        /// <summary>
        /// Throws on the first failing check, in order: missing info, missing hardware id,
        /// undecodable key, wrong macro for this application type, and no activation code. For
        /// example, a SimViewer given macro 86 gets the not-a-video-key message.
        /// </summary>
        internal static void Validate(LicenseInfo licenseInfo)
        {
            if (licenseInfo == null)
            {
                throw new Exception(Dramevan.Shared.AppResources.License_NoLicenseSpecifiedMessage);
            }
            if (!licenseInfo.HardwareId.HasValue)
            {
                throw new Exception(Dramevan.Shared.AppResources.License_UnableToAddLicenseMessage);
            }
            if (licenseInfo.MacroNumber == -1)
            {
                throw new Exception(Dramevan.Shared.AppResources.License_LicenseKeyInvalidMessage);
            }
            if (SiteConfiguration.IsSimViewer &&
                licenseInfo.MacroNumber != MACRO_NUMBER_SIMVIEWER_VIDEO && licenseInfo.MacroNumber != MACRO_NUMBER_SIMVIEWER_MOBILE)
            {
                throw new Exception(string.Format(Dramevan.Shared.AppResources.License_NotAVideoKeyMessage, SiteConfiguration.ProductName));
            }
            if (!SiteConfiguration.IsSimViewer &&
                licenseInfo.MacroNumber != MACRO_NUMBER_SIMVIEW_SERVER)
            {
                throw new Exception(string.Format(Dramevan.Shared.AppResources.License_NotAKeyMessage, SiteConfiguration.ProductName));
            }
            if (licenseInfo.ActivationCode == null)
            {
                throw new Exception(Dramevan.Shared.AppResources.License_LicenseKeyInvalidMessage);
            }
        }

        /// <summary>
        /// A SimViewer of the default type maps to 85, any other SimViewer type to 87, and a server
        /// to 86.
        /// </summary>
        internal static short GetRunningApplicationMacroNumber()
        {
            short macroNumber = 0;
            if (SiteConfiguration.IsSimViewer)
            {
                if (SiteConfiguration.SimViewerType == SimViewerType.Default)
                {
                    macroNumber = LicenseHelper.MACRO_NUMBER_SIMVIEWER_VIDEO;
                }
                else
                {
                    macroNumber = LicenseHelper.MACRO_NUMBER_SIMVIEWER_MOBILE;
                }
            }
            else
            {
                macroNumber = LicenseHelper.MACRO_NUMBER_SIMVIEW_SERVER;
            }
            return macroNumber;
        }

        /// <summary>
        /// Recomputed on every read. The first License row with the running application's macro
        /// number must decode to an activation code, match that macro number, and have a stored
        /// ActivationOk whose digits equal the freshly generated ones.
        /// </summary>
        public static bool IsLicensed
        {
            get
            {
                try
                {
                    Guid? hardwareId = GetHardwareId();
                    IUnitOfWork unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();

                    short macroNumber = GetRunningApplicationMacroNumber();
                    License license = unitOfWork.License.Get().Where(x => x.MacroNumber == macroNumber).FirstOrDefault();
                    if (!hardwareId.HasValue || license == null)
                    {
                        return false;
                    }

                    // A null result from GetLicenseInfo makes the next line throw, and the catch
                    // then returns false.
                    var activatedLicense = LicenseHelper.GetLicenseInfo(license.LicenseKey);
                    if (activatedLicense.ActivationCode == null)
                    {
                        return false;
                    }

                    bool activationOkStringOk = ValidateActivationOkString(activatedLicense.ActivationOk, license.ActivationOk);
                    if (activatedLicense.MacroNumber != license.MacroNumber || !activationOkStringOk)
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                    return false;
                }
            }
        }

        public static int ExternalLicense
        {
            get
            {
                // The value is kept in the process-wide HttpRuntime cache under "ExternalLicense",
                // and -1 stands for no value.
                if (System.Web.HttpRuntime.Cache["ExternalLicense"] != null)
                {
                    int value = (int)System.Web.HttpRuntime.Cache["ExternalLicense"];
                    return value;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                System.Web.HttpRuntime.Cache["ExternalLicense"] = value;
            }
        }

        public static void ClearExternalLicense()
        {
            System.Web.HttpRuntime.Cache.Remove("ExternalLicense");
        }

        public static bool AcceptedLicenseAgreement
        {
            get
            {
                // False when no ServerConfig row exists yet.
                IUnitOfWork unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
                ServerConfig serverConfig = unitOfWork.ServerConfig.Get().FirstOrDefault();
                if (serverConfig == null)
                {
                    return false;
                }
                return serverConfig.LicenseAgreement;
            }
            set
            {
                // When no ServerConfig row exists, one is created with EnableCuda on before the
                // agreement flag is set and saved.
                IUnitOfWork unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
                ServerConfig s = unitOfWork.ServerConfig.Get().FirstOrDefault();
                if (s == null)
                {
                    s = new ServerConfig { EnableCuda = true };
                    s.LicenseAgreement = true;
                    unitOfWork.ServerConfig.Insert(s);
                }
                else
                {
                    s.LicenseAgreement = true;
                    unitOfWork.ServerConfig.Update(s);
                }
                unitOfWork.Save();
            }
        }

        /// <summary>
        /// Only the digits are compared, so "12-34" and "1234" match. A null or empty value on
        /// either side returns false.
        /// </summary>
        public static bool ValidateActivationOkString(string activationOk_1, string activationOk_2)
        {
            if (string.IsNullOrEmpty(activationOk_1))
            {
                return false;
            }

            if (string.IsNullOrEmpty(activationOk_2))
            {
                return false;
            }

            string digitsOnly1 = Regex.Replace(activationOk_1, @"[^0-9]", "");
            string digitsOnly2 = Regex.Replace(activationOk_2, @"[^0-9]", "");

            if (0 == string.Compare(digitsOnly1, digitsOnly2))
            {
                return true;
            }

            return false;
        }
    }

}
