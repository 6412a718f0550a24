/*
 * Backs a form that either creates a new user or edits an existing one, chosen by whether the
 * constructor receives a user record. With a record, the constructor copies its fields in and
 * switches CreateAction off. Without one, it picks a default culture for the brand. Validation
 * runs on every read of ControlValid through CheckInputs. CheckInputs clears Message first and
 * refills it only for a missing authentication provider or mismatched passwords; the other
 * failures leave it empty. Whether a password is required follows the selected provider through
 * PasswordNeeded, which is why the provider setter also announces a PasswordNeeded change.
 */
using BELROBEX.CommonDatabase;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.EvveLia
{
    public class CreateUserControlViewModel : BaseControl
    {
        /// <summary>
        /// Starts true for a new user; the constructor sets it to false when it is given a record
        /// to edit.
        /// </summary>
        private bool createAction = true;
        public bool CreateAction
        {
            get { return createAction; }
            set
            {
                createAction = value;
                OnPropertyChanged("CreateAction");
            }
        }

        /// <summary>
        /// Only assigned in edit mode, so it stays 0 when a new user is being created.
        /// </summary>
        public int UserId { get; set; }

        public string UserName
        { 
            get { return userName; }
            set 
            {
                userName = value;
                OnPropertyChanged("UserName"); 
            }
        }

        public List<AuthenticationProviderData> AuthenticationProviders { get; set; }

        private AuthenticationProviderData selectedAuthenticationProvider;
        public AuthenticationProviderData SelectedAuthenticationProvider
        {
            get
            {
                return selectedAuthenticationProvider;
            }
            set
            {
                selectedAuthenticationProvider = value;
                OnPropertyChanged("SelectedAuthenticationProvider");
                // PasswordNeeded has no setter of its own and is derived from the provider, so
                // bindings only learn about its new value through this extra notification.
                OnPropertyChanged("PasswordNeeded");
            }
        }

        public string UserFirstName
        { 
            get { return userFirstName; }
            set 
            {
                userFirstName = value;
                OnPropertyChanged("UserFirstName"); 
            }
        }

        public string UserLastName
        { 
            get { return userLastName; }
            set 
            {
                userLastName = value;
                OnPropertyChanged("UserLastName"); 
            }
        }

        public string UserPassword 
        { 
            get { return userPassword; }
            set 
            {
                userPassword = value;
                OnPropertyChanged("UserPassword"); 
            }
        }

        public string UserPasswordRetyped
        { 
            get { return userPasswordRetyped; }
            set 
            {
                userPasswordRetyped = value;
                OnPropertyChanged("UserPasswordRetyped"); 
            }
        }

        /// <summary>
        /// CheckInputs reads this to decide whether blank password fields block validation.
        /// </summary>
        public bool PasswordNeeded
        {
            get
            {
                // With no provider chosen a password is still demanded; only a non-BelrobexDb
                // provider drops the need.
                return SelectedAuthenticationProvider == null || SelectedAuthenticationProvider.AuthenticationProviderType == AuthenticationProviderType.TXCare;
            }
        }

        public string UserLoginMessage
        { 
            get { return userLoginMessage; }
            set 
            {
                userLoginMessage = value;
                OnPropertyChanged("UserLoginMessage");
                // The counter is rebuilt from the new text; for example "Hello" gives "5/500".
                // CheckInputs does not test the length against 500.
                UserLoginMessageCharCount = userLoginMessage.Length + "/500";
            }
        }

        private bool loginMessageEnabled;

        public bool LoginMessageEnabled
        {
            get { return loginMessageEnabled; }
            set
            {
                loginMessageEnabled = value;
                OnPropertyChanged("LoginMessageEnabled");
            }
        }

        public string UserLoginMessageCharCount
        {
            get { return userLoginMessageCharCount; }
            set
            {
                userLoginMessageCharCount = value;
                OnPropertyChanged("UserLoginMessageCharCount");
            }
        }

        public List<string> UserGroups
        { 
            get { return userGroups; }
            set 
            {
                userGroups = value;
                OnPropertyChanged("UserGroups");
            }
        }

        public List<string> Cultures
        {
            get { return cultures; }
            set
            {
                cultures = value;
                OnPropertyChanged("Cultures");
            }
        }

        /// <summary>
        /// These start as empty strings so that the IsNullOrWhiteSpace checks and the Length read
        /// in UserLoginMessage begin from non-null values for a new user.
        /// </summary>
        private string userName = string.Empty;
        private string userFirstName = string.Empty;
        private string userLastName = string.Empty;
        private string userPassword = string.Empty;
        private string userPasswordRetyped = string.Empty;
        private string userLoginMessage = string.Empty;
        private List<string> userGroups = new List<string>();
        private List<string> cultures = new List<string>();
        private string selectedGroup = string.Empty;
        private string selectedCulture = string.Empty;
        private string userLoginMessageCharCount = string.Empty;

        /// <summary>
        /// A null userdata puts the form in create mode. Otherwise every field is filled from the
        /// record and CreateAction is switched off.
        /// </summary>
        public CreateUserControlViewModel(List<string> groups, List<AuthenticationProviderData> authenticationProviders, List<string> cultures, UserData userdata = null)
        {
            this.UserGroups = groups;
            this.AuthenticationProviders = authenticationProviders;
            this.Cultures = cultures;

            if (userdata != null)
            {
                CreateAction = false;
                this.UserId = userdata.UseriD;
                // The provider is matched on DatabaseId. SingleOrDefault returns null when nothing
                // matches and throws if several entries match. A null here later makes CheckInputs
                // fail with the no-provider message.
                this.SelectedAuthenticationProvider = userdata.AuthenticationProviderId.HasValue ? authenticationProviders.SingleOrDefault((p) => p.DatabaseId == userdata.AuthenticationProviderId.Value) : null;
                // Names are written to the backing fields, so no change notifications are raised
                // for them during construction.
                this.userFirstName = userdata.FirstName;
                this.userLastName = userdata.LastName;
                this.userName = userdata.Name;
                this.SelectedGroup = userdata.GroupNameDisplay;
                this.SelectedCulture = userdata.CultureDisplay;
                this.UserPassword = userdata.Password;
                this.UserPasswordRetyped = userdata.Password;
                // A null message is turned into an empty string without going through the setter,
                // because the setter reads Length. The char counter keeps its initial empty value
                // in that case.
                if (userdata.LoginMessage == null)
                {
                    userLoginMessage = string.Empty;
                }
                else
                {
                    this.UserLoginMessage = userdata.LoginMessage;
                }
                this.LoginMessageEnabled = userdata.LoginMessageEnabled;
            }
            else
            {
                // Takes the first possible culture whose key contains the brand's default culture
                // name; for example a default of "de-DE" selects the value of a key containing
                // "de-DE". With no match, FirstOrDefault yields a default pair and SelectedCulture
                // becomes null.
                SelectedCulture = BELROBEX.Common.DEFINES.GetPossibleCultures(Statics.ItsIModel?.AppDebugEnabled).FirstOrDefault(x => x.Key.Contains(Statics.Brand.GetDefaultCultureInfo().ToString())).Value;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. Empty group, name, first or last name
        /// fail without a message. The password comparison runs even when no password is needed, so
        /// the two fields must still be equal; two empty fields pass.
        /// </summary>
        private bool CheckInputs()
        {
            Message = string.Empty;

            if (string.IsNullOrWhiteSpace(this.SelectedGroup)) { return false; }
            if (string.IsNullOrWhiteSpace(this.UserName)) { return false; }
            if (string.IsNullOrWhiteSpace(this.UserFirstName)) { return false; }
            if (string.IsNullOrWhiteSpace(this.UserLastName)) { return false; }
            
            if (SelectedAuthenticationProvider == null)
            {
                this.Message = GuiRD.GuiTranslation.Translate("UmNoAuthenticationProviderForUser", ModuleType.MainApp);
                return false;
            }

            if (PasswordNeeded && string.IsNullOrWhiteSpace(this.UserPassword)) { return false; }
            if (PasswordNeeded && string.IsNullOrWhiteSpace(this.UserPasswordRetyped)) { return false; }
            if (this.UserPassword != this.UserPasswordRetyped) 
            {
                this.Message = GuiRD.GuiTranslation.Translate("PasswordDoNotMatch", ModuleType.MainApp);
                return false;
            }
            // A login message is only required when it is enabled.
            if (LoginMessageEnabled && string.IsNullOrWhiteSpace(this.UserLoginMessage)) { return false; }
            if (this.IsInvalidCulture()) { return false; }

            return true;
        }

        /// <summary>
        /// A null or empty culture counts as invalid. Otherwise the culture is valid when any
        /// possible culture's value contains the selected text as a substring.
        /// </summary>
        private bool IsInvalidCulture()
        {
            if (!String.IsNullOrEmpty(this.SelectedCulture))
            {
                return string.IsNullOrEmpty(BELROBEX.Common.DEFINES.GetPossibleCultures(Statics.ItsIModel?.AppDebugEnabled).FirstOrDefault(x => x.Value.Contains(this.SelectedCulture)).Value);
            }
            return true;
        }

        public string SelectedGroup
        { 
            get { return selectedGroup; }
            set 
            {
                selectedGroup = value;
                OnPropertyChanged("SelectedGroup");
            }
        }

        public string SelectedCulture
        {
            get { return selectedCulture; }
            set
            {
                selectedCulture = value;
                OnPropertyChanged("SelectedCulture");
            }
        }

        /// <summary>
        /// This is recomputed on every read, and each read resets and possibly rewrites Message as
        /// a side effect.
        /// </summary>
        public override bool ControlValid
        {
            get
            {
                return this.CheckInputs();
            }
        }

        private string message = string.Empty;
        public string Message
        {
            get { return message; }
            // Only CheckInputs writes this, through the private setter.
            private set 
            { 
                message = value;
                OnPropertyChanged("Message");
            }
        }

        private bool formLoaded = false;

        /// <summary>
        /// Sets the flag on the first call; later calls return at once.
        /// </summary>
        public void FormLoaded()
        {
            if (formLoaded)
            {
                return;
            }

            formLoaded = true;
        }
    }
}
