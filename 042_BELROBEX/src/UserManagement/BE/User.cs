using System.Runtime.Serialization;

namespace BELROBEX.UserManagement.BE
{
    /// <summary>
    /// Summary description for User.
    /// </summary>
    [DataContract]
    public class User
    {
        /// <summary>
        /// Holds the user id of the user.
        /// </summary>
        [DataMember(Name = "UserId")]
        private int userId;

        /// <summary>
        /// Holds the user name of the user.
        /// </summary>
        [DataMember(Name = "UserName")]
        private string name;

        /// <summary>
        /// Holds the first name of the user.
        /// 
        /// </summary>
        [DataMember(Name = "FirstName")]
        private string firstName;

        /// <summary>
        /// Holds the last name of the user.
        /// </summary>
        [DataMember(Name = "LastName")]
        private string lastName;

        /// <summary>
        /// Culture for the specific user, used by NC and EMEN to specify the initial culture upon login.
        /// </summary>
        [DataMember(Name = "Culture")]
        private string culture;

        /// <summary>
        /// Holds the password of the user.
        /// </summary>
        [DataMember(Name = "Password")]
        private string password;

        /// <summary>
        /// Only the group name is serialized; the Group object itself is not a DataMember and is
        /// null after deserialization.
        /// </summary>
        [DataMember(Name = "GroupName")]
        /// <summary>
        /// The group string of the user.
        /// </summary>
        private string groupName;

        /// <summary>
        /// Holds the group the user belongs to.
        /// Everytime a user gets a new group, the groupName of the user will also be changed.<br></br>
        /// It's up to the UsersManager class to make sure that the information is in sync!
        /// </summary>
        private Group group;

        /// <summary>the constructor is private so that we can't instantiate this class.
        /// You need to use a static factory.
        /// Reason: we must be able to create derived classes from this class for which only
        /// you make a new constructor in that derived class.</summary>
        private User() {
        }

        public User(int id, string culture, string name, string firstName, string lastName, string password)
        {
            UserId = id;
            Culture = culture;
            UserName = name;
            FirstName = firstName;
            LastName = lastName;
            Password = password;
            // "No Group" is the placeholder name used when no group is known.
            groupName = "No Group";
        }

        public User(int id, string culture, string name, string firstName, string lastName, string password, Group group) : this(id, culture, name, firstName, lastName, password)
        {
            this.group = group;

            // The name is copied once here, so a later rename of the group is not picked up.
            if (this.group != null) groupName = this.group.Name;
            else groupName = "No Group";
        }
    
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string UserName
        {
            get { return name; }
            set { name = value; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        /// <summary>
        /// The culture to use
        /// </summary>
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string GroupName
        {
            get { return groupName; }
            // Setting this does not update the group field.
            set { groupName = value; }
        }
    }
}
