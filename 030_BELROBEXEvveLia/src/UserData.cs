/*
 * Holds one user or group entry from user management for binding in user administration views.
 * Each property setter raises its change notification, and Culture also refreshes the translated
 * CultureDisplay. The constructor taking a UserInfo copies the user's fields only when the entry
 * is not a group. The other constructor builds a group entry from an id, a name and its login
 * message settings.
 */
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System;

namespace BELROBEX.EvveLia
{
    public class UserData : BaseControl
    {
        private string name = string.Empty;
        private string authenticationProviderName = string.Empty;
        private string firstName = string.Empty;
        private string lastName = string.Empty;
        private string blockedInd = string.Empty;
        private string groupName = string.Empty;
        private string logonAttempts = string.Empty;
        private string password = string.Empty;
        private int useriD = 0;
        private bool isGroup;
        private string loginMessage = string.Empty;
        private bool loginMessageEnabled = false;
        private string culture = string.Empty;
        private bool loggedOn = false;

        public string LoginMessage
        {
            get { return loginMessage; }
            set
            {
                loginMessage = value;
                OnPropertyChanged("LoginMessage");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Set only from a UserInfo for a non-group entry; group entries keep null.
        /// </summary>
        public int? AuthenticationProviderId { get; private set; }

        public string AuthenticationProviderName
        {
            get { return authenticationProviderName; }
            set
            {
                authenticationProviderName = value;
                OnPropertyChanged("AuthenticationProviderName");
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// Translated on each read; the constructors write groupName directly, bypassing the
        /// GroupName setter, so no GroupName change is raised there.
        /// </summary>
        public string GroupNameDisplay
        {
            get
            {
                return GuiTranslation.Translate(GroupName, ModuleType.MainApp);
            }
        }

        public int UseriD
        {
            get { return useriD; }
            set
            {
                useriD = value;
                OnPropertyChanged("UseriD");
            }
        }

        public string BlockedInd
        {
            get { return blockedInd; }
            set
            {
                blockedInd = value;
                OnPropertyChanged("BlockedInd");
            }
        }

        public bool LoggedOn
        {
            get { return loggedOn; }
            set
            {
                loggedOn = value;
                OnPropertyChanged("LoggedOn");
            }
        }

        public bool LoginMessageEnabled
        {
            get { return loginMessageEnabled; }
            set
            {
                loginMessageEnabled = value;
                OnPropertyChanged("LoginMessageEnabled");
            }
        }

        public string Culture
        {
            get { return culture; }
            set
            {
                // Null becomes empty so CultureDisplay can call ToUpper without a null check.
                culture = value ?? String.Empty;
                OnPropertyChanged("Culture");
                OnPropertyChanged("CultureDisplay");
            }
        }

        public string CultureDisplay
        {
            get
            {
                // Looks up the culture name in upper case, e.g. "de" is translated with the key
                // "DE".
                return GuiTranslation.Translate(culture.ToUpper(), ModuleType.MainApp);
            }
        }

        public string LogonAttempts
        {
            get { return logonAttempts; }
            set
            {
                logonAttempts = value;
                OnPropertyChanged("LogonAttempts");
            }
        }

        public bool IsGroup
        {
            get { return isGroup; }
            set
            {
                isGroup = value;
                OnPropertyChanged("IsGroup");
            }
        }

        public UserData(bool isGroup, UserInfo userInfo, string groupName, string authenticationProviderName)
        {
            this.IsGroup = isGroup;
            this.UseriD = userInfo.UserId;
            // For a group only IsGroup and UseriD come from userInfo; all other texts keep their
            // initial empty values.
            if (!isGroup)
            {
                this.Password = userInfo.Password;
                this.Name = userInfo.Name;
                this.AuthenticationProviderId = userInfo.AuthenticationProvider;
                this.AuthenticationProviderName = authenticationProviderName;
                this.FirstName = userInfo.FirstName;
                this.LastName = userInfo.LastName;
                // The attempt count and block indicator are stored as their string forms for
                // display.
                this.LogonAttempts = userInfo.LogonAttempts.ToString();
                this.BlockedInd = userInfo.BlockedInd.ToString();
                this.groupName = groupName;
                this.LoginMessageEnabled = userInfo.LoginMessage_Enabled;
                this.LoginMessage = userInfo.LoginMessage;
                this.Culture = userInfo.Culture;
                this.LoggedOn = userInfo.UserLoggedOn;
            }
        }

        public UserData(bool isGroup, int id, string groupName, bool loginMessageEnabled, string loginMessage)
        {
            this.IsGroup = isGroup;
            this.groupName = groupName;
            this.UseriD = id;

            this.LoginMessageEnabled = loginMessageEnabled;
            this.LoginMessage = loginMessage;
            // A group entry built here never counts as logged on.
            this.LoggedOn = false;
        }
    }
}
