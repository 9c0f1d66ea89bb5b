/*
 * View models for creating and editing a user. Data annotation attributes drive validation and
 * labels, and each constructor fills Roles from the configured ASP.NET role provider for a role
 * dropdown. When no user holds the Administrator role, the create model offers Administrator as
 * its only choice.
 */
namespace Dramevan.Web.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Security;

    /// <summary>
    /// Bound from the create-user form; because the constructor queries the role provider, every
    /// instance, including those built by model binding, pays that lookup.
    /// </summary>
    public class CreateUserModel
    {
        #region Properties

        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [DataType(DataType.EmailAddress)]
        [Display(Name = "Email address")]
        [Required]
        public string Email { get; set; }

        /// <summary>
        /// Rejects passwords shorter than 6 or longer than 100 characters; {0} is the display name
        /// and {2} the minimum, giving "The Password must be at least 6 characters long."
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Password")]
        [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
        public string Password { get; set; }

        /// <summary>
        /// Fails whenever the value differs from Password, so leaving it empty while Password is
        /// filled is also a mismatch.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirm password")]
        [System.Web.Mvc.Compare("Password", ErrorMessage = "The password and confirmation password do not match.")]
        public string ConfirmPassword { get; set; }

        [Display(Name = "Roles")]
        public List<SelectListItem> Roles { get; set; }

        /// <summary>
        /// Holds the selected option's value from Roles; Required rejects an empty selection.
        /// </summary>
        [Display(Name = "User type:")]
        [Required]
        public string Role { get; set; }

        public bool LoginAfterCreation { get; set; }

        #endregion

        #region Constructors and Destructors

        public CreateUserModel()
        {
            // This is checked on every construction, so once any user holds Administrator, later
            // forms list every role.
            if (System.Web.Security.Roles.GetUsersInRole("Administrator").Length == 0)
            {
                Roles = new List<SelectListItem>
                            {
                                new SelectListItem { Text = "Administrator", Value = "Administrator" }
                            };
            }
            else
            {
                // Every role name becomes an option whose Text and Value are both that name, e.g.
                // "Instructor" gives Text "Instructor" and Value "Instructor".
                Roles = System.Web.Security.Roles.GetAllRoles().ToList().Select(x => new SelectListItem
                                                                       {
                                                                           Text = x, 
                                                                           Value = x
                                                                       }).ToList();
            }
        }

        #endregion
    }

    /// <summary>
    /// Bound from the edit-user form; the password fields are not Required, so they may be left
    /// empty, and the length and match rules apply only when they are filled.
    /// </summary>
    public class EditUserModel
    {
        #region Properties

        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Display(Name = "Email address")]
        [Required]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }

        [DataType(DataType.Password)]
        [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
        [Display(Name = "Old Password")]
        public string OldPassword { get; set; }

        [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "New Password")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Must equal NewPassword; when both are empty they compare equal and pass.
        /// </summary>
        [DataType(DataType.Password)]
        [System.Web.Mvc.Compare("NewPassword", ErrorMessage = "The password and confirmation password do not match.")]
        [Display(Name = "Confirm password")]
        public string ConfirmPassword { get; set; }

        [Display(Name = "Roles")]
        public List<SelectListItem> Roles { get; set; }

        [Display(Name = "Role")]
        [Required]
        public string Role { get; set; }

        #endregion

        #region Constructors and Destructors

        public EditUserModel()
        {
            // Unlike CreateUserModel, this always lists every role, because no Administrator check
            // is made here.
            Roles = System.Web.Security.Roles.GetAllRoles().ToList().Select(x => new SelectListItem
                                                                   {
                                                                       Text = x, 
                                                                       Value = x
                                                                   }).ToList();
        }

        #endregion
    }
}
