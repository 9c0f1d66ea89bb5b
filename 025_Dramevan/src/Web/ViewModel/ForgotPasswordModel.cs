/*
 * Form model for a password reset request; it requires only a user name.
 */
namespace Dramevan.Web.ViewModel
{
    using System.ComponentModel.DataAnnotations;

    public class ForgotPasswordModel
    {
        [Required]
        [Display(Name = "User name")]
        public string Username { get; set; }
    }
}
