/*
 * Row type for the UserDetails set in BITDashboardEntities. Validation rejects a user name or
 * password that is missing or empty.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;

namespace WebDashboard
{
    public class UserDetail
    {
        public int id { get; set; }

        /// <summary>
        /// firstName has no validation attribute, so it may be null or empty.
        /// </summary>
        public string firstName { get; set; }

        [Required(ErrorMessage = "Please Provide Username", AllowEmptyStrings = false)]
        public string UserName { get; set; }

        [Required(ErrorMessage = "Please provide password", AllowEmptyStrings = false)]
        [DataTypeAttribute(DataType.Password)]
        public string password { get; set; }

    }
}
