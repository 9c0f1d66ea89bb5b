using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Profile;
using System.Web.Routing;
using Dramevan.Web.Helpers;

namespace Dramevan.Web.Auth
{
    /// <summary>
    /// The server's pages need a logged-on user who has a role; the local recorder (SimViewer) serves only
    /// requests from this machine.
    /// </summary>
    public class DramevanAuthorizeAttribute : AuthorizeAttribute
    {
        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            if (SiteConfiguration.IsSimViewer)
                return httpContext.Request.IsLocal;
            if (!base.AuthorizeCore(httpContext))
                return false;
            return !string.IsNullOrEmpty(Roles) || System.Web.Security.Roles.GetRolesForUser(httpContext.User.Identity.Name).Any();
        }
    }

    /// <summary>
    /// The licence gate: a page runs only on a machine that can be licensed, has a hardware id and a stored,
    /// valid licence for the running edition, and whose licence agreement was accepted. Otherwise the request
    /// goes to the licence pages: InvalidLicense (cannot be licensed), AddLicense (no hardware id or no valid
    /// licence), LicenseAgreement (not accepted). Nothing lets a request pass without all of them.
    /// </summary>
    public abstract class LicenseFilterAttribute : FilterAttribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            var action = RefusedTo();
            if (action != null)
                filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "controller", "License" }, { "action", action } });
        }

        /// <summary>The licence page a request is sent to, or null when the licence is in force.</summary>
        internal static string RefusedTo()
        {
            if (!LicenseHelper.CanLicense) return "InvalidLicense";
            if (!LicenseHelper.GetHardwareId().HasValue || !LicenseHelper.IsLicensed) return "AddLicense";
            if (!LicenseHelper.AcceptedLicenseAgreement) return "LicenseAgreement";
            return null;
        }
    }

    /// <summary>This machine (its hardware id) must hold the licence.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class AuthorizeHardwareAttribute : LicenseFilterAttribute { }

    /// <summary>The licensed configuration pages.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class AuthorizeLicenseAttribute : LicenseFilterAttribute { }

    /// <summary>A user's saved layouts, kept in the ASP.NET profile.</summary>
    public class AccountProfile
    {
        private readonly ProfileBase _profile;

        public AccountProfile(string userName)
        {
            _profile = ProfileBase.Create(userName, true);
        }

        public string SelectedLiveLayout
        {
            get => _profile["SelectedLiveLayout"] as string;
            set { _profile["SelectedLiveLayout"] = value; _profile.Save(); }
        }

        public string SelectedDebriefLayout
        {
            get => _profile["SelectedDebriefLayout"] as string;
            set { _profile["SelectedDebriefLayout"] = value; _profile.Save(); }
        }
    }
}
