using System;
using System.Runtime.Serialization;
using BELROBEX.Common.Security;
using BELROBEX.UserManagement.BE;

namespace BELROBEX.UserManagement
{
    /// <summary>
    /// Contains claims about a User or Group
    /// </summary>
    [DataContract]
    [KnownType(typeof(BELROBEX.UserManagement.BE.ResourceClaim))]
    [KnownType(typeof(BELROBEX.UserManagement.StaticPrivilege))]
    [KnownType(typeof(BELROBEX.UserManagement.UserInfo))]
    public class Claim
    {
    }

    /// <summary>
    /// The DataMember names fix the contract, so the private fields can be renamed without breaking
    /// clients.
    /// </summary>
    [DataContract]
    public class Group
    {
        /// <summary>
        /// Holds the id of the Group
        /// </summary>
        [DataMember(Name = "GroupId")]
        private int groupId;

        /// <summary>
        /// Holds the name of the Group
        /// </summary>
        [DataMember(Name = "GroupName")]
        private string name;

        /// <summary>
        /// Holds whether a message should be displayed after log-in
        /// </summary>
        [DataMember(Name = "LoginMessageEnabled")]
        private bool loginMessageEnabled;

        /// <summary>
        /// Holds the message which should be displayed after log-in
        /// </summary>
        [DataMember(Name = "LoginMessage")]
        private string loginMessage;

        /// <summary>
        /// Whether this Group is on the administration group list..
        /// </summary>
        [DataMember(Name = "IsAdminGroup")]
        private bool groupIsAdminGroup;

        /// <summary>
        /// Private default constructor to prevent instantiation. (for serialization purposes)
        /// </summary>
        private Group()
        {
            // The private constructor is used by serialization.
            IsAdminGroup = false;
        }

        /// <summary>
        /// Creates a group that is never an admin group.
        /// </summary>
        public Group(int id, string name, bool loginMessageEnabled, string loginMessage)
        {
            GroupId = id;
            Name = name;
            IsAdminGroup = false;
            LoginMessageEnabled = loginMessageEnabled;
            LoginMessage = loginMessage;
        }

        public Group(int id, string name, bool isAdminGroup, bool loginMessageEnabled, string loginMessage)
        {
            GroupId = id;
            Name = name;
            IsAdminGroup = isAdminGroup;
            LoginMessageEnabled = loginMessageEnabled;
            LoginMessage = loginMessage;
        }

        /// <summary>
        /// Gets and sets the group id for this Group object.
        /// </summary>
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        /// <summary>
        /// Gets and sets the group name for this Group object.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets and sets the login message for this Group object.
        /// </summary>
        public string LoginMessage
        {
            get { return loginMessage; }
            set { loginMessage = value; }
        }

        /// <summary>
        /// Gets and sets whether this Group object belongs to the administration group list.
        /// </summary>
        public bool IsAdminGroup
        {
            get { return groupIsAdminGroup; }
            set { groupIsAdminGroup = value; }
        }

        /// <summary>
        /// Gets and sets the flag denoting whether a login message should be shown for this Group object.
        /// </summary>
        public bool LoginMessageEnabled
        {
            get { return loginMessageEnabled; }
            set { loginMessageEnabled = value; }
        }
    }

    /// <summary>
    /// The KnownType attribute on Claim is what allows this to cross WCF typed as a Claim.
    /// </summary>
    [DataContract]
    public class StaticPrivilege : Claim
    {
        [DataMember(Name = "PrivilegeType")]
        private StaticPrivileges privilegeType;

        public StaticPrivilege() { }

        public StaticPrivilege(StaticPrivileges privilegeType)
        {
            PrivilegeType = privilegeType;
        }

        public StaticPrivileges PrivilegeType
        {
            get { return privilegeType; }
            set { privilegeType = value; }
        }
    }

    /// <summary>
    /// Carries login state, blocking state and the user's own and group login messages as one
    /// claim.
    /// </summary>
    [DataContract]
    public class UserInfo : Claim
    {
        [DataMember]
        private string firstName;

        [DataMember]
        private string lastName;

        [DataMember]
        private string password;

        /// <summary>
        /// Culture for the specific user, used by NC and EMEN to specify the initial culture upon login.
        /// </summary>
        [DataMember]
        private string culture;

        [DataMember]
        private string group;

        [DataMember]
        private string name;

        /// <summary>
        /// Nullable, where null means no provider is set.
        /// </summary>
        [DataMember]
        private int? authenticationProvider;
        [DataMember]
        private bool blockedInd;
        /// <summary>
        /// Counts logon attempts alongside BlockedInd; nothing in this class changes either value.
        /// </summary>
        [DataMember]
        private int logonAttempts;

        [DataMember]
        private bool isAdmin = false;

        [DataMember]
        private int userId;

        /// <summary>
        /// Message to be shown when a user logs in.
        /// </summary>
        [DataMember]
        private string loginMessage;
        [DataMember]
        private bool loginMessage_Enabled = false;

        [DataMember]
        private string groupLoginMessage;
        [DataMember]
        private bool groupLoginMessage_Enabled = false;

        [DataMember]
        private bool userLoggedOn = false;

        /// <summary>
        /// Gets or sets the first name for this UserInfo object.
        /// </summary>
        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        /// <summary>
        /// Gets or sets the group name for this UserInfo object.
        /// </summary>
        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        /// <summary>
        /// Gets or sets the last name for this UserInfo object.
        /// </summary>
        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        /// <summary>
        /// Gets or sets the password for this UserInfo object.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int? AuthenticationProvider
        {
            get { return authenticationProvider; }
            set { authenticationProvider = value; }
        }

        public String LoginMessage
        {
            get { return loginMessage; }
            set { loginMessage = value; }
        }

        public String GroupLoginMessage
        {
            get { return groupLoginMessage; }
            set { groupLoginMessage = value; }
        }

        public bool LoginMessage_Enabled
        {
            get { return loginMessage_Enabled; }
            set { loginMessage_Enabled = value; }
        }

        public bool UserLoggedOn
        {
            get { return userLoggedOn; }
            set { userLoggedOn = value; }
        }

        public bool GroupLoginMessage_Enabled
        {
            get { return groupLoginMessage_Enabled; }
            set { groupLoginMessage_Enabled = value; }
        }

        public bool BlockedInd
        {
            get { return blockedInd; }
            set { blockedInd = value; }
        }

        public int LogonAttempts
        {
            get { return logonAttempts; }
            set { logonAttempts = value; }
        }

        /// <summary>
        /// The culture to use
        /// </summary>
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public bool IsAdmin
        {
            get { return isAdmin; }
            set { isAdmin = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// Whether a session is available for this user.
        /// </summary>
        public bool SessionAlive { get; set; }
    }
}
