/*
 * Handles user accounts through the ASP.NET membership and role providers. It covers signing in
 * and out by password or by a token carried in a return URL, creating, editing and deleting users,
 * and resetting a forgotten password by mail. Most POST actions answer the client's scripts with
 * JSON objects carrying a success flag, and return the form view with model-state errors when
 * validation or a provider call fails. Creating, editing and deleting check rights through
 * DramevanAuthorizeAttribute.CanAdminister, except that anyone may create the first user. Edit's
 * POST hands a validated model to UpdateUser, which sets the role and e-mail, and
 * ErrorCodeToString turns a failed create status into a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Dramevan.Web.ViewModel;
using System.Web.Security;
using System.Web.UI;
using System.Web;
using Dramevan.Shared;
using System.Net.Mail;
using Dramevan.Web.Helpers;
using Dramevan.Repositories.Interfaces;
using System.Text.RegularExpressions;
using Dramevan.Web.Auth;
using Dramevan.Poco;
using Unity;

namespace Dramevan.Web.Controllers
{
    /// <summary>
    /// Only Index carries the DramevanAuthorize attribute; the POST actions that change accounts
    /// make their own CanAdminister check instead.
    /// </summary>
    public class AccountController : Controller
    {
        [DramevanAuthorize]
        public ActionResult Index()
        {
            // In sim-viewer mode the administrator check is skipped, and the list goes to whoever
            // passes the DramevanAuthorize filter.
            if (!SiteConfiguration.IsSimViewer)
            {
                if (!User.Identity.IsAuthenticated || !Roles.IsUserInRole("Administrator"))
                {
                    ElmahController.Log("Redirecting to Home from Account");
                    return Redirect("~/");
                }
            }
            
            var users = new List<User>();
            // ProviderUserKey is printed and parsed, so it must print as a Guid or Guid.Parse
            // throws. Only the first role is shown, which is null for a user with no role, and the
            // signed-in user's own row is marked not deletable.
            foreach (MembershipUser membershipUser in Membership.GetAllUsers())
            {
                users.Add(new User
                              {
                                  Id = Guid.Parse(membershipUser.ProviderUserKey.ToString()),
                                  Name = membershipUser.UserName,
                                  Role = Roles.GetRolesForUser(membershipUser.UserName).FirstOrDefault(),
                                  IsDeletable = membershipUser.UserName != User.Identity.Name
                              });
            }

            return View(users);
        }

        public ActionResult LogOn()
        {
            return View(new LogOnModel());
        }

        public ActionResult LogOnWithToken(string returnUrl)
        {
            // A signed-in user holding at least one role needs no token, so the client is told to
            // carry on as it is.
            if(this.User.Identity.IsAuthenticated && Roles.GetRolesForUser().Length > 0)
            {
                return Json(new { success = true }, JsonRequestBehavior.AllowGet);
            }

            // The token is the text after '?token=' up to the next '&', e.g. '/sim?token=abc&x=1'
            // gives 'abc'. The pattern needs token to be the first query parameter, so
            // '/sim?x=1&token=abc' does not match. Regex.Match throws on a null returnUrl.
            var tokenMatch = Regex.Match(returnUrl, @"\?token=([^\&]*).*$");
            if(tokenMatch.Success)
            {
                string authCookie = tokenMatch.Groups[1].ToString();
                // Already signed in under this very token, so nothing changes.
                if (authCookie == HttpContext.User.Identity.Name)
                {
                    return Json(new { success = true }, JsonRequestBehavior.AllowGet);
                }

                // A token is a shared link's, never a user's name: that would log on as the user
                // without a password.
                if (Membership.GetUser(authCookie) != null)
                {
                    return Json(new { success = true }, JsonRequestBehavior.AllowGet);
                }

                // The token itself becomes the forms-auth name in a persistent cookie. The extra
                // refresh flag lets the client tell this case apart from every other branch, which
                // returns only success.
                FormsAuthentication.SetAuthCookie(authCookie, true);

                return Json(new { success = true, refresh = true }, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // Without a token the call still reports success, the same reply as the signed-in
                // case.
                return Json(new { success = true }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                // On success the cookie outlives the browser session only when RememberMe is set.
                if (Membership.ValidateUser(model.UserName, model.Password))
                {
                    FormsAuthentication.SetAuthCookie(model.UserName, model.RememberMe);
                    // returnUrl is echoed back only as a local path. It must start with a single
                    // '/', be longer than '/' alone, and not start with '//' or '/\', which
                    // browsers can read as another host. IsLocalUrl is false for a null or empty
                    // value, so Length is never read on null.
                    if (Url.IsLocalUrl(returnUrl) && returnUrl.Length > 1 && returnUrl.StartsWith("/")
                        && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\"))
                    {
                        return Json(new { success = true, url = returnUrl });
                    }
                    else
                    {
                        return Json(new { success = true });
                    }
                }
                else
                {
                    // Failed credentials add a form-wide error that is not tied to any field.
                    ModelState.AddModelError("", AppResources.Account_UserNameOrPasswordIncorrect);
                }
            }
            // Reached on an invalid model or bad credentials; the partial form comes back with its
            // errors.
            return PartialView(model);
        }

        // **************************************
        // URL: /Account/LogOff
        // **************************************

        public ActionResult LogOff()
        {
            // SignOut clears the forms-auth cookie, then the user goes to the Simulation index.
            FormsAuthentication.SignOut();

            return RedirectToAction("Index", "Simulation");
        }

        // **************************************
        // URL: /Account/AccountCreated
        // **************************************

        public ActionResult AccountCreated()
        {
            // True once the store holds at least one user, the same test CreateUser uses to allow
            // an anonymous first user.
            return Json(new {accountCreated = (Membership.GetAllUsers().Count > 0)}, JsonRequestBehavior.AllowGet);
        }

        // **************************************
        // URL: /Account/CreateUser
        // **************************************
        public ActionResult CreateUser(string loginAfterCreation)
        {
            // Convert.ToBoolean accepts 'true' or 'false' in any case and gives false for null,
            // but throws on other text such as 'yes' or '1'.
            return View(new CreateUserModel { LoginAfterCreation = Convert.ToBoolean(loginAfterCreation) });
        }

        [HttpPost]
        public ActionResult CreateUser(string loginAfterCreation, CreateUserModel createUserModel)
        {
            // Anyone may make the first user; after that only an administrator makes users.
            if (Membership.GetAllUsers().Count > 0 && !DramevanAuthorizeAttribute.CanAdminister(HttpContext))
            {
                return Redirect("~/");
            }

            if (ModelState.IsValid)
            {
                MembershipCreateStatus createStatus;
                // No password question, answer or provider key is given, and the account is
                // created approved. A failure is reported through createStatus rather than as an
                // exception.
                Membership.CreateUser(createUserModel.UserName, createUserModel.Password, createUserModel.Email, null, null, true, null, out createStatus);

                if (createStatus == MembershipCreateStatus.Success)
                {
                    // The user is put in the posted role only after the account exists.
                    Roles.AddUserToRole(createUserModel.UserName, createUserModel.Role);
                    
                    if (Convert.ToBoolean(loginAfterCreation))
                    {
                        // Session-only cookie: the new user stays signed in until the browser
                        // closes.
                        FormsAuthentication.SetAuthCookie(createUserModel.UserName, false);
                        return Json(new { success = true, login = true });
                    }
                    else
                    {
                        return Json(new {success = true, login = false});
                    }
                }
                else
                {
                    ModelState.AddModelError("", ErrorCodeToString(createStatus));
                }
            }

            // Reached on an invalid model or a failed create; the full view, not JSON, is returned
            // with the errors.
            return View(createUserModel);
        }

        //
        // GET: /Account/CreateTestUser

        public ActionResult CreateTestUser(string username, string password, string email)
        {
            var host = HttpContext.Request.Url.Host.ToLowerInvariant();
            
            // A user is created only when the host name is 'localhost' and the request comes from
            // the local machine; on any other host the call does nothing.
            if (host == "localhost" && Request.IsLocal)
            {
                MembershipCreateStatus createStatus;
                Membership.CreateUser(username, password, email, null, null, true, null, out createStatus);

                if (createStatus == MembershipCreateStatus.Success)
                {
                    // Each test user becomes an Administrator. A failed create status is dropped
                    // without any message.
                    Roles.AddUserToRole(username, "Administrator");
                }
            }
            
            // The result is built from a delegate that does nothing, and it is returned in every
            // case, whether or not a user was made.
            return new Helpers.DelegatingResult(content => { });
        }

        //
        // GET: /Account/Edit

        public ActionResult Edit(string username)
        {            
            // GetUser returns null for an unknown name, and reading Email then throws. Only the
            // user's first role is loaded into the form.
            var user = Membership.GetUser(username);

            var editUserModel = new EditUserModel
                                {
                                    Email = user.Email,
                                    UserName = user.UserName,
                                    Role = Roles.GetRolesForUser(user.UserName).FirstOrDefault()
                                };

            return View(editUserModel);
        }

        //
        // POST: /Account/Edit

        [HttpPost]
        public ActionResult Edit(EditUserModel editUserModel)
        {            
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
            {
                return Redirect("~/");
            }

            if (ModelState.IsValid)
            {
                var user = Membership.GetUser(editUserModel.UserName);

                // The password changes only when both old and new are filled in. Otherwise only
                // the role and e-mail are updated.
                if (!string.IsNullOrEmpty(editUserModel.OldPassword) && !string.IsNullOrEmpty(editUserModel.NewPassword))
                {
                    bool changePasswordSucceeded = user.ChangePassword(editUserModel.OldPassword, editUserModel.NewPassword);

                    // When ChangePassword reports false, the role and e-mail are left alone and
                    // the view shows the error.
                    if (!changePasswordSucceeded)
                    {
                        ModelState.AddModelError("", AppResources.Account_PasswordNotChanged);
                    }
                    else
                    {
                        return UpdateUser(user, editUserModel);
                    }
                }
                else
                {
                    return UpdateUser(user, editUserModel);
                }
            }

            return View(editUserModel);
        }

        public ActionResult ForgotPassword()
        {
            return PartialView();

        }
        [HttpPost]
        public ActionResult ForgotPassword(ForgotPasswordModel forgotPassword)
        {
            if (ModelState.IsValid)
            {

                MembershipUser user = Membership.GetUser(forgotPassword.Username);
                if (user == null)
                {
                    // The unknown name is appended to the message text.
                    ModelState.AddModelError("", AppResources.Account_PasswordResetMailErrorText + forgotPassword.Username);
                    return PartialView();
                }
                
                // The new password is the first 8 of the 32 hex digits a Guid prints in 'n'
                // format, e.g. '3f2504e04f8911d39a0c0305e82c3301' gives '3f2504e0'.
                string newpassword = Guid.NewGuid().ToString("n").Substring(0, 8);

                
                var message = new MailMessage();
                message.To.Add(new MailAddress(user.Email));
                message.Subject = AppResources.Account_PasswordResetMailSubject;
                message.IsBodyHtml = false;
                // The plain-text body is the resource text followed directly by the new password.
                message.Body = AppResources.Account_PasswordResetMailBodyText + newpassword;

                var sendMailModel = new SendMailModel();
                sendMailModel.SendTo = user.Email;

                
                try
                {


                    // The SMTP host is read from the first server-configuration record, through a
                    // unit of work resolved from the Unity container. With no record, serverconfig
                    // is null and reading SmtpServer throws a NullReferenceException, which the
                    // SmtpException catch below does not take.
                    var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();

                    var serverconfig = unitOfWork.ServerConfig.Get().FirstOrDefault();

                   

                    var sendmail = new SmtpClient();
                    sendmail.Host=serverconfig.SmtpServer;
                   

                    // Only the host is set here; everything else comes from what the parameterless
                    // SmtpClient constructor reads from configuration.
                    sendmail.Send(message);
                }
                catch (SmtpException exc)
                {
                    // A failed send is logged and shown through the same PasswordEmailSend view
                    // with the error text, and the stored password stays as it was.
                    sendMailModel.ErrorMessage = exc.Message;
                    LoggerManager.LogException(exc);

                    return PartialView("PasswordEmailSend", sendMailModel);
                }


                // Runs only after the mail went out. ResetPassword returns a newly generated
                // password, which then serves as the old one so ChangePassword can set the mailed
                // password.
                if (!user.ChangePassword(user.ResetPassword(), newpassword))
                {
                    ModelState.AddModelError("", AppResources.Account_PasswordNotChanged);
                    return PartialView();
                }



                // On success PasswordEmailSend is shown with no ErrorMessage set.
                return PartialView("PasswordEmailSend", sendMailModel);
            }
            return PartialView();

        }


        public JsonResult CanDeleteUser(string username)
        {
            bool success = true;

            // Deletion is refused only when there is exactly one administrator and this user's
            // first role is Administrator. With two administrators, either may be deleted. The
            // warning text is sent either way, and the client decides whether to show it.
            if (Roles.GetUsersInRole("Administrator").Length == 1 && Roles.GetRolesForUser(username).FirstOrDefault() == "Administrator")
            {
                success = false;
            }

            return Json(new { success, message = AppResources.Account_OneAdminUserDeleteWarningMessage, username }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult DeleteUser(string username)
        {
            if (!DramevanAuthorizeAttribute.CanAdminister(HttpContext))
            {
                // Without rights the reply is a plain failure with no message.
                return Json(new { success = false });
            }

            // The role provider keeps a deleted user's roles unless they are taken away first.
            var roles = Roles.GetRolesForUser(username);
            if (roles.Length > 0) Roles.RemoveUserFromRoles(username, roles);
            Membership.DeleteUser(username);

            // An empty JSON string is the success reply.
            return Json("");
        }

        public ActionResult LoggedIn()
        {
            // requests coming from the license login page count as logged in
            if (Request.UrlReferrer != null && Request.UrlReferrer.LocalPath.ToLowerInvariant().Contains("/licenselogin"))
            {
                return Json(new { loggedIn = true }, JsonRequestBehavior.AllowGet);
            }
            // Otherwise the answer follows the forms-auth identity.
            return Json(new { loggedIn = User.Identity.IsAuthenticated }, JsonRequestBehavior.AllowGet);
        }
        
        // **************************************
        // Private actions.
        // **************************************
        private ActionResult UpdateUser(MembershipUser user, EditUserModel editUserModel)
        {
            string[] usersInRole = Roles.GetUsersInRole("Administrator");
            // Demoting the only administrator to 'User' is refused. E.g. if 'admin' is the sole
            // name in the Administrator role, setting admin's role to User returns the view with a
            // warning. Changing to any role other than 'User' passes this check.
            if (usersInRole.Length == 1 && usersInRole[0] == editUserModel.UserName && editUserModel.Role == "User")
            {
                ModelState.AddModelError("", AppResources.Account_OneAdminUserUpdateWarningMessage);
                return View(editUserModel);
            }

            var rolesForUser = Roles.GetRolesForUser(user.UserName);
            // Every current role is removed before the posted one is added, so the user ends with
            // that single role.
            if (rolesForUser.Length > 0)
            {
                Roles.RemoveUserFromRoles(user.UserName, Roles.GetRolesForUser(user.UserName));
            }

            Roles.AddUserToRole(user.UserName, editUserModel.Role);

            // The e-mail is copied onto the membership user and saved; the user name is never
            // changed.
            user.Email = editUserModel.Email;
            Membership.UpdateUser(user);

            return Json(new { success = true });
        }

        /// <summary>
        /// Maps each listed create status to a localized message. Statuses not listed, such as
        /// DuplicateProviderUserKey, get the default message.
        /// </summary>
        private static string ErrorCodeToString(MembershipCreateStatus createStatus)
        {
            // See http://go.microsoft.com/fwlink/?LinkID=177550 for
            // a full list of status codes.
            switch (createStatus)
            {
                case MembershipCreateStatus.DuplicateUserName:
                    return AppResources.Account_DuplicateUserNameErrorMessage;

                case MembershipCreateStatus.DuplicateEmail:
                    return AppResources.Account_DuplicateEmailErrorMessage;

                case MembershipCreateStatus.InvalidPassword:
                    return AppResources.Account_InvalidPasswordErrorMessage;

                case MembershipCreateStatus.InvalidEmail:
                    return AppResources.Account_InvalidAnswerErrorMessage;

                case MembershipCreateStatus.InvalidAnswer:
                    return AppResources.Account_InvalidAnswerErrorMessage;

                case MembershipCreateStatus.InvalidQuestion:
                    return AppResources.Account_InvalidQuestionErrorMessage;

                case MembershipCreateStatus.InvalidUserName:
                    return AppResources.Account_InvalidUserNameErrorMessage;

                case MembershipCreateStatus.ProviderError:
                    return AppResources.Account_ProviderErrorErrorMessage;

                case MembershipCreateStatus.UserRejected:
                    return AppResources.Account_UserRejectedErrorMessage;

                default:
                    return AppResources.Account_DefaultErrorMessage;
            }
        }
    }
}
