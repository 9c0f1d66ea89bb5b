/*
 * Lets requests from the local machine recover administrator access. Index lists the Administrator
 * role members that the membership provider can resolve. ResetPassword sets the named account's
 * password to a fixed default, creating the account if it is missing, then signs that user in and
 * sends them to the account page. Requests from other machines go to the site root.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Dramevan.Web.ViewModel;
using System.Security.Principal;
using System.Web.Security;

namespace Dramevan.Web.Controllers
{
    public class LicenseLogInController : Controller
    {
        private const string DEFAULT_PASSWORD = "sim1234";
        
        public ActionResult Index()
        {
            if (!Request.IsLocal)
            {
                return Redirect("~/");
            }
            List<User> users = new List<User>();
            foreach (string username in Roles.GetUsersInRole("Administrator"))
            {
                User user = null;
                Guid guid = Guid.Empty;
                string name = "";
                string role = "";
                // Names the role lists but the provider cannot find are skipped, so the list holds
                // only resolved accounts.
                var localUser = Membership.GetUser(username);
                if (localUser != null)
                {
                    // The provider key is parsed as a Guid, which throws if the key is not in Guid
                    // form.
                    guid = Guid.Parse(Membership.GetUser(username).ProviderUserKey.ToString());
                    name = localUser.UserName;
                    role = "Administrator";
                    user = new User
                               {
                                   Id = guid,
                                   Name = name,
                                   Role = role
                               };
                }
                if (user != null)
                {
                    users.Add(user);
                }
            }
            return View(users);
        }
        
        public ActionResult ResetPassword()
        {
            if (!Request.IsLocal)
            {
                return Redirect("~/");
            }
            // A missing or empty username skips the reset and goes to the root.
            string username = Request.QueryString["username"];
            if (!string.IsNullOrEmpty(username))
            {
                ResetPasswordForAdminAccount(username);
                // The account is signed in with a non-persistent cookie only if the default
                // password now validates; the redirect happens either way.
                if (Membership.ValidateUser(username, DEFAULT_PASSWORD))
                {
                    FormsAuthentication.SetAuthCookie(username, false);
                }
                return RedirectToAction("Index", "Account");
            }
            return Redirect("~/");
        }

        public void ResetPasswordForAdminAccount(string username)
        {
            ResetPassword(username, DEFAULT_PASSWORD);
        }

        /// <summary>
        /// Resetting first yields a generated password, which then serves as the old password
        /// ChangePassword needs to set newPassword.
        /// </summary>
        private MembershipUser ResetPassword(string username, string newPassword)
        {
            MembershipUser pdxMembershipService = Membership.GetUser(username);
            if(pdxMembershipService == null)
            {
                pdxMembershipService = Membership.CreateUser(username, newPassword);
            } else
            {
                // Reset password will fail when password length is less than MinRequiredNonAlphanumericCharacters
                // The password is reset in a 2 step process
                string generatedPassword = pdxMembershipService.ResetPassword();
                pdxMembershipService.ChangePassword(generatedPassword, newPassword);
            }
            
            return pdxMembershipService;
        }
    }
}
