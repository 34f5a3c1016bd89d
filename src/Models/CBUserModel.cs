/*
 * Login form input. Both fields must be present to pass validation, and the password is marked so
 * that views render it as a password input.
 */
using System.ComponentModel.DataAnnotations;

namespace WebDashboard.Models
{
    public class CBUserModel
    {
        [Required(ErrorMessage = "UserName is required")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "Password is required")]
        [DataTypeAttribute(DataType.Password)]
        public string Password { get; set; }

    }
}
