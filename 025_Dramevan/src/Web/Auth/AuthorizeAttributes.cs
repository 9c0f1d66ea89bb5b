using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SQLite;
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

        /// <summary>
        /// Who may change users and drive the recorder: on the recorder a request from this machine,
        /// else a logged-on administrator.
        /// </summary>
        public static bool CanAdminister(HttpContextBase httpContext)
        {
            if (SiteConfiguration.IsSimViewer)
                return httpContext.Request.IsLocal;
            return httpContext.User.Identity.IsAuthenticated && System.Web.Security.Roles.IsUserInRole("Administrator");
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

    /// <summary>
    /// A user's saved layouts, kept in the Layouts table of the site's database (Mono's SQLite profile provider locks
    /// itself out when it saves: it updates the user's activity on a second connection inside its own write).
    /// </summary>
    public class AccountProfile
    {
        private readonly string _userName;

        public AccountProfile(string userName)
        {
            _userName = userName;
        }

        public string SelectedLiveLayout
        {
            get => Get("SelectedLiveLayout");
            set => Set("SelectedLiveLayout", value);
        }

        public string SelectedDebriefLayout
        {
            get => Get("SelectedDebriefLayout");
            set => Set("SelectedDebriefLayout", value);
        }

        private string Get(string name)
        {
            using (var connection = Open())
                return Command(connection, "SELECT Value FROM Layouts WHERE UserName = @user AND Name = @name", name, null).ExecuteScalar() as string;
        }

        private void Set(string name, string value)
        {
            using (var connection = Open())
                Command(connection, "INSERT OR REPLACE INTO Layouts (UserName, Name, Value) VALUES (@user, @name, @value)", name, value).ExecuteNonQuery();
        }

        private SQLiteCommand Command(SQLiteConnection connection, string sql, string name, string value)
        {
            var command = new SQLiteCommand(sql, connection);
            command.Parameters.AddWithValue("@user", _userName);
            command.Parameters.AddWithValue("@name", name);
            command.Parameters.AddWithValue("@value", value);
            return command;
        }

        private static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(Dramevan.Repositories.DramevanContext.ConnectionString(Dramevan.Repositories.DramevanContext.ConnectionName));
            connection.Open();
            return connection;
        }
    }
}
