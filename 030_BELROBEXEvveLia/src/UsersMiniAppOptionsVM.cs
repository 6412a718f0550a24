/*
 * Backs the user-management options: a limit on configuration users with its enable flag, and an
 * editable list of authentication providers built from service data. Each
 * AuthenticationProviderData becomes a TXCare or RADIUS view model through a type switch, and
 * GetSettings on each view model turns it back into data, with RADIUS providers writing up to four
 * server slots. Adding opens a dialog and creates a provider whose DatabaseId stays 0. Deleting is
 * refused for TXCare providers and for the logged-on user's provider, which the constructor looks
 * up once through the user management service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.UserManagement;

namespace BELROBEX.EvveLia
{
    public class UsersMiniAppOptionsViewModel : BaseControl
    {
        private Boolean checkMaxConfigUsersEnabled;
        private Int32 maxConfigUsers;

        private AuthenticationProviderViewModel selectedAuthenticationProvider;

        private ICommand addAuthenticationProviderCommand;
        private ICommand deleteAuthenticationProviderCommand;

        public Boolean CheckMaxConfigUsersEnabled
        {
            get { return checkMaxConfigUsersEnabled; }
            set
            {
                // Toggling the flag resets the limit to 1 when it is switched on and to 0 when it
                // is switched off, overwriting any count; both properties are announced because
                // both change.
                if (CheckMaxConfigUsersEnabled != value)
                {
                    checkMaxConfigUsersEnabled = value;
                    maxConfigUsers = CheckMaxConfigUsersEnabled ? 1 : 0;
                    OnPropertyChanged("CheckMaxConfigUsersEnabled");
                    OnPropertyChanged("MaxConfigUsers");
                }
            }
        }

        public Int32 MaxConfigUsers
        {
            get { return maxConfigUsers; }
            set
            {
                if (MaxConfigUsers != value)
                {
                    maxConfigUsers = value;
                    // A limit of 0 clears the flag, but a nonzero limit never sets it; the flag
                    // turns on only through its own setter.
                    if (MaxConfigUsers == 0)
                    {
                        checkMaxConfigUsersEnabled = false;
                    }
                    OnPropertyChanged("MaxConfigUsers");
                    OnPropertyChanged("CheckMaxConfigUsersEnabled");
                }
            }
        }

        public AuthenticationProviderViewModel SelectedAuthenticationProvider
        {
            get { return selectedAuthenticationProvider; }
            set
            {
                selectedAuthenticationProvider = value;
                OnPropertyChanged("SelectedAuthenticationProvider");
            }
        }

        /// <summary>
        /// This is matched by DatabaseId in the constructor and stays null when the user's info has
        /// no provider or no loaded provider has that id.
        /// </summary>
        private AuthenticationProviderViewModel LoggedOnUserAuthenticationProvider { get; set; }

        public ICommand AddAuthenticationProviderCommand { get { return addAuthenticationProviderCommand ?? (addAuthenticationProviderCommand = new RelayCommand(AddAuthenticationProvider)); } }
        public ICommand DeleteAuthenticationProviderCommand { get { return deleteAuthenticationProviderCommand ?? (deleteAuthenticationProviderCommand = new RelayCommand(DeleteAuthenticationProvider, () => CanDeleteAuthenticationProvider)); } }

        /// <summary>
        /// TXCare providers can never be deleted; this rule also gates the delete command.
        /// </summary>
        private Boolean CanDeleteAuthenticationProvider => !(SelectedAuthenticationProvider is TXCareAuthenticationProviderViewModel);

        public ObservableCollection<AuthenticationProviderViewModel> AuthenticationProviders { get; private set; } = new ObservableCollection<AuthenticationProviderViewModel>();

        public UsersMiniAppOptionsViewModel(Boolean checkMaxConfigUsersEnabled, Int32 maxConfigUsers, List<AuthenticationProviderData> authenticationProviders)
        {
            // Order matters: the flag setter first forces the limit to 1 or 0, then the real limit
            // overwrites it. Example: (true, 5) ends with the flag true and a limit of 5; (true,
            // 0) sets the limit to 1, then 0 clears the flag; (false, 5) keeps the flag false with
            // a limit of 5.
            CheckMaxConfigUsersEnabled = checkMaxConfigUsersEnabled;
            MaxConfigUsers = maxConfigUsers;

            InitializeAuthenticationProviders(authenticationProviders);

            SelectedAuthenticationProvider = AuthenticationProviders.FirstOrDefault();

            MethodResult result;
            UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out result);

            if (userInfo.AuthenticationProvider != null)
            {
                // SingleOrDefault throws if two loaded providers share this DatabaseId and yields
                // null if none matches.
                LoggedOnUserAuthenticationProvider = AuthenticationProviders.SingleOrDefault(p => p.DatabaseId == userInfo.AuthenticationProvider.Value);
            }
        }

        /// <summary>
        /// Data whose type the factory does not handle yields null and is left out, so the list can
        /// be shorter than the input.
        /// </summary>
        private void InitializeAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders)
        {
            foreach (AuthenticationProviderData data in authenticationProviders)
            {
                AuthenticationProviderViewModel provider = CreateAuthenticationProvider(data);

                if (provider != null)
                {
                    AuthenticationProviders.Add(provider);
                }
            }
        }

        /// <summary>
        /// The type tag, not the runtime type, picks the view model; the as cast yields null when
        /// the data object's class doesn't match that tag. Any type other than TXCare and RADIUS
        /// returns null.
        /// </summary>
        private static AuthenticationProviderViewModel CreateAuthenticationProvider(AuthenticationProviderData authenticationProviderData)
        {
            AuthenticationProviderViewModel authenticationProvider = null;
            switch (authenticationProviderData.AuthenticationProviderType)
            {
                case AuthenticationProviderType.TXCare:
                    authenticationProvider = new TXCareAuthenticationProviderViewModel(authenticationProviderData as TXCareAuthenticationProviderData);
                    break;
                case AuthenticationProviderType.RADIUS:
                    authenticationProvider = new RadiusAuthenticationProviderViewModel(authenticationProviderData as RadiusAuthenticationProviderData);
                    break;
            }
            return authenticationProvider;
        }

        /// <summary>
        /// Builds an empty provider for a newly added entry; DatabaseId keeps its default 0, and a
        /// RADIUS provider gets four blank server slots from its constructor.
        /// </summary>
        private static AuthenticationProviderViewModel CreateAuthenticationProvider(AuthenticationProviderType authenticationProviderType, String name)
        {
            AuthenticationProviderViewModel authenticationProvider = null;
            switch (authenticationProviderType)
            {
                case AuthenticationProviderType.TXCare:
                    authenticationProvider = new TXCareAuthenticationProviderViewModel();
                    break;
                case AuthenticationProviderType.RADIUS:
                    authenticationProvider = new RadiusAuthenticationProviderViewModel();
                    break;
            }
            if (authenticationProvider != null)
            {
                authenticationProvider.Name = name;
            }
            return authenticationProvider;
        }

        private void AddAuthenticationProvider()
        {
            // The dialog receives the current provider names. Its result is used only when the
            // window returns true and the entered name has non-whitespace text, which is trimmed
            // before use; the new provider is then appended and selected.
            AddAuthenticationProviderViewModel vm = new AddAuthenticationProviderViewModel(AuthenticationProviders.Select(p => p.Name).ToList());
            ToolWindowViewModel twvm = new ToolWindowViewModel(GuiTranslation.Translate("UMAuthenticationProvidersAddTitle", ModuleType.MainApp), vm, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            twvm.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, false);
            if (twvm.ShowWindow() && !String.IsNullOrWhiteSpace(vm.Name))
            {
                AuthenticationProviderViewModel authenticationProvider = CreateAuthenticationProvider(vm.SelectedAuthenticationProviderType, vm.Name.Trim());
                if (authenticationProvider != null)
                {
                    AuthenticationProviders.Add(authenticationProvider);
                    SelectedAuthenticationProvider = authenticationProvider;
                }
            }
        }

        private void DeleteAuthenticationProvider()
        {
            // Repeats the command's CanExecute rule so that a direct call also leaves TXCare
            // providers in place.
            if (!CanDeleteAuthenticationProvider)
            {
                return;
            }

            // The selection is compared by reference with the provider found for the logged-on
            // user; deleting that one is refused with a warning and nothing changes.
            if (SelectedAuthenticationProvider == LoggedOnUserAuthenticationProvider)
            {
                DXMessageBox.Show(GuiTranslation.Translate("UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserText", ModuleType.MainApp), GuiTranslation.Translate("UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserCaption", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (DXMessageBox.Show(GuiTranslation.Translate("UMAuthenticationProvidersDeleteConfirmationText", ModuleType.MainApp), GuiTranslation.Translate("UMAuthenticationProvidersDeleteConfirmationCaption", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // This runs only after the user confirms with OK; the selection then moves to the
                // first remaining provider, or to null when the list is empty.
                AuthenticationProviders.Remove(SelectedAuthenticationProvider);
                SelectedAuthenticationProvider = AuthenticationProviders.FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// Common base for provider view models: Name drives display through ToString, and DatabaseId
    /// is copied from loaded data and sent back by GetSettings. The parameterless constructor
    /// leaves DatabaseId at 0.
    /// </summary>
    public abstract class AuthenticationProviderViewModel : BaseControl
    {
        private String name;

        public abstract AuthenticationProviderData GetSettings();

        public String Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        internal Int32 DatabaseId { get; private set; }

        public AuthenticationProviderViewModel()
        {
        }

        public AuthenticationProviderViewModel(AuthenticationProviderData authenticationProviderData)
        {
            DatabaseId = authenticationProviderData.DatabaseId;
            Name = authenticationProviderData.Name;
        }

        public override String ToString()
        {
            return Name;
        }
    }

    [DebuggerDisplay("{Name} (TXCare)")]
    public class TXCareAuthenticationProviderViewModel : AuthenticationProviderViewModel
    {
        public TXCareAuthenticationProviderViewModel()
        {
        }

        public TXCareAuthenticationProviderViewModel(TXCareAuthenticationProviderData authenticationProviderData) : base(authenticationProviderData)
        {
        }

        /// <summary>
        /// Only the id and name are carried; this view model holds no other TXCare settings.
        /// </summary>
        public override AuthenticationProviderData GetSettings()
        {
            return new TXCareAuthenticationProviderData { DatabaseId = DatabaseId, Name = Name };
        }
    }

    [DebuggerDisplay("{Name} (Radius)")]
    public class RadiusAuthenticationProviderViewModel : AuthenticationProviderViewModel
    {
        private int maxNumberRadiusServers;
        public int MaxNumberRadiusServers
        {
            get
            {
                return maxNumberRadiusServers;
            }
            set
            {
                maxNumberRadiusServers = value;
                OnPropertyChanged("MaxNumberRadiusServers");
            }
        }

        public ObservableCollection<RadiusServerViewModel> RadiusServers { get; set; } = new ObservableCollection<RadiusServerViewModel>();

        public RadiusAuthenticationProviderViewModel()
        {
            // Starting at the current count pads the list up to four blank servers; here the list
            // is empty, so exactly four are added.
            for (int i = RadiusServers.Count; i < 4; i++)
            {
                RadiusServers.Add(new RadiusServerViewModel());
            }
        }

        public RadiusAuthenticationProviderViewModel(RadiusAuthenticationProviderData authenticationProviderData) : base(authenticationProviderData)
        {
            // Null entries in the data are skipped, so later servers move up. Example: [A, null,
            // B] gives A, B, then two blanks. More than four entries are all kept, and the padding
            // loop then adds none.
            foreach (RadiusServerData radiusServerData in authenticationProviderData.RadiusServers)
            {
                if (radiusServerData != null)
                {
                    RadiusServers.Add(new RadiusServerViewModel(radiusServerData));
                }
            }
            for (int i = RadiusServers.Count; i < 4; i++)
            {
                RadiusServers.Add(new RadiusServerViewModel());
            }
        }

        public override AuthenticationProviderData GetSettings()
        {
            RadiusAuthenticationProviderData authenticationProviderData = new RadiusAuthenticationProviderData { DatabaseId = DatabaseId, Name = Name };
            // Only the first four slots are written, each at its own index. Example: six view
            // models still produce data only for slots 0 to 3.
            Int32 max = Math.Min(RadiusServers.Count, 4);
            for (Int32 i = 0; i < max; i++)
            {
                RadiusServerData radiusServerData = RadiusServers[i].GetSettings();
                if (radiusServerData != null)
                {
                    authenticationProviderData.SetRadiusServerData(radiusServerData, i);
                }
            }
            return authenticationProviderData;
        }
    }

    /// <summary>
    /// Edits one RADIUS server. Port and SocketTimeout are held as text so the view can show an
    /// empty field, and GetSettings turns them into nullable numbers. Each constructor sets
    /// DefaultPort and DefaultSocketTimeout to the same 1812 and 3000 that TestConnection falls
    /// back to.
    /// </summary>
    [DebuggerDisplay("HostName : {HostName}, Shared Secret : {SharedSecret}, Port : {Port}, SocketTimeout : {SocketTimeout}")]
    public class RadiusServerViewModel : BaseControl
    {
        private String hostName;

        private String sharedSecret;

        private String port;
        private UInt32 defaultPort;

        private String socketTimeout;
        private Int32 defaultSocketTimeout;

        private ICommand testConnectionCommand;

        private Boolean testingConnection;

        public String HostName
        {
            get
            {
                return hostName;
            }
            set
            {
                hostName = value;
                OnPropertyChanged("HostName");
            }
        }

        public String SharedSecret
        {
            get
            {
                return sharedSecret;
            }
            set
            {
                sharedSecret = value;
                OnPropertyChanged("SharedSecret");
            }
        }

        public String Port
        {
            get
            {
                return port;
            }
            set
            {
                // Blank input clears the port without a change notification, and text that isn't
                // an Int32 is rejected so the old value stays. Example: "abc" leaves Port
                // unchanged; "-5" is stored, but GetSettings later turns it into null because it
                // is not a UInt32.
                if (String.IsNullOrWhiteSpace(value))
                {
                    port = null;
                    return;
                }

                Int32 integer;
                if (Int32.TryParse(value, out integer))
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }
        public UInt32 DefaultPort
        {
            get
            {
                return defaultPort;
            }
            set
            {
                defaultPort = value;
                OnPropertyChanged("DefaultPort");
            }
        }

        public String SocketTimeout
        {
            get
            {
                return socketTimeout;
            }
            set
            {
                // Same rules as Port, but GetSettings also parses this as Int32, so any stored
                // value, including a negative one, is passed on.
                if (String.IsNullOrWhiteSpace(value))
                {
                    socketTimeout = null;
                    return;
                }

                Int32 integer;
                if (Int32.TryParse(value, out integer))
                {
                    socketTimeout = value;
                    OnPropertyChanged("SocketTimeout");
                }
            }
        }
        public Int32 DefaultSocketTimeout
        {
            get
            {
                return defaultSocketTimeout;
            }
            set
            {
                defaultSocketTimeout = value;
                OnPropertyChanged("DefaultSocketTimeout");
            }
        }

        /// <summary>
        /// The command is disabled while a test is running, through the TestingConnection flag.
        /// </summary>
        public ICommand TestConnectionCommand { get { return testConnectionCommand ?? (testConnectionCommand = new RelayCommand(TestConnection, () => !TestingConnection)); } }

        private Boolean TestingConnection
        {
            get
            {
                return testingConnection;
            }
            set
            {
                testingConnection = value;
                OnPropertyChanged("TestingConnection");
            }
        }

        /// <summary>
        /// Port, SocketTimeout, host and secret stay null, so GetSettings yields null numbers and
        /// TestConnection uses its fallbacks.
        /// </summary>
        public RadiusServerViewModel()
        {
            DefaultPort = 1812;
            DefaultSocketTimeout = 3000;
        }

        public RadiusServerViewModel(RadiusServerData radiusServerData)
        {
            HostName = radiusServerData.HostName;
            SharedSecret = radiusServerData.SharedSecret;
            // A missing number becomes the empty string, which the setter turns into null.
            Port = radiusServerData.Port?.ToString() ?? String.Empty;
            DefaultPort = 1812;
            SocketTimeout = radiusServerData.SocketTimeout?.ToString() ?? String.Empty;
            DefaultSocketTimeout = 3000;
        }

        public RadiusServerData GetSettings()
        {
            RadiusServerData radiusServerData = new RadiusServerData { HostName = HostName, SharedSecret = SharedSecret };
            UInt32 port;
            // Null, empty or non-numeric text gives a null Port rather than an error.
            radiusServerData.Port = UInt32.TryParse(Port, out port) ? (UInt32?)port : null;
            Int32 socketTimeout;
            radiusServerData.SocketTimeout = Int32.TryParse(SocketTimeout, out socketTimeout) ? (Int32?)socketTimeout : null;
            return radiusServerData;
        }

        /// <summary>
        /// This is async void, so callers don't wait for it; the flag is raised before the service
        /// call and lowered after the modal result box closes. A null port falls back to 1812, the
        /// standard RADIUS authentication port, and a null timeout falls back to 3000.
        /// </summary>
        private async void TestConnection()
        {
            TestingConnection = true;
            RadiusServerData data = GetSettings();
            Boolean success = await Statics.IWCF_UM.PingRadiusServerAsync(data.HostName, data.SharedSecret, data.Port ?? 1812, data.SocketTimeout ?? 3000);
            if (success)
            {
                DXMessageBox.Show(GuiTranslation.Translate("UMServerSuccessfullyPingedText", ModuleType.MainApp), GuiTranslation.Translate("UMServerSuccessfullyPingedCaption", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                DXMessageBox.Show(GuiTranslation.Translate("UMServerNotSuccessfullyPingedText", ModuleType.MainApp), GuiTranslation.Translate("UMServerNotSuccessfullyPingedCaption", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            TestingConnection = false;
        }
    }
}
