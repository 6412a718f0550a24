/*
 * Holds a user's database id and name, both set once by the constructor and exposed only through
 * read-only properties.
 */
namespace BELROBEX.UserManager
{
    /// <summary>
    /// Describes a user.
    /// </summary>
    public class UserLogUserInfo
    {
        private int userId;
        private string userName;

        /// <summary>
        /// .ctor
        /// </summary>
        public UserLogUserInfo(int userId, string userName)
        {
            // Values are stored as given, so a null or empty name is kept unchanged.
            this.userId = userId;
            this.userName = userName;
        }

        /// <summary>
        /// db identity of the user
        /// </summary>
        public int UserId
        {
            get { return userId; }
        }

        /// <summary>
        /// The name of the user.
        /// </summary>
        public string UserName
        {
            get { return userName; }
        }
    }
}
