/*
 * Log-on form model: user name and password are required, and RememberMe is optional.
 */
namespace Dramevan.Web.ViewModel
{
    using System.ComponentModel.DataAnnotations;

    public class LogOnModel
    {
        #region Properties

        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// As a bool, it binds as false when the box is unchecked.
        /// </summary>
        [Display(Name = "Remember me")]
        public bool RememberMe { get; set; }

        #endregion
    }
}
