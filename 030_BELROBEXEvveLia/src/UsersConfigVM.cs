/*
 * Backs a WPF user-management screen. It loads users and groups from a WCF user-management service
 * into one flat list in which each group row is followed by its members. It keeps a running event
 * log fed both by a one-time background fetch and by events the service pushes. It exposes
 * commands that open dialogs or call the service to create, modify, delete, block and unblock
 * users, clear layouts and edit options. The first Load builds a user-id-to-name map before event
 * handling starts, and later loads only reset the selection. Work that touches bound collections
 * or windows is moved onto the dispatcher thread, either with a blocking Invoke or by re-posting
 * the same method through BeginInvoke.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using Common;
    using DevExpress.Xpf.Core;
    using GalaSoft.MvvmLight.Command;
    using GuiRD;
    using GUIModel;
    using static WCFUserManagementClient;

    /// <summary>
    /// Mini-app view model whose command availability depends on SelectedUserRowTag. That property
    /// changes only when the grid reports exactly one selected row.
    /// </summary>
    public class UsersConfigVM : MiniAppVM
    {
        /// <summary>
        /// The single row that the modify, delete, block, unblock and clear-layout actions work on.
        /// </summary>
        private UsersRowTag selectedUserRowTag;
        /// <summary>
        /// Stays false until the first FormLoaded call. It decides whether a load rebuilds the list
        /// or only clears the selection.
        /// </summary>
        private bool formLoaded;
        private UsersRowTag expandedUserGroup;
        /// <summary>
        /// Captured once from Statics.UserCookie at construction and used only for the event-log
        /// queries. Other service calls read Statics.UserCookie again each time.
        /// </summary>
        private readonly Cookie cookie;
        private ObservableCollection<UsersRowTag> allUsers = new ObservableCollection<UsersRowTag>();
        /// <summary>
        /// Created and started in the first Load, and disposed and cleared in OnDispose.
        /// </summary>
        private BackgroundWorker eventFetcher;
        /// <summary>
        /// Ids of events already in Events. The fetched range and pushed events can overlap, so
        /// each event is checked against this list before it is added. It is read and written only
        /// inside dispatcher callbacks.
        /// </summary>
        private readonly List<long> eventIds;
        private bool writeEventLog;
        /// <summary>
        /// Filled by InitializeUsers before any event is converted, and passed to UserToModel so
        /// log entries can show user names.
        /// </summary>
        private Dictionary<int, string> userIdToUserNameMap;

        private UserLogEventModel newestLog;

        /// <summary>
        /// The most recently added log entry, raised for binding whenever either event path adds
        /// something.
        /// </summary>
        public UserLogEventModel NewestLog
        {
            get => this.newestLog;

            set
            {
                this.newestLog = value;
                this.OnPropertyChanged("NewestLog");
            }
        }

        /// <summary>
        /// The setter notifies the view first and then sends the new value to the service through
        /// an asynchronous delegate call, so the UI thread does not wait. The service result is
        /// discarded. Load assigns the value it just read, so that read value is also written back
        /// once.
        /// </summary>
        public bool WriteEventLog
        {
            get => this.writeEventLog;

            set
            {
                this.writeEventLog = value;
                OnPropertyChanged("WriteEventLog");

                new ThreadStart(() =>
                {
                    Statics.IWCF_UM.UpdateComponentSetting("WriteEventLog", value.ToString(), out MethodResult result);
                }).BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Appended to only on the dispatcher thread, in arrival order; it is not sorted by event
        /// id.
        /// </summary>
        public ObservableCollection<UserLogEventModel> Events { get; set; }

        /// <summary>
        /// Set by the user-event handlers to the group row whose display name matches the changed
        /// user's group.
        /// </summary>
        public UsersRowTag ExpandedUserGroup
        {
            get => this.expandedUserGroup;

            set
            {
                this.expandedUserGroup = value;
                OnPropertyChanged("ExpandedUserGroup");
            }
        }

        /// <summary>
        /// Flat list in which each group row comes before its member rows. The private setter
        /// raises a change notification so the view rebinds when InitTables replaces the
        /// collection.
        /// </summary>
        public ObservableCollection<UsersRowTag> AllUsers
        {
            get => this.allUsers;

            private set
            {
                this.allUsers = value;
                OnPropertyChanged("AllUsers");
            }
        }

        /// <summary>
        /// Selection collection shared with the grid. It has no change notification of its own, so
        /// the instance created in InitTables must stay in use and is only cleared or refilled.
        /// </summary>
        public ObservableCollection<UsersRowTag> AllUsersSelection { get; private set; }

        public UsersRowTag SelectedUserRowTag
        {
            get => this.selectedUserRowTag;

            set
            {
                this.selectedUserRowTag = value;
                OnPropertyChanged("SelectedUserRowTag");
            }
        }

        /// <summary>
        /// True while RefreshUsers clears and refills the lists. This keeps
        /// UserTableSelectionChanged from reacting to those transient selection changes.
        /// </summary>
        public bool IsRefreshingUsers { get; set; }

        /// <summary>
        /// Only builds empty collections and captures the cookie. All service calls wait until
        /// Load.
        /// </summary>
        public UsersConfigVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Users;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, $"MiniAppVM constructor {this.MiniAppType}");
            this.InitTables();

            this.cookie = Statics.UserCookie;
            this.Events = new ObservableCollection<UserLogEventModel>();
            this.eventIds = new List<long>();
        }

        /// <summary>
        /// The order of the first load matters. InitializeUsers fills the name map before the
        /// pushed-event handler is attached and before the worker fetches stored events, because
        /// both paths convert events with that map. Convert.ToBoolean turns a null setting into
        /// false and accepts only true/false text, ignoring case.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            // Repeat loads skip the service setup and only run FormLoaded, which clears the
            // selection.
            if (alreadyLoaded)
            {
                this.FormLoaded();

                return true;
            }

            this.InitializeUsers();

            Statics.IWCF_UM.UserLogEventAddedEvent += this.LogEventAdded;

            // Stored events are fetched off the UI thread. InitLogEvent then marshals the results
            // back through the dispatcher.
            this.eventFetcher = new BackgroundWorker { WorkerSupportsCancellation = true };
            this.eventFetcher.DoWork += (s, e) => this.RetrieveEvents();
            this.eventFetcher.RunWorkerAsync();

            this.WriteEventLog = Convert.ToBoolean(Statics.IWCF_UM.GetComponentSetting("WriteEventLog", out MethodResult _));

            this.FormLoaded();

            return true;
        }

        /// <summary>
        /// Runs base cleanup first, then releases the worker and detaches the pushed-event handler.
        /// IWCF_UM is checked because the static client may already be gone.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            this.eventFetcher?.Dispose();
            this.eventFetcher = null;

            if (Statics.IWCF_UM != null)
            {
                Statics.IWCF_UM.UserLogEventAddedEvent -= this.LogEventAdded;
            }
        }

        /// <summary>
        /// Makes sure OnDispose runs on the dispatcher thread. From another thread it is queued and
        /// not awaited. Any exception raised here is swallowed, so closing never fails.
        /// </summary>
        public override void OnClose(bool closeByCode)
        {
            try
            {
                if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)this.OnDispose);
                }
                else
                {
                    this.OnDispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces both collections through their setters, leaving them empty until RefreshUsers
        /// fills AllUsers.
        /// </summary>
        private void InitTables()
        {
            this.AllUsers = new ObservableCollection<UsersRowTag>();
            this.AllUsersSelection = new ObservableCollection<UsersRowTag>();
        }

        /// <summary>
        /// Runs on the worker thread. It asks for the top event id and then requests the log range
        /// starting at that id, narrowed to int for the call. The status outputs of both calls are
        /// ignored.
        /// </summary>
        private void RetrieveEvents()
        {
            var lastEventId = Statics.IWCF_UM.GetTopEventId(this.cookie, out _);
            var logEvents = Statics.IWCF_UM.RetrieveLogRange((int)lastEventId, this.cookie, out _);

            this.InitLogEvent(logEvents);
        }

        /// <summary>
        /// Handler for events pushed by the service, which may arrive on any thread.
        /// Dispatcher.Invoke blocks the caller until the entry is added. An id already in eventIds
        /// is skipped and NewestLog is left unchanged.
        /// </summary>
        private void LogEventAdded(WCFLogEvent logEvent)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!this.eventIds.Contains(logEvent.EventId))
                {
                    var log = logEvent.UserToModel(this.userIdToUserNameMap);

                    this.Events.Add(log);
                    this.eventIds.Add(logEvent.EventId);
                    this.NewestLog = log;
                }
            });
        }

        /// <summary>
        /// Adds the fetched events that are not yet known, using the same duplicate check as
        /// LogEventAdded. NewestLog then becomes whatever entry is last in Events, including one
        /// added earlier by a pushed event. If Events is still empty, NewestLog keeps its previous
        /// value.
        /// </summary>
        private void InitLogEvent(List<WCFLogEvent> logEvents)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var logEvent in logEvents)
                {
                    if (!this.eventIds.Contains(logEvent.EventId))
                    {
                        var log = logEvent.UserToModel(this.userIdToUserNameMap);

                        this.Events.Add(log);
                        this.eventIds.Add(logEvent.EventId);
                    }
                }

                if (this.Events.Count > 0)
                {
                    this.NewestLog = this.Events.Last();
                }
            });
        }

        /// <summary>
        /// A fresh map is created on every call. If the service reports failure, the map stays
        /// empty and events are converted without names. Dictionary.Add throws if two returned
        /// users share a UserId.
        /// </summary>
        private void InitializeUsers()
        {
            this.userIdToUserNameMap = new Dictionary<int, string>();
            var users = Statics.IWCF_UM.GetUserInfoAllUsers(out var result);

            if (result.Success)
            {
                foreach (var user in users)
                {
                    this.userIdToUserNameMap.Add(user.UserId, user.Name);
                }
            }
        }

        /// <summary>
        /// Lets ShowMessage re-post itself with all four arguments to the dispatcher.
        /// </summary>
        private delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image, string data);

        /// <summary>
        /// From a worker thread this queues itself and returns before the box is shown. When data
        /// is not empty it becomes argument {0} of the translated text. For example, a clear-layout
        /// message whose translation contains {0} shows the user name in its place. Titles are
        /// translated as well.
        /// </summary>
        private void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Information, string data = "")
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowMessageDelagate(this.ShowMessage), message, title, image, data);
                return;
            }

            var additionalDataMessage = data == "" ? GuiTranslation.Translate(message, ModuleType.MainApp) : string.Format(GuiTranslation.Translate(message, ModuleType.MainApp), data);

            DXMessageBox.Show(Application.Current.MainWindow, additionalDataMessage, GuiTranslation.Translate(title, ModuleType.MainApp), MessageBoxButton.OK, image);
        }

        private delegate void SetCursorDelagate(Cursor cursor);

        /// <summary>
        /// Re-posts itself when called off the dispatcher thread. Passing null removes the override
        /// and restores the normal cursor, which is how RefreshUsers and ShowOptions end their wait
        /// cursor.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SetCursorDelagate(this.SetCursor), cursor);
                return;
            }

            Mouse.OverrideCursor = cursor;
        }

        /// <summary>
        /// Matches by exact equality and takes the first hit in dictionary order. If nothing
        /// matches, the result is 0, the default key.
        /// </summary>
        private static int GetGroupId(Dictionary<int, string> groups, string selectedGroup)
        {
            return groups.FirstOrDefault(x => x.Value == selectedGroup).Key;
        }

        private static string GetCulture(string selectedCulture)
        {
            // Maps the display name chosen in the dialog back to its culture key, using the first
            // substring match. If nothing matches, the result is null.
            return DEFINES.GetPossibleCultures(Statics.ItsIModel?.AppDebugEnabled).FirstOrDefault(x => x.Value.Contains(selectedCulture)).Key;
        }

        private delegate void ShowCreateUserDelegate();

        /// <summary>
        /// If the provider query fails, the dialog is not shown and the user gets no message. The
        /// group list is built from the group rows currently in AllUsers, so it is only as fresh as
        /// the last refresh. Dictionary.Add throws if two group rows carry the same id.
        /// </summary>
        private void ShowCreateUser()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowCreateUserDelegate(this.ShowCreateUser));
                return;
            }

            var result = Statics.IWCF_UM.GetConfiguredAuthenticationProviders(Statics.UserCookie, out var result2);

            if (!result2.Success)
            {
                return;
            }

            var groups = new Dictionary<int, string>();

            foreach (var baseModel in this.AllUsers)
            {
                if (baseModel.UserData.IsGroup)
                {
                    groups.Add(baseModel.UserData.UseriD, baseModel.UserData.GroupNameDisplay);
                }
            }

            // The dialog receives only group display names. The chosen name is mapped back to an
            // id through GetGroupId after OK.
            var viewModel = new CreateUserControlViewModel(groups.Values.ToList(), result, DEFINES.GetPossibleCultures(Statics.ItsIModel?.AppDebugEnabled).Values.ToList());

            var tool = new ToolWindowViewModel(GuiTranslation.Translate("UserCreateUser", ModuleType.MainApp), viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);

            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            // Runs only when OK is pressed. When PasswordNeeded is false the password is sent as
            // an empty string instead of being encrypted.
            tool.OKButtonEvent += (s, e) =>
            {
                if (Statics.IWCF_UM != null)
                {
                    var user = new UserManagement.UserInfo
                    {
                        Name = viewModel.UserName,
                        AuthenticationProvider = viewModel.SelectedAuthenticationProvider?.DatabaseId,
                        FirstName = viewModel.UserFirstName,
                        LastName = viewModel.UserLastName,
                        Password = viewModel.PasswordNeeded ? Encryption.GetEncryptedPassword(viewModel.UserPassword) : string.Empty,
                        LoginMessage_Enabled = viewModel.LoginMessageEnabled,
                        LoginMessage = viewModel.UserLoginMessage,
                        Culture = GetCulture(viewModel.SelectedCulture)
                    };

                    // With no matching group name this is 0, and AddUser is still called with it.
                    var groupId = GetGroupId(groups, viewModel.SelectedGroup);
                    Statics.IWCF_UM.AddUser(user, groupId, Statics.UserCookie, out var methodResult);

                    if (methodResult.Success)
                    {
                        this.ShowMessage("UserCreated", "DBSuccess");
                    }
                    else
                    {
                        // Failure handling reads the first entry of ErrorCodes, so a failed result
                        // is expected to carry at least one error code.
                        this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                    }
                }
            };

            tool.ShowWindow();
        }

        private delegate void ShowModifyUserDelegate();

        /// <summary>
        /// Same flow as ShowCreateUser, but the dialog is prefilled from the selected row's
        /// UserData. The request identifies the user by UserId and sets no Name.
        /// </summary>
        private void ShowModifyUser()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowModifyUserDelegate(this.ShowModifyUser));
                return;
            }

            var result = Statics.IWCF_UM.GetConfiguredAuthenticationProviders(Statics.UserCookie, out var result2);

            if (!result2.Success)
            {
                return;
            }

            var groups = new Dictionary<int, string>();

            foreach (var baseModel in this.AllUsers)
            {
                if (baseModel.UserData.IsGroup)
                {
                    groups.Add(baseModel.UserData.UseriD, baseModel.UserData.GroupNameDisplay);
                }
            }

            var viewModel = new CreateUserControlViewModel(groups.Values.ToList(), result, DEFINES.GetPossibleCultures(Statics.ItsIModel?.AppDebugEnabled).Values.ToList(), this.SelectedUserRowTag.UserData);

            var tool = new ToolWindowViewModel(GuiTranslation.Translate("UserModifyUser", ModuleType.MainApp), viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);

            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            tool.OKButtonEvent += (s, e) =>
            {
                if (Statics.IWCF_UM != null)
                {
                    var user = new UserManagement.UserInfo
                    {
                        UserId = viewModel.UserId,
                        AuthenticationProvider = viewModel.SelectedAuthenticationProvider?.DatabaseId,
                        FirstName = viewModel.UserFirstName,
                        LastName = viewModel.UserLastName,
                        Password = viewModel.PasswordNeeded ? Encryption.GetEncryptedPassword(viewModel.UserPassword) : string.Empty,
                        LoginMessage_Enabled = viewModel.LoginMessageEnabled,
                        LoginMessage = viewModel.UserLoginMessage,
                        Culture = GetCulture(viewModel.SelectedCulture)
                    };

                    // The second argument is always an empty string here.
                    Statics.IWCF_UM.ModifyUser(user, string.Empty, Statics.UserCookie, out var methodResult);

                    if (methodResult.Success)
                    {
                        this.ShowMessage("UserModified", "DBSuccess");
                    }
                    else
                    {
                        this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                    }
                }
            };

            tool.ShowWindow();
        }

        private delegate void ShowModifyGroupDelegate();

        /// <summary>
        /// Opens the group dialog prefilled from the selected group row. The OK handler reads
        /// SelectedUserRowTag again when OK is pressed, so it uses whatever row is selected at that
        /// moment.
        /// </summary>
        private void ShowModifyGroup()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowModifyGroupDelegate(this.ShowModifyGroup));
                return;
            }

            var viewModel = new ModifyUserGroupViewModel(this.SelectedUserRowTag.UserData);

            var tool = new ToolWindowViewModel(GuiTranslation.Translate("UserModifyGroup", ModuleType.MainApp), viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);

            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            tool.OKButtonEvent += (s, e) =>
            {
                if (Statics.IWCF_UM != null)
                {
                    Statics.IWCF_UM.ModifyGroup(this.SelectedUserRowTag.UserData.UseriD, viewModel.LoginMessageEnabled, viewModel.GroupLoginMessage, Statics.UserCookie, out var methodResult);

                    if (methodResult.Success)
                    {
                        this.ShowMessage("GroupModified", "DBSuccess");
                    }
                    else
                    {
                        this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                    }
                }
            };

            tool.ShowWindow();
        }

        /// <summary>
        /// The first call rebuilds the list from the service. Later calls keep the existing rows
        /// and only clear the grid selection.
        /// </summary>
        private void FormLoaded()
        {
            if (!this.formLoaded)
            {
                this.RefreshUsers();
            }
            else
            {
                this.AllUsersSelection.Clear();
            }

            this.formLoaded = true;
        }

        #region UsersTableSelectionChangedCommand
        private ICommand usersTableSelectionChangedCommand;

        public ICommand UsersTableSelectionChangedCommand
        {
            get => this.usersTableSelectionChangedCommand ?? (this.usersTableSelectionChangedCommand = new RelayCommand(this.UserTableSelectionChanged));
        }

        /// <summary>
        /// Copies the grid selection into SelectedUserRowTag only for a single selection outside a
        /// refresh. An empty or multiple selection leaves the previous value in place.
        /// </summary>
        private void UserTableSelectionChanged()
        {
            if (!this.IsRefreshingUsers && this.AllUsersSelection.Count == 1)
            {
                this.SelectedUserRowTag = this.AllUsersSelection[0];
            }
        }
        #endregion

        #region RefreshUsersCommand
        private ICommand refreshUsersCommand;

        public ICommand RefreshUsersCommand
        {
            // Always enabled. The parameter is ignored.
            get => this.refreshUsersCommand ?? (this.refreshUsersCommand = new RelayCommand<object>(param => { this.RefreshUsers(); }, param => this.CanRefreshUsers));
        }

        private bool CanRefreshUsers => true;

        private delegate void RefreshUsersDelagate();

        /// <summary>
        /// Runs on the dispatcher thread, re-posting itself when needed. Both lists are cleared
        /// before the service is queried, so any failed call or caught exception leaves an empty or
        /// partly built list. The early returns inside try still pass through finally, which resets
        /// IsRefreshingUsers and the cursor.
        /// </summary>
        private void RefreshUsers()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new RefreshUsersDelagate(this.RefreshUsers));
                return;
            }

            this.SetCursor(Cursors.Wait);

            this.IsRefreshingUsers = true;

            // Clear selection to update button bar (actions cant be perfomed with deleted/upated selection)
            this.AllUsers.Clear();
            this.AllUsersSelection.Clear();

            try
            {
                if (Statics.IWCF_UM == null)
                {
                    return;
                }

                // Returns group keys, each paired with its member users. That pairing drives the
                // group-then-members order of AllUsers.
                var result = Statics.IWCF_UM.GetAllUsersOrderedByGroup(out var result2);

                if (!result2.Success)
                {
                    return;
                }

                var authenticationProviderDataList = Statics.IWCF_UM.GetConfiguredAuthenticationProviders(Statics.UserCookie, out result2);

                if (!result2.Success)
                {
                    return;
                }

                if (result2.Success)
                {
                    foreach (var userGroup in result)
                    {
                        // Group rows carry the group's id, name and login-message settings in
                        // UserData. They have an empty parent id so they sit at the top level.
                        UserData userData1 = new UserData(true, userGroup.Key.GroupId, userGroup.Key.Name, userGroup.Key.LoginMessageEnabled, userGroup.Key.LoginMessage);

                        UsersRowTag userGroupTag = new UsersRowTag(userGroup.Key.Name, string.Empty, userData1);

                        this.AllUsers.Add(userGroupTag);

                        // IsGroup is set again after the row is added. ShowCreateUser, CanModify
                        // and the user-event handlers all rely on this flag to tell groups from
                        // users.
                        userGroupTag.UserData.IsGroup = true;

                        foreach (var userEntry in userGroup.Value)
                        {
                            UserManagement.AuthenticationProviderData authenticationProvider = null;

                            if (userEntry.AuthenticationProvider.HasValue)
                            {
                                // Resolves the user's provider by DatabaseId. SingleOrDefault
                                // throws on duplicate ids, which the catch below absorbs, ending
                                // the rebuild early.
                                authenticationProvider = authenticationProviderDataList.SingleOrDefault(p => p.DatabaseId == userEntry.AuthenticationProvider.Value);
                            }

                            // The provider name is shown as empty when the user has no provider id
                            // or the id is not in the configured list.
                            UserData userData = new UserData(false, userEntry, userGroup.Key.Name, authenticationProvider != null ? authenticationProvider.Name : string.Empty);

                            // The group tag's Id is passed as the member's parent key, linking
                            // each user row to the group row added just before it.
                            UsersRowTag user = new UsersRowTag(userEntry.Name, userGroupTag.Id, userData);

                            this.AllUsers.Add(user);

                            user.UserData.IsGroup = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.IsRefreshingUsers = false;
                this.SetCursor(null);
            }
        }
        #endregion

        #region CreateUserCommand
        private ICommand createUserCommand;

        public ICommand CreateUserCommand
        {
            // Always enabled. It opens the create dialog, which itself checks that authentication
            // providers can be read.
            get => this.createUserCommand ?? (this.createUserCommand = new RelayCommand<object>(param => { this.CreateUser(); }, param => this.CanCreateUser));
        }

        private bool CanCreateUser => true;

        private void CreateUser()
        {
            this.ShowCreateUser();
        }
        #endregion

        #region DeleteUserCommand
        private ICommand deleteUserCommand;

        public ICommand DeleteUserCommand
        {
            get => this.deleteUserCommand ?? (this.deleteUserCommand = new RelayCommand<object>(param => { this.DeleteUser(); }, param => this.CanDeleteUser));
        }

        /// <summary>
        /// Deletion needs a selected row that is not a group and whose display name differs from
        /// the fixed name compared below.
        /// </summary>
        private bool CanDeleteUser
        {
            get
            {
                if (this.SelectedUserRowTag == null)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.UserData.IsGroup)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.DisplayName == "TXCare_Admin")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Asks for confirmation with the user and group names inserted into the translated
        /// question. Only a Cancel answer stops the call, and the delete uses the hard mode.
        /// </summary>
        private void DeleteUser()
        {
            if (DXMessageBox.Show(
                string.Format(
                    GuiTranslation.Translate("DBQuestionDeleteUser", ModuleType.MainApp),
                    this.SelectedUserRowTag.DisplayName,
                    this.SelectedUserRowTag.UserData.GroupNameDisplay),
                GuiTranslation.Translate("DbTitleDeleteUserFile", ModuleType.MainApp),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question) == MessageBoxResult.Cancel)
            {
                return;
            }

            if (Statics.IWCF_UM != null)
            {
                Statics.IWCF_UM.DeleteUser(this.SelectedUserRowTag.UserData.UseriD, UserDeleteMode.Hard, Statics.UserCookie, out var methodResult);

                if (methodResult.Success)
                {
                    this.ShowMessage("UserDeleted", "DBSuccess");
                }
                else
                {
                    this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                }
            }
        }
        #endregion

        #region ModifyCommand
        private ICommand modifyCommand;

        public ICommand ModifyCommand
        {
            get => this.modifyCommand ?? (this.modifyCommand = new RelayCommand<object>(param => { this.Modify(); }, param => this.CanModify));
        }

        /// <summary>
        /// Enabled for any selected row, user or group. Modify decides which dialog opens.
        /// </summary>
        private bool CanModify => this.SelectedUserRowTag != null;

        private void Modify()
        {
            if (this.SelectedUserRowTag.UserData.IsGroup)
            {
                this.ShowModifyGroup();
            }
            else
            {
                this.ShowModifyUser();
            }
        }
        #endregion

        #region BlockUserCommand
        private ICommand blockUserCommand;

        public ICommand BlockUserCommand
        {
            get => this.blockUserCommand ?? (this.blockUserCommand = new RelayCommand<object>(param => { this.BlockUser(); }, param => this.CanBlockUser));
        }

        /// <summary>
        /// Blocking needs a selected user row that is not the signed-in user (names compared
        /// ignoring case). The row must also hold a non-empty BlockedInd that parses as false and
        /// must not carry the fixed display name. BlockedInd is text, so it goes through
        /// Convert.ToBoolean, which accepts only true/false in any case.
        /// </summary>
        private bool CanBlockUser
        {
            get
            {
                if (this.SelectedUserRowTag == null)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.UserData.IsGroup)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.UserData.Name.Equals(Statics.UserCookie.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(this.SelectedUserRowTag.UserData.BlockedInd))
                {
                    return false;
                }

                if (Convert.ToBoolean(this.SelectedUserRowTag.UserData.BlockedInd))
                {
                    return false;
                }

                if (this.SelectedUserRowTag.DisplayName == "TXCare_Admin")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Sends the block request for the selected row's id and reports the outcome with a message
        /// box.
        /// </summary>
        private void BlockUser()
        {
            if (Statics.IWCF_UM != null)
            {
                Statics.IWCF_UM.BlockUser(this.SelectedUserRowTag.UserData.UseriD, Statics.UserCookie, out var methodResult);

                if (methodResult.Success)
                {
                    this.ShowMessage("UserBlocked", "DBSuccess");
                }
                else
                {
                    this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                }
            }
        }
        #endregion

        #region UnblockUserCommand
        private ICommand unBlockUserCommand;

        public ICommand UnBlockUserCommand
        {
            get => this.unBlockUserCommand ?? (this.unBlockUserCommand = new RelayCommand<object>(param => { this.UnblockUser(); }, param => this.CanUnblockUser));
        }

        /// <summary>
        /// Mirror of CanBlockUser that requires BlockedInd to parse as true. Unlike blocking, the
        /// signed-in user is not excluded here.
        /// </summary>
        private bool CanUnblockUser
        {
            get
            {
                if (this.SelectedUserRowTag == null)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.UserData.IsGroup)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(this.SelectedUserRowTag.UserData.BlockedInd))
                {
                    return false;
                }

                if (!Convert.ToBoolean(this.SelectedUserRowTag.UserData.BlockedInd))
                {
                    return false;
                }

                if (this.SelectedUserRowTag.DisplayName == "TXCare_Admin")
                {
                    return false;
                }

                return true;
            }
        }

        private void UnblockUser()
        {
            if (Statics.IWCF_UM != null)
            {
                Statics.IWCF_UM.UnBlockUser(this.SelectedUserRowTag.UserData.UseriD, Statics.UserCookie, out var methodResult);

                if (methodResult.Success)
                {
                    this.ShowMessage("UserUnBlocked", "DBSuccess");
                }
                else
                {
                    this.ShowMessage(methodResult.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                }
            }
        }
        #endregion

        #region ClearLayoutCommand
        private ICommand clearLayoutCommand;

        public ICommand ClearLayoutCommand
        {
            get => this.clearLayoutCommand ?? (this.clearLayoutCommand = new RelayCommand<object>(param => { this.ClearLayout(); }, param => this.CanClearLayout));
        }

        /// <summary>
        /// Any selected non-group row qualifies, including the signed-in user's own row.
        /// </summary>
        private bool CanClearLayout
        {
            get
            {
                if (this.SelectedUserRowTag == null)
                {
                    return false;
                }

                if (this.SelectedUserRowTag.UserData.IsGroup)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// result starts as OK and is overwritten by GetUserInfo when a session exists. It is then
        /// passed by ref into DeleteLayoutsForUser. Nothing happens unless OK is chosen, and no
        /// message appears when the layout service client is missing.
        /// </summary>
        private void ClearLayout()
        {
            var result = MethodResult.OK;

            if (DXMessageBox.Show(
                Application.Current.MainWindow,
                string.Format(
                    GuiTranslation.Translate("ClearUserLayoutQuestionText", ModuleType.MainApp),
                    this.SelectedUserRowTag.UserData.Name),
                GuiTranslation.Translate("ClearUserLayoutQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                UserManagement.UserInfo currentUser = null;

                if (Statics.UserCookie != null && Statics.IWCF_UM != null)
                {
                    currentUser = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out result);
                }

                if (Statics.IWCF_DBS != null)
                {
                    // When the signed-in user clears their own layouts, every other open mini app
                    // is closed first. This screen is kept open through the exception list.
                    if (currentUser != null && currentUser.UserId == this.SelectedUserRowTag.UserData.UseriD)
                    {
                        var exceptionList = new List<Enum_MiniApp>();

                        exceptionList.Add(Enum_MiniApp.MiniApp_Users);
                        this.AppInterface.CloseAllMiniApps(exceptionList);
                    }

                    Statics.IWCF_DBS.DeleteLayoutsForUser(this.SelectedUserRowTag.UserData.UseriD, ref result);

                    if (result.Success)
                    {
                        this.ShowMessage("UserLayoutsCleared", "DBSuccess", MessageBoxImage.Information, this.SelectedUserRowTag.UserData.Name);
                    }
                    else
                    {
                        this.ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                    }
                }
            }
        }
        #endregion

        #region OptionsCommand
        private ICommand optionsCommand;

        public ICommand OptionsCommand
        {
            get => this.optionsCommand ?? (this.optionsCommand = new RelayCommand(this.ShowOptions));
        }

        /// <summary>
        /// Runs on the calling thread with a wait cursor. maxConfigUsers of 0 opens the dialog with
        /// the limit switched off. For example, 5 opens it switched on with a limit of 5.
        /// </summary>
        private void ShowOptions()
        {
            this.SetCursor(Cursors.Wait);

            try
            {
                var maxConfigUsers = Statics.IWCF_UM.GetMaxConfigUsers(out var result);

                if (!result.Success)
                {
                    return;
                }

                var providers = Statics.IWCF_UM.GetConfiguredAuthenticationProviders(Statics.UserCookie, out result);

                if (!result.Success)
                {
                    return;
                }

                var viewModel = new UsersMiniAppOptionsViewModel(maxConfigUsers != 0, maxConfigUsers, providers);

                ToolWindowViewModel toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("Options", ModuleType.MainApp), viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);

                toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, false);

                // Saving happens only when the dialog returns true. The user limit is saved before
                // the providers. If the limit fails, the providers are not sent, and both failures
                // are only logged, with no message box.
                if (toolWindow.ShowWindow())
                {
                    Statics.IWCF_UM.SetMaxConfigUsers(viewModel.MaxConfigUsers, out result);

                    if (!result.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, $"{nameof(UsersConfigVM)}: {nameof(Statics.IWCF_UM.SetMaxConfigUsers)} failed: {result.ToMultiLineString()}");

                        return;
                    }

                    // Each provider view model is converted back to its settings object, and the
                    // resulting list is sent to the service.
                    providers = viewModel.AuthenticationProviders.Select(p => p.GetSettings()).ToList();

                    Statics.IWCF_UM.SetConfiguredAuthenticationProviders(providers, Statics.UserCookie, out result);

                    if (!result.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, $"{nameof(UsersConfigVM)}: {nameof(Statics.IWCF_UM.SetConfiguredAuthenticationProviders)} failed: {result.ToMultiLineString()}");

                        return;
                    }

                    this.ShowMessage("SettingsSaved", "DBSuccess");
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, $"{nameof(UsersConfigVM)}: Error during {nameof(this.ShowOptions)}!{Environment.NewLine}{ex}");
            }
            finally
            {
                this.SetCursor(null);
            }
        }
        #endregion

        #region UserAddedEvent
        private delegate void UserAddedEventDelegate(UserManagement.UserInfo userinfo);

        /// <summary>
        /// Re-posts itself to the dispatcher when needed. Because it then runs on the dispatcher
        /// thread, RefreshUsers completes synchronously and the loop below sees the rebuilt list.
        /// </summary>
        public void UserAddedEvent(UserManagement.UserInfo userinfo)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                                        System.Windows.Threading.DispatcherPriority.Normal,
                                        new UserAddedEventDelegate(this.UserAddedEvent),
                                        userinfo);

                return;
            }

            this.RefreshUsers();

            // Expands the first group row whose display name equals the user's group. Unlike the
            // delete and modify handlers, the selection is left cleared.
            foreach (var user in this.AllUsers)
            {
                if (user.UserData.IsGroup && user.DisplayName == userinfo.Group)
                {
                    this.ExpandedUserGroup = user;

                    return;
                }
            }
        }
        #endregion

        #region UserDeletedEvent
        private delegate void UserDeletedEventDelegate(UserManagement.UserInfo userinfo);

        /// <summary>
        /// Same refresh-and-expand flow as UserAddedEvent, but it also makes the matching group row
        /// the only selected row.
        /// </summary>
        public void UserDeletedEvent(UserManagement.UserInfo userinfo)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                                        System.Windows.Threading.DispatcherPriority.Normal,
                                        new UserDeletedEventDelegate(this.UserDeletedEvent),
                                        userinfo);

                return;
            }

            this.RefreshUsers();

            foreach (var user in this.AllUsers)
            {
                if (user.UserData.IsGroup && user.DisplayName == userinfo.Group)
                {
                    this.ExpandedUserGroup = user;
                    // IsRefreshingUsers is already false here, so this selection change can update
                    // SelectedUserRowTag to the group row.
                    this.AllUsersSelection.Clear();
                    this.AllUsersSelection.Add(user);

                    return;
                }
            }
        }
        #endregion

        #region UserModifiedEvent
        private delegate void UserModifiedEventDelegate(UserManagement.UserInfo userinfo);

        /// <summary>
        /// Identical to UserDeletedEvent: rebuild the list, then expand and select the first group
        /// row named like the user's group. If no group matches, nothing is expanded or selected.
        /// </summary>
        public void UserModifiedEvent(UserManagement.UserInfo userinfo)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                                        System.Windows.Threading.DispatcherPriority.Normal,
                                        new UserModifiedEventDelegate(this.UserModifiedEvent),
                                        userinfo);

                return;
            }

            this.RefreshUsers();

            foreach (var user in this.AllUsers)
            {
                if (user.UserData.IsGroup && user.DisplayName == userinfo.Group)
                {
                    this.ExpandedUserGroup = user;
                    this.AllUsersSelection.Clear();
                    this.AllUsersSelection.Add(user);

                    return;
                }
            }
        }
        #endregion
    }
}
