/*
 * Razor view helpers that switch the thread culture from the "lang" cookie and look up resource
 * strings, build anchor, image, radio-button and notification markup, and report on devices, disk
 * space, roles, licensing and simulation state. Helpers that read devices, server config or
 * simulation state resolve an IUnitOfWork or ISimulationManager from Bootstrapper.Container on
 * each call instead of keeping one. Resource lookups share the static ResourceManager _rm, which
 * follows Thread.CurrentThread.CurrentUICulture, so GetLabel and LookupTooltip call
 * SetCurrentUserCulture first. The static PTZ camera list stays empty until LoadPTZCameraBlackList
 * runs, and InitParams then puts it, with the other flags, into one key=value string.
 */
using System;

using System.Xml.Linq;


using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Reflection;
using System.Threading;
using System.Resources;
using System.Globalization;
using Dramevan.Repositories.Interfaces;
using Unity;
using Dramevan.Poco;


namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// Stateless apart from _rm and ptzCameraBlackList, which are shared by every request in the
    /// application domain.
    /// </summary>
    public static class HtmlHelperExtensions
    {

        #region Begin HTML field prefix scope

        /// <summary>
        /// Meant for a using block: the returned object sets the prefix now and puts the earlier
        /// one back on Dispose. Nested scopes then unwind in reverse order, so an inner "Items[0]"
        /// scope ends with the outer prefix active again.
        /// </summary>
        public static IDisposable BeginHtmlFieldPrefixScope(this HtmlHelper html, string htmlFieldPrefix)
        {
            return new HtmlFieldPrefixScope(html.ViewData.TemplateInfo, htmlFieldPrefix);
        }

        /// <summary>
        /// Holds the TemplateInfo and the prefix that was active before, so that Dispose has
        /// something to restore; if it is never disposed, the new prefix stays on the view data.
        /// </summary>
        private class HtmlFieldPrefixScope : IDisposable
        {
            private readonly TemplateInfo templateInfo;
            /// <summary>
            /// Read in the constructor before the prefix is overwritten; reading it afterwards
            /// would restore the new value instead of the old one.
            /// </summary>
            private readonly string previousHtmlFieldPrefix;

            public HtmlFieldPrefixScope(TemplateInfo templateInfo, string htmlFieldPrefix)
            {
                this.templateInfo = templateInfo;

                previousHtmlFieldPrefix = templateInfo.HtmlFieldPrefix;
                templateInfo.HtmlFieldPrefix = htmlFieldPrefix;
            }

            public void Dispose()
            {
                templateInfo.HtmlFieldPrefix = previousHtmlFieldPrefix;
            }
        }

        #endregion




        #region set resource culture
        /// <summary>
        /// Applies the "lang" cookie to both thread cultures. It does nothing when the cookie is
        /// missing or empty. new CultureInfo throws CultureNotFoundException for an unknown name.
        /// </summary>
        public static void SetResourceCulture(this HtmlHelper htmlHelper)
        {
            HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies["lang"];
            if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
            {
                CultureInfo culture = new CultureInfo(cookie.Value);
                // Runs when AppResources still has a fixed Culture or when the thread UI culture
                // differs from the cookie. Setting Culture to null makes the generated resource
                // class fall back to the thread UI culture assigned on the next lines.
                if (Shared.AppResources.Culture != null || !culture.Equals(Thread.CurrentThread.CurrentUICulture))
                {
                    Shared.AppResources.Culture = null;
                    Thread.CurrentThread.CurrentUICulture = culture;
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }


        /// <summary>
        /// Looks up messageKey through _rm in the current UI culture and uses it as the summary
        /// heading. Unlike GetLabel, this does not call SetCurrentUserCulture first and does not
        /// fall back to the key.
        /// </summary>
        public static MvcHtmlString ResourceBasedValidationSummary(
            this HtmlHelper htmlHelper, bool excludePropertyErrors, string messageKey)
        {
            string message = _rm.GetString(messageKey);
            return htmlHelper.ValidationSummary(excludePropertyErrors, message);
        }


        /// <summary>
        /// Static and shared: GetString(name) on it reads the calling thread's CurrentUICulture, so
        /// the result depends on whatever culture the request thread has been given.
        /// </summary>
        private static ResourceManager _rm = new ResourceManager("Dramevan.Shared.AppResources", typeof(Dramevan.Shared.AppResources).Assembly);


        #endregion

        #region Helper to build image href's
        /// <summary>
        /// Passes string.Empty as the text, so the link holds only the image followed by one
        /// trailing space.
        /// </summary>
        public static MvcHtmlString ActionImage(this HtmlHelper html, string action, string controllername, string imagePath, string alt)
        {

            return ActionImage(html, action, controllername, imagePath, alt, string.Empty);

        }
        
        /// <summary>
        /// Takes no route values; htmlAttributes still go onto the &lt;a&gt; tag.
        /// </summary>
        public static MvcHtmlString ActionImage(this HtmlHelper html, string action, string controllername, object htmlAttributes, string imagePath, string alt, string text)
        {

            return ActionImage(html, action, controllername, null, htmlAttributes ,imagePath, alt, text);

        }

        public static MvcHtmlString ActionImage(this HtmlHelper html, string action, string controllername, string imagePath, string alt, string text)
        {

            return ActionImage(html, action, controllername, null, null, imagePath, alt, text);

        }

        /// <summary>
        /// All the shorter overloads end here. The image URL is resolved from an app-relative path,
        /// for example "~/Content/x.png" becomes "/app/Content/x.png". The link target comes from
        /// action, controller and routeValues.
        /// </summary>
        public static MvcHtmlString ActionImage(this HtmlHelper html, string action, string controllername, object routeValues, object htmlAttributes, string imagePath, string alt, string text)
        {

            var url = new UrlHelper(html.ViewContext.RequestContext);

            // build the <img> tag
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", url.Content(imagePath));
            imgBuilder.MergeAttribute("alt", alt);
            string imgHtml = imgBuilder.ToString(TagRenderMode.SelfClosing);
            // text is joined after the image with a space and later placed through InnerHtml, so
            // it goes into the anchor without HTML encoding.
            imgHtml = imgHtml + " " + text;

            // build the <a> tag
            var anchorBuilder = new TagBuilder("a");
            anchorBuilder.MergeAttribute("href", url.Action(action, controllername, routeValues));
            // Merged after href, and MergeAttributes does not replace existing keys by default, so
            // an href passed in htmlAttributes is ignored.
            anchorBuilder.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));

            anchorBuilder.InnerHtml = imgHtml; // include the <img> tag inside
            string anchorHtml = anchorBuilder.ToString(TagRenderMode.Normal);

            return MvcHtmlString.Create(anchorHtml);
        }




        #endregion Helper to build image href's

        #region Get Devices
        /// <summary>
        /// Excludes deleted devices in both cases; activeOnly also drops inactive ones.
        /// "DeviceProperties" is passed so that the CSS and type helpers can read each device's
        /// property list.
        /// </summary>
        public static List<Device> GetDevices(this HtmlHelper html, bool activeOnly = false)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();

            List<Device> devices;
            if (activeOnly)
            {
                devices = unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList<Device>();
            }
            else
            {
                devices = unitOfWork.Device.Get(x => x.Deleted == false, null, "DeviceProperties").ToList<Device>();
            }
            return devices;
        }

        /// <summary>
        /// Builds a CSS class list for a device tile. Active while recording gives
        /// "deviceRecording". Active otherwise with type rtsp gives "camera". Inactive with type pm
        /// gives "opacity patientmonitor", and inactive with no known type gives "opacity " with a
        /// trailing space.
        /// </summary>
        public static MvcHtmlString GetDeviceStatus(this HtmlHelper html, Device device)
        {
            ISimulationManager simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
            StringBuilder sb = new StringBuilder();
            if (device.Active)
            {
                if (simulationManager.IsRecording)
                {
                    sb.Append("deviceRecording");
                }
                else
                {
                    sb.Append(GetCssClassType(device));
                }
            }
            else
            {
                sb.Append("opacity");
                sb.Append(" " + GetCssClassType(device));
            }
            return MvcHtmlString.Create(sb.ToString());
        }

        /// <summary>
        /// Maps the "type" property case-insensitively: rtsp, webcam and hikvision map to "camera",
        /// mic to "mic", and pm and unifiedpm to "patientmonitor". A missing property or any other
        /// value gives an empty string.
        /// </summary>
        private static String GetCssClassType(Device device)
        {
            StringBuilder sb = new StringBuilder();
            DeviceProperty typeProperty = device.DeviceProperties.Where<DeviceProperty>(x => x.Tag.Equals("type")).FirstOrDefault<DeviceProperty>();
            if (typeProperty != null)
            {
                switch (typeProperty.Value.ToLowerInvariant())
                {
                    case "rtsp":
                        sb.Append("camera");
                        break;
                    case "webcam":
                        sb.Append("camera");
                        break;
                    case "hikvision":
                        sb.Append("camera");
                        break;
                    case "mic":
                        sb.Append("mic");
                        break;
                    case "pm":
                        sb.Append("patientmonitor");
                        break;
                    case "unifiedpm":
                        sb.Append("patientmonitor");
                        break;
                }
            }
            return sb.ToString();
        }
        #endregion Get Devices

        /// <summary>
        /// Emits one div.RadioButton per item, holding the radio input and then a label built from
        /// the HTML-encoded item text. A null list gives an empty string.
        /// </summary>
        public static MvcHtmlString RadioButtonForSelectList<TModel, TProperty>(
        this HtmlHelper<TModel> htmlHelper,
        Expression<Func<TModel, TProperty>> expression,
        IEnumerable<SelectListItem> listOfValues)
        {
            var metaData = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);

            var sb = new StringBuilder();

            if (listOfValues != null)
            {
                foreach (SelectListItem item in listOfValues)
                {

                    // Makes each input id unique per option, for example property "Gender" and
                    // value "M" give "Gender_M".
                    string id = string.Format(
                        "{0}_{1}",
                        metaData.PropertyName,
                        item.Value);

                    var label = htmlHelper.Label(HttpUtility.HtmlEncode(item.Text));
                    string radio = string.Empty;

                    // The first item is always marked checked, whatever the model value is.
                    // SelectListItem is compared by reference here, and listOfValues is enumerated
                    // again on every pass.
                    if (item == listOfValues.First())
                    {
                        radio = htmlHelper.RadioButtonFor(
                            expression,
                            item.Value,
                            new { id = id, @checked = "checked" }
                        ).ToHtmlString();
                    }
                    else
                    {
                        radio = htmlHelper.RadioButtonFor(
                            expression,
                            item.Value,
                            new { id = id }
                        ).ToHtmlString();
                    }

                    sb.AppendFormat("<div class=\"RadioButton\">{0}{1}</div>", radio, label);
                }
            }

            return MvcHtmlString.Create(sb.ToString());
        }


        /// <summary>
        /// Sets the thread culture from the cookie, then looks up key. A missing resource returns
        /// the key itself, so GetLabel("Save") with no entry renders "Save".
        /// </summary>
        public static MvcHtmlString GetLabel(this HtmlHelper html, string key)
        {
            SetCurrentUserCulture();
            string lookedUpLabel = _rm.GetString(key);
            if (lookedUpLabel == null)
            {
                lookedUpLabel = key;
            }
            return MvcHtmlString.Create(lookedUpLabel); 

        }


        /// <summary>
        /// Joins with ", " by appending after each item and trimming the last two characters. For
        /// example ["a","b"] gives "a, b" and an empty array gives "". A null array throws in the
        /// foreach.
        /// </summary>
        public static MvcHtmlString CollectionCommaSeparated(this HtmlHelper html, string[] strings)
        {
            var sb = new StringBuilder();
            foreach (string s in strings)
            {
                sb.Append(s);
                sb.Append(", ");
            }
            if (sb.Length >= 2)
                sb.Remove(sb.Length - 2, 2);

            return MvcHtmlString.Create(sb.ToString());
        }


        /// <summary>
        /// Free space in bytes available to the process on the volume holding the configured
        /// working directory; for example "D:\Data\Sim" is reduced to the root "D:\".
        /// </summary>
        public static long GetAvailableFreeSpace(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            var driveInfo = new DriveInfo(Path.GetPathRoot(SiteConfiguration.WorkingDirectory(unitOfWork)));
            return driveInfo.AvailableFreeSpace;
        }

        /// <summary>
        /// Same volume lookup as GetAvailableFreeSpace, but returns the total capacity in bytes.
        /// </summary>
        public static long GetTotalSize(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            var driveInfo = new DriveInfo(Path.GetPathRoot(SiteConfiguration.WorkingDirectory(unitOfWork)));
            return driveInfo.TotalSize;
        }



        public static MvcHtmlString GetAssemblyVersion(this HtmlHelper html)
        {
            return MvcHtmlString.Create(typeof(MvcApplication).Assembly.GetName().Version.ToString());
        }



        /// <summary>
        /// Renders the number returned by SystemHealthHelper.GetPercentageFreeDiscSpace, formatted
        /// with the current thread culture.
        /// </summary>
        public static MvcHtmlString GetUsedSpaceInProcent(this HtmlHelper html)
        {
            return MvcHtmlString.Create(SystemHealthHelper.GetPercentageFreeDiscSpace().ToString());
        }

        public static MvcHtmlString GetProgressColorClass(this HtmlHelper html)
        {
            // Starts as "red", with " shifted" added when the percentage is at least 89.0. For
            // example 92.5 gives "red shifted" and 50 gives "red". When IsSpaceOk is true this is
            // replaced with "green" whatever the percentage is.
            MvcHtmlString retVal = new MvcHtmlString("red" + (SystemHealthHelper.GetPercentageFreeDiscSpace() >= 89.0 ? " shifted" : string.Empty));
            if (SystemHealthHelper.IsSpaceOk)
                retVal = MvcHtmlString.Create("green");
            return retVal;
        }


        /// <summary>
        /// Returns nothing unless there are system notifications and the user is an Administrator.
        /// Otherwise it returns an li.systemNotification holding a red link with an icon that
        /// points to the "server" anchor of Configuration/Index.
        /// </summary>
        public static MvcHtmlString ShowSystemNotifications(this HtmlHelper html)
        {

            var url = new UrlHelper(html.ViewContext.RequestContext);

            if (SystemHealthHelper.HasSystemNofications)
            {
                if (!IsUserAdmin(html))
                    return MvcHtmlString.Empty;

                string imgHtml = string.Empty;

                // build the <img> tag
                var imgBuilder = new TagBuilder("img");
                imgBuilder.MergeAttribute("src", url.Content("~/Content/Images/exclamation.png"));
                imgBuilder.MergeAttribute("alt", "Error");
                imgHtml = imgBuilder.ToString(TagRenderMode.SelfClosing);

                // build the <a> tag
                var anchorBuilder = new TagBuilder("a");
                anchorBuilder.Attributes.Add("style", "color:red; font-size:12px; font-weight:bold; margin-top:7px; vertical-align: top;");
                anchorBuilder.Attributes.Add("class", "systemNotificationLink");
                anchorBuilder.Attributes.Add("title", "Read more details");
                anchorBuilder.Attributes.Add("href", url.Action("Index", "Configuration") + "#server");
                anchorBuilder.InnerHtml = imgHtml + "System notifications";
                string anchorHtml = anchorBuilder.ToString(TagRenderMode.Normal);

                var paragraphHtml = new TagBuilder("li")
                {
                    Attributes = { { "class", "systemNotification" } },
                    InnerHtml = anchorHtml
                };
                string liHtml = paragraphHtml.ToString(TagRenderMode.Normal);
                return new MvcHtmlString(liHtml);
            }

            return MvcHtmlString.Empty;

        }

        /// <summary>
        /// With no notifications, renders a div.notification holding the localized "no
        /// notifications" text. Otherwise it joins the SystemNotifications strings with no
        /// separator and emits them as raw markup.
        /// </summary>
        public static MvcHtmlString ShowNotifications(this HtmlHelper html)
        {

            if (!SystemHealthHelper.HasSystemNofications)
            {
                var builder = new TagBuilder("div");
                builder.MergeAttribute("class", "notification");
                builder.InnerHtml = Shared.AppResources.ServerSettings_NoNotificationsText;
                string h = builder.ToString(TagRenderMode.Normal);
                return new MvcHtmlString(h);

            }
            return new MvcHtmlString(string.Join(String.Empty, SystemHealthHelper.SystemNotifications.ToArray()));
        }

        /// <summary>
        /// Renders a button with id btnRunCleanupNow. GetTooltip is called with a null helper,
        /// which works because the tooltip lookup never uses the helper. A missing resource leaves
        /// the title empty.
        /// </summary>
        public static MvcHtmlString RunCleanupNow(this HtmlHelper htmlHelper)
        {
            var url = new UrlHelper(htmlHelper.ViewContext.RequestContext);
            var builder = new TagBuilder("input"){Attributes={{"type","button"},
            {"style","font-size:12px"},{"Value","Run cleanup now"},
            {"id","btnRunCleanupNow"},{"title",GetTooltip(null, "ServerSettings_RunCleanupNow")}}};

            string h = builder.ToString(TagRenderMode.Normal);
            return new MvcHtmlString(h);
        }


        #region "SimView Stuff"

        public static bool IsSimViewer(this HtmlHelper html)
        {

            return SiteConfiguration.IsSimViewer;

        }

        public static bool IsSimViewMobile(this HtmlHelper html)
        {
            // True only for a SimViewer install whose SimViewerType is Mobile.
            return SiteConfiguration.IsSimViewer && SiteConfiguration.SimViewerType == Model.SimViewerType.Mobile;
        }


        public static string ProductName(this HtmlHelper html)
        {
            return SiteConfiguration.ProductName;
        }


        #endregion

        #region "Roles"

        /// <summary>
        /// Needs HttpContext.Current, so it can run only during a request. Anonymous users are
        /// always false, even before the role check.
        /// </summary>
        public static bool IsUserAdmin(this HtmlHelper html)
        {
            bool isAdmin = false;
            if (HttpContext.Current.User.Identity.IsAuthenticated)
            {
                if (HttpContext.Current.User.IsInRole("Administrator"))
                    isAdmin = true;
            }
            return isAdmin;
        }

        /// <summary>
        /// Same pattern as IsUserAdmin, for the "Instructor" role.
        /// </summary>
        public static bool IsUserInstructor(this HtmlHelper html)
        {
            bool isInstructor = false;
            if (HttpContext.Current.User.Identity.IsAuthenticated)
            {
                if (HttpContext.Current.User.IsInRole("Instructor"))
                    isInstructor = true;
            }
            return isInstructor;
        }


        #endregion "Roles"



        #region "Licensing stuff"

        public static bool IsLicensed(this HtmlHelper html)
        {
            return LicenseHelper.IsLicensed;
        }

        /// <summary>
        /// Serialises client start-up flags as "key=value" pairs joined by commas, in a fixed
        /// order, for example "isUserAdmin=True,isLicensed=False,...,lang=en". clearExternalLicense
        /// runs ClearExternalLicense before ExternalLicense is read, so the cleared value is the
        /// one used.
        /// </summary>
        public static string InitParams(this HtmlHelper html, bool clearExternalLicense = false)
        {
            if (clearExternalLicense)
                LicenseHelper.ClearExternalLicense();

            int externalLicense = LicenseHelper.ExternalLicense;

            // Licensed when LicenseHelper.IsLicensed holds and ExternalLicense is -1, or whenever
            // ExternalLicense is 2. For example, IsLicensed true with ExternalLicense 0 gives
            // false.
            bool isLicensed = (LicenseHelper.IsLicensed && externalLicense == -1) || externalLicense == 2;

            // Falls back to "en" both when the cookie is absent and when it is empty.
            string currentCulture = "en"; // default culture is english
            if (HttpContext.Current.Request.Cookies["lang"] != null)
            {
                currentCulture = string.IsNullOrEmpty(HttpContext.Current.Request.Cookies["lang"].Value) ? "en" : HttpContext.Current.Request.Cookies["lang"].Value;
            }

            StringBuilder builder = new StringBuilder();
            AddInitParams(builder, new Tuple<string,string>[] { 
                Tuple.Create<string,string>("isUserAdmin", (IsUserAdmin(html) || IsUserInstructor(html)).ToString()),
                Tuple.Create<string,string>("isLicensed", isLicensed.ToString()),
                Tuple.Create<string,string>("isSimViewer", IsSimViewer(html).ToString()),
                Tuple.Create<string,string>("enableCPRData", SiteConfiguration.EnableCPRdata.ToString()),
                Tuple.Create<string,string>("PTZBlackList", PTZCameraBlackList), 
                Tuple.Create<string,string>("showDiagnostics", SiteConfiguration.ShowDiagnostics.ToString()), 
                Tuple.Create<string,string>("enableDelete", IsDeleteAvailable()), 
                Tuple.Create<string,string>("username", System.Web.HttpContext.Current.User.Identity.Name),
                Tuple.Create<string,string>("hostname", Environment.MachineName),
                Tuple.Create<string,string>("enableLog", SiteConfiguration.EnableLog.ToString()),
                Tuple.Create<string,string>("lang", currentCulture)
                });
            return builder.ToString();
        }

        /// <summary>
        /// Returns "True" or "False" as text, matching bool.ToString(), so it fits the other flags
        /// in InitParams. SimViewer installs are always "False". Unlike IsUserAdmin, this checks
        /// roles without first checking IsAuthenticated.
        /// </summary>
        private static string IsDeleteAvailable()
        {
            string canDelete = "False";
            if (SiteConfiguration.IsSimViewer)
            {
                canDelete = "False";
            }
            else if (HttpContext.Current.User.IsInRole("Administrator") || HttpContext.Current.User.IsInRole("Instructor"))
            {
                canDelete = "True";
            }
            else
            {
                canDelete = "False";
            }

            return canDelete;
        }


        /// <summary>
        /// Writes a comma only between pairs, so three pairs give "a=1,b=2,c=3" with no trailing
        /// comma.
        /// </summary>
        private static void AddInitParams(StringBuilder s, Tuple<string,string>[] parms)
        {
            for (int i = 0; i < parms.Length; ++i)
            {
                s.Append(EnsureStringKey(parms[i]));
                s.Append("=");
                s.Append(EnsureStringValue(parms[i]));
                if (i < parms.Length - 1)
                    s.Append(",");
            }
        }

        private static string EnsureStringKey(Tuple<string,string> s)
        {
            if (string.IsNullOrEmpty(s.Item1))
            {
                return "InvalidKey";
            }
            return s.Item1;
        }

        /// <summary>
        /// An empty value becomes "InvalidValue_" plus the key, so an empty PTZ list is sent as
        /// "PTZBlackList=InvalidValue_PTZBlackList". An anonymous user's empty name becomes
        /// "username=InvalidValue_username".
        /// </summary>
        private static string EnsureStringValue(Tuple<string,string> s)
        {
            if (string.IsNullOrEmpty(s.Item2))
            {
                return "InvalidValue_" + EnsureStringKey(s);
            }
            return s.Item2;
        }

        /// <summary>
        /// Static and shared by all requests; it stays empty until LoadPTZCameraBlackList assigns
        /// it.
        /// </summary>
        private static string ptzCameraBlackList = "";

        /// <summary>
        /// For IPcam, it can use the PTZ function on UI, but this camera doesn't support the relevant command from Mercury.
        /// The UI will disable the PTZ button for user. 
        /// 
        /// </summary>
        public static string PTZCameraBlackList
        {
            get
            {
                return ptzCameraBlackList;
            }
        }

        /// <summary>
        /// Reads the type attribute of every "camera" element under the root of
        /// ptzcamerablacklist.xml in the DataDirectory. The values are joined with (char)11, so
        /// types A and B give "A" + (char)11 + "B".
        /// </summary>
        public static void LoadPTZCameraBlackList()
        {
            string list = "";
            try
            {
                // GetData returns null when DataDirectory is not set, so ToString throws here, and
                // the catch below logs the error.
                string AppDataDir = System.AppDomain.CurrentDomain.GetData("DataDirectory").ToString();
                XDocument doc = XDocument.Load(Path.Combine(AppDataDir, "ptzcamerablacklist.xml"));
                var elements = from element in doc.Elements().Descendants("camera") where element.Attribute("type")!= null select element.Attribute("type").Value;                 
                foreach (var s in elements)
                {
                    if (!string.IsNullOrEmpty(list))
                    {
                        list += (char)11;
                    }
                    list += s;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
            // Assigned after the try, so a failure leaves whatever was collected before it, which
            // is an empty string when the file cannot be loaded.
            ptzCameraBlackList = list;
        }


        /// <summary>
        /// True only when a simulation manager resolves and its SessionInfo is non-null.
        /// </summary>
        public static bool IsSessionActive(this HtmlHelper html)
        {
            ISimulationManager simManager = Bootstrapper.Container.Resolve<ISimulationManager>();
            if (null == simManager)
                return false;
            
            return null == simManager.SessionInfo ? false : true;
        }

        public static bool IsRecording(this HtmlHelper html)
        {
            ISimulationManager simManager = Bootstrapper.Container.Resolve<ISimulationManager>();
            return simManager.IsRecording;
        }

        /// <summary>
        /// Reads only the first ServerConfig row; with no rows, commenting is reported as disabled.
        /// </summary>
        public static bool IsCommentingEnabled(this HtmlHelper html)
        {
            bool commentingenabled = false;
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            var serverConfig = unitOfWork.ServerConfig.Get().FirstOrDefault();

            if(serverConfig != null)
            {
                commentingenabled = serverConfig.EnableComments;
            }

            return commentingenabled;

        }

        /// <summary>
        /// Counts active devices whose type is not "mic", so patient monitors and untyped devices
        /// count too. SimViewer Mobile allows up to 3 existing devices, other SimViewers 1, and
        /// full installs 3. For example, a full install with 4 such devices returns false.
        /// </summary>
        public static bool IsMoreImageSourcesAllowed(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            List<Device> devices = unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList<Device>();

            if (SiteConfiguration.IsSimViewer)
            {
                if (SiteConfiguration.SimViewerType == Model.SimViewerType.Mobile)
                    return devices.Where(device => device.Active && GetDeviceType(device) != "mic").Count() < 4;
                else
                    return devices.Where(device => device.Active && GetDeviceType(device) != "mic").Count() < 2;
            }
            else
            {
                return devices.Where(device => device.Active && GetDeviceType(device) != "mic").Count() < 4;
            }
        }

        /// <summary>
        /// Returns attribute text to be written straight into a tag, for example
        /// "disabled=\"disabled\"" while recording and an empty string otherwise.
        /// </summary>
        public static string GetDisabled(this HtmlHelper html, bool isRecording)
        {
           string enabled = isRecording ? "disabled=\"disabled\"" : "";
           return enabled;
        }

        /// <summary>
        /// Lowercased "type" property value, or an empty string when the device has no such
        /// property; the limit checks compare against lowercase names.
        /// </summary>
        private static string GetDeviceType(Device device)
        {
            DeviceProperty typeProperty = device.DeviceProperties.Where(x => x.Tag == "type").FirstOrDefault<DeviceProperty>();
            return typeProperty == null ? string.Empty : typeProperty.Value.ToLower();
        }

        public static bool IsMoreSoundSourcesAllowed(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            List<Device> devices = unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList<Device>();
            // True only when no active microphone exists, so at most one can be added.
            return devices.Where(device => device.Active && GetDeviceType(device) == "mic").Count() < 1;
        }

        public static bool PatientMonitorAllowed(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            List<Device> devices = unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList<Device>();
            // EndsWith("pm") matches both "pm" and "unifiedpm", so any one patient monitor of
            // either kind blocks another.
            return devices.Where(device => device.Active && GetDeviceType(device).EndsWith("pm")).Count() < 1;
        }

        public static bool USBCameraAllowed(this HtmlHelper html)
        {
            var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
            List<Device> devices = unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList<Device>();

            if (SiteConfiguration.IsSimViewer)
            {
                if (SiteConfiguration.SimViewerType == Model.SimViewerType.Mobile)
                {
                    // Webcam limits are 2 existing for SimViewer Mobile, 0 for other SimViewers
                    // and 3 for full installs. For example, a desktop SimViewer with one webcam
                    // returns false.
                    return devices.Where(device => device.Active && GetDeviceType(device) == "webcam").Count() < 3;
                }
                else
                {
                    return devices.Where(device => device.Active && GetDeviceType(device) == "webcam").Count() < 1;
                }
            }
            else
            {
                return devices.Where(device => device.Active && GetDeviceType(device) == "webcam").Count() < 4;
            }
        }

        public static bool HasCustomDevices(this HtmlHelper html)
        {
            // dirty reference to the DeviceFinder controller. 
            // We need a way to inform the client with the right info at first session start
            // since the client doesn't have a going on an ajax channel (we can't use the signalr at this point), 
            // we need to provide the information synchronosly ( bad guys write the needed information in the 
            // html page via a razor helper ). 
            return Controllers.DeviceFinderController.HasCustomDevices();
        }

        #endregion "Licensing stuff"

        #region Tooltips

        /// <summary>
        /// Sets the cookie culture, then looks up text. It returns null when no resource exists,
        /// unlike GetLabel, which falls back to the key.
        /// </summary>
        internal static string LookupTooltip(string text)
        {
            SetCurrentUserCulture();
            string lookedUpLabel = _rm.GetString(text);
            return lookedUpLabel;
        }

        public static string GetTooltip(this HtmlHelper html, string key)
        {
            string lookedUpLabel = LookupTooltip(key);
            return lookedUpLabel;
        }

        /// <summary>
        /// Returns an anonymous attribute object for use as htmlAttributes, with title set to the
        /// tooltip and class "disabled" added when disabled is true.
        /// </summary>
        public static object GetTooltip(this HtmlHelper html, string key, bool disabled, ICollection<DeviceProperty> properties)
        {
            string lookedUpTooltip = GetTooltip(html, key);

            // return the new tooltip...with or without the "disabled" class
            object htmlAttrs;
            if (disabled)
            {
                htmlAttrs = new { title = lookedUpTooltip, @class = "disabled" };
            }
            else
            {
                htmlAttrs = new { title = lookedUpTooltip };
            }
            return htmlAttrs;
        }
        #endregion Tooltips

        public static string AbsoluteAction(this UrlHelper url, string action, string controller)
        {
            Uri requestUrl = url.RequestContext.HttpContext.Request.Url;
            string absoluteAction = string.Format("{0}://{1}{2}", requestUrl.Scheme, requestUrl.Authority, url.Action(action, controller));
            return absoluteAction;

        }

        /// <summary>
        /// Exact, case-sensitive match on the device type key, so "rtsp" in lowercase or any
        /// unknown key is returned unchanged.
        /// </summary>
        public static string GetTranslation(this HtmlHelper html, string key)
        {
            switch (key)
            {
                case "RTSP": return "IP Camera";
                case "PM": return "Legacy Patient Monitor";
                case "UNIFIEDPM": return "Zalrevel Patient Monitor";
                case "HikVision": return "Analog Camera";
                default: return key;
            }
        }

        /// <summary>
        /// Writes each pair as "key":"value" inside braces, for example ("a","1") and ("b","2")
        /// give {"a":"1","b":"2"}, and an empty list gives {}. Keys and values are inserted as they
        /// are, without JSON escaping.
        /// </summary>
        public static string ToJSONArray(this List<Tuple<string, string>> values)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            foreach (Tuple<string, string> value in values)
            {
                builder.Append('"');
                builder.Append(value.Item1);
                builder.Append('"');
                builder.Append(':');
                builder.Append('"');
                builder.Append(value.Item2);
                builder.Append('"');
                builder.Append(',');
            }
            // Drops the comma left after the last pair; the check keeps the opening brace when the
            // list is empty.
            if (values.Count > 0)
                builder.Remove(builder.Length - 1, 1);
            builder.Append("}");

            return builder.ToString();
        }


        #region hacky way to fix missing resource file initalization causing alerts (website not part of runtime build)
        /// <summary>
        /// Need to call this routine to setup resource strings
        /// </summary>
        private static void SetCurrentUserCulture()
        {
            // Each thread culture is replaced only when its Name differs from the cookie value.
            // Unlike SetResourceCulture, it leaves AppResources.Culture untouched.
            if (HttpContext.Current.Request.Cookies["lang"] != null
                && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies["lang"].Value))
            {
                string userCulture = HttpContext.Current.Request.Cookies["lang"].Value;
                if (userCulture != Thread.CurrentThread.CurrentUICulture.Name)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(userCulture);
                }
                if (userCulture != Thread.CurrentThread.CurrentCulture.Name)
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(userCulture);
                }
            }
        }
        #endregion hacky way to fix missing resource file initalization causing alerts (website not part of runtime build)


    }


}
