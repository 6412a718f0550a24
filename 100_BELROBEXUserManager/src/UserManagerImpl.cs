/*
 * Serves the user-management service: it logs users on and off, keeps their live sessions in
 * memory, edits users and groups, checks privileges and keeps a bounded cache of log events. The
 * constructor fixes the startup order: it loads settings and cached events, migrates the schema,
 * starts a background session checker, reads the event-log flag and loads the authentication
 * providers. Most public methods open a database transaction, do their work, notify subscribers
 * through NotificationHandler and close the transaction in a finally block. The session map, the
 * counter of signed-in group-2 users and the event cache are shared by the service calls and the
 * checker thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabase;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.UserDatabaseAccess;
using static BELROBEX.UserDatabaseAccess.Utils;
using BELROBEX.UserManagement;
using Newtonsoft.Json;

namespace BELROBEX.UserManager
{
    /// <summary>
    /// Implements the business logic for the UserManager via the IUserManager interface.
    /// </summary>
    public class UserManagerImpl : WCFUserManagementServer, IDisposable
    {
        /// <summary>
        /// Live event cache. InsertEvent appends to it, ClearLogRange trims it from the front, and
        /// the retrieve methods read it by index. Deserialize sorts it after loading, and the id
        /// seek in GetCacheIndexForEventId depends on that ascending order.
        /// </summary>
        private List<UserLogEvent> cachedEvents;
        /// <summary>
        /// Limit on concurrent sessions for users in group 2. Deserialize loads it and
        /// SetMaxConfigUsers replaces it. Authenticate skips the check entirely while it is 0.
        /// </summary>
        private int maxConfigUsers;
        /// <summary>
        /// In-memory count of open sessions that belong to group-2 users. It is never persisted:
        /// Deserialize resets it to 0, a successful Authenticate raises it, and LogOff or a
        /// replaced session lowers it.
        /// </summary>
        private int configUsersCount;

        /// <summary>
        /// Thread key passed both to CreateThread and to StartThread, so the two calls must use the
        /// same value.
        /// </summary>
        internal const string CheckActiveUserSessionsThreadName = "Check active users sessions";
        /// <summary>
        /// Settings-table key. Deserialize and GetMaxConfigUsers read it, and SetMaxConfigUsers
        /// writes it.
        /// </summary>
        internal const string MaxConfigUsersSettingName = "max_config_users";
        /// <summary>
        /// Settings-table key that stores the flag as "True" or "False".
        /// GetWriteEventLogFromDatabase reads it and SetWriteEventLogToDatabase writes it.
        /// </summary>
        internal const string WriteEventLogSettingName = "write_event_log";

        /// <summary>
        /// Whether log events are also written to the log entries tracer
        /// </summary>
        public bool WriteEventLog { get; set; }

        /// <summary>
        /// Cached log events
        /// </summary>
        internal List<UserLogEvent> CachedEvents
        {
            // Returns the field itself, so InsertEvent and ClearLogRange change the same list that
            // the retrieve methods index into.
            get { return cachedEvents; }
        }

        /// <summary>
        /// Maximum number of cached log events
        /// </summary>
        internal int CacheSize { get; set; }

        /// <summary>
        /// Number of events removed from the cache when it is full
        /// </summary>
        internal int CacheDecreaseStep { get; set; }

        /// <summary>
        /// Notification handler for the subscribed clients
        /// </summary>
        internal UmServerNoticicationHandlerCompositionChanges NotificationHandler { get; set; }

        /// <summary>
        /// AddLogEvent takes the write side; both RetrieveLogRange overloads and GetTopEventId take
        /// the read side. Each waits at most DEFINES.LOCK_TIMEOUT and reports lockTimeout when the
        /// lock is not granted.
        /// </summary>
        private ReaderWriterLockSlim lockUmServer = new ReaderWriterLockSlim();

        /// <summary>
        /// Maps the session Guid placed in each Cookie to that session's UserInfo. Authenticate
        /// adds entries; LogOff, a repeated login and CloseOpenUserSessions remove them. The Run
        /// thread reads and resets each SessionAlive flag.
        /// </summary>
        private ThreadsafeDictionary<Guid, UserInfo> openUserSessions = new ThreadsafeDictionary<Guid, UserInfo>();

        /// <summary>
        /// List of authentication providers. This list
        /// gets updated every time the configured
        /// authentication providers change and is
        /// repopulated on the next authentication.
        /// </summary>
        private List<IAuthenticationProvider> AuthenticationProviders { get; } = new List<IAuthenticationProvider>();

        /// <summary>
        /// Constructor for the UserManagerImpl.
        /// </summary>
        /// <param name="userDbAccess">The database object</param>
        public UserManagerImpl(IUserDbAccess userDbAccess)
        {
            // Assigned first because every later constructor step, including Deserialize and the
            // migration, goes through Database.
            Database = userDbAccess;

            // Created before the session thread starts, because Run calls TriggerKeepSessionAlive
            // on it on every pass.
            NotificationHandler = new UmServerNoticicationHandlerCompositionChanges();

            // A full cache drops its oldest 100 events at once, not one event per insert, so
            // trimming happens about once per 100 inserts.
            CacheDecreaseStep = 100;
            CacheSize = 5000;
            // Must run before Deserialize, which limits GetLogs to CacheSize entries and fills
            // this list.
            cachedEvents = new List<UserLogEvent>(CacheSize);

            MethodResult result = MethodResult.OK;

            // Refreshes the database context, caches the max-config-users limit and loads the
            // event cache. Any error is collected in result and is not thrown.
            Deserialize(ref result);
            // Runs pending schema migration scripts and raises the stored database version when
            // the assembly version is higher.
            UpdateDatabase();

            // From here on the Run thread scans openUserSessions every 120 seconds.
            StartCheckingSessions();

            // Sets WriteEventLog from the stored setting. A missing or unreadable value leaves it
            // false.
            GetWriteEventLogFromDatabase(out result);

            /* check if the database is using proper coding for german characters */
            CommonDbAccess.UpdateToUTF8Coding(Database.ConnectionString, ref result);

            // Filled from the database. If the read fails, the list stays empty until a later
            // GetConfiguredAuthenticationProviders reload succeeds.
            LoadAuthenticationProviders();

            // Startup errors are only traced; the constructor still completes and the service runs
            // with whatever state was loaded.
            if (!result.Success)
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "UserManagerImpl ERROR: ({0})", result.Errors);
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// IsDisposed makes repeated calls do nothing. Only disposing == true releases the thread
        /// manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // The property resolves the manager from the IoC container on every access, so
                    // this disposes the instance the container hands out.
                    ThreadManager.Dispose();
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Also reached through Stop when the service is switched to standby.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Database access object
        /// </summary>
        public IUserDbAccess Database { get; private set; }

        /// <summary>
        /// ThreadManager
        /// </summary>
        private IThreadManager ThreadManager => IoContainer.Container.GetInstanceOf<IThreadManager>();

        #region Authentication Provider

        /// <summary>
        /// Load the authentication providers from the database.
        /// </summary>
        private void LoadAuthenticationProviders()
        {
            MethodResult result = MethodResult.OK;
            // Transaction id -1 is the value used throughout this class for a call outside a
            // transaction context; CloseDatabaseTransaction ignores it.
            var belrobexAuthenticationProviders = Database.GetAuthenticationProviders(-1, ref result);
            if (!result.Success)
                return;

            // Cleared only after a successful read, so a failed read keeps the providers that were
            // already loaded.
            AuthenticationProviders.Clear();

            // Rows whose type does not parse or has no matching provider class come back as null
            // and are skipped.
            foreach (var belrobexAuthenticationProvider in belrobexAuthenticationProviders)
            {
                var authenticationProvider = CreateAuthenticationProvider(belrobexAuthenticationProvider);
                if (authenticationProvider != null)
                    AuthenticationProviders.Add(authenticationProvider);
            }

            // Guarantees that at least one default-type provider exists, even when the table is
            // empty.
            EnsureDefaultAuthenticationProvider();
        }

        /// <summary>
        /// Create an authentication provider from an
        /// belrobex authentication provider.
        /// </summary>
        /// <param name="belrobexAuthenticationProvider"></param>
        /// <returns></returns>
        private static IAuthenticationProvider CreateAuthenticationProvider(Belrobex_Authentication_Provider belrobexAuthenticationProvider)
        {
            AuthenticationProviderType type;
            // Parsing ignores case, so "radius" and "RADIUS" both select the RADIUS type.
            // Unparsable text yields null and the row is dropped.
            if (!Enum.TryParse(belrobexAuthenticationProvider.Provider_Type, true, out type))
                return null;

            AuthenticationProviderData authenticationProviderData = null;
            // The JSON in Provider_Data is read into the data class of the parsed type. A null
            // deserialization result is replaced by a default-constructed object, so an empty
            // payload still produces a provider.
            switch (type)
            {
                case AuthenticationProviderType.TXCare:
                    authenticationProviderData = JsonConvert.DeserializeObject<TXCareAuthenticationProviderData>(belrobexAuthenticationProvider.Provider_Data) ?? new TXCareAuthenticationProviderData();
                    break;
                case AuthenticationProviderType.RADIUS:
                    authenticationProviderData = JsonConvert.DeserializeObject<RadiusAuthenticationProviderData>(belrobexAuthenticationProvider.Provider_Data) ?? new RadiusAuthenticationProviderData();
                    break;
            }

            // Reached for parsed types that no case above handles; such rows produce no provider.
            if (authenticationProviderData == null)
                return null;

            // The row's id and name columns override any id or name carried in the JSON, so the
            // table columns decide identity.
            authenticationProviderData.DatabaseId = belrobexAuthenticationProvider.Provider_Id;
            authenticationProviderData.Name = belrobexAuthenticationProvider.Provider_Name;

            // Hands over to the data overload, which picks the provider class from the data
            // object's own type property.
            return CreateAuthenticationProvider(authenticationProviderData);
        }

        /// <summary>
        /// Create an authentication provider from an
        /// authentication provider data object.
        /// </summary>
        /// <param name="authenticationProviderData"></param>
        /// <returns></returns>
        private static IAuthenticationProvider CreateAuthenticationProvider(AuthenticationProviderData authenticationProviderData)
        {
            IAuthenticationProvider authenticationProvider = null;
            // The data object's AuthenticationProviderType decides the class. Any other type
            // leaves the provider null, and null is returned without Initialize being called.
            switch (authenticationProviderData.AuthenticationProviderType)
            {
                case AuthenticationProviderType.TXCare:
                    authenticationProvider = new TXCareAuthenticationProvider();
                    break;
                case AuthenticationProviderType.RADIUS:
                    authenticationProvider = new RadiusAuthenticationProvider();
                    break;
            }

            authenticationProvider?.Initialize(authenticationProviderData);

            return authenticationProvider;
        }

        /// <summary>
        /// Ensure we have at least one tx care authentication provider.
        /// </summary>
        private void EnsureDefaultAuthenticationProvider()
        {
            // Default-type providers are found by runtime type. When none exists, a new,
            // uninitialized instance is put first in the list.
            if (AuthenticationProviders.All(p => !(p is TXCareAuthenticationProvider)))
                AuthenticationProviders.Insert(0, new TXCareAuthenticationProvider());
        }

        /// <summary>
        /// Save the configured authentication
        /// providers to the database.
        /// </summary>
        private void SaveAuthenticationProviders()
        {
            // Reads the current rows so that rows no longer present in memory can be deleted. A
            // failed read throws, and the public callers turn that into UnknownException.
            MethodResult result = MethodResult.OK;
            var belrobexAuthenticationProviders = Database.GetAuthenticationProviders(-1, ref result);
            if (!result.Success)
                throw new InvalidOperationException(result.ToMultiLineString());

            foreach (var belrobexAuthenticationProvider in belrobexAuthenticationProviders)
            {
                // A row is kept only if some in-memory provider has the same DatabaseId. Every
                // other row is deleted.
                if (!AuthenticationProviders.Any(p => p.DatabaseId == belrobexAuthenticationProvider.Provider_Id))
                    Database.DeleteAuthenticationProvider(-1, belrobexAuthenticationProvider.Provider_Id, ref result);
            }

            // Inserts or updates each in-memory provider, writing its settings object as JSON.
            foreach (var authenticationProvider in AuthenticationProviders)
            {
                var authenticationProviderSettings = authenticationProvider.GetSettings();
                var settingsJsonString = JsonConvert.SerializeObject(authenticationProviderSettings);

                // DatabaseId 0 marks a provider that has no row yet. The id returned by the insert
                // is written back, so the next save updates that row.
                if (authenticationProvider.DatabaseId == 0)
                {
                    var databaseId = Database.InsertAuthenticationProvider(-1, authenticationProviderSettings.Name,
                        authenticationProviderSettings.AuthenticationProviderType.ToString(), settingsJsonString, ref result);
                    // result is shared by every database call in this method, so after one failure
                    // the later inserts no longer store their new ids, and the method throws at
                    // the end.
                    if (result.Success)
                        authenticationProvider.DatabaseId = databaseId;
                }
                else
                {
                    // The update passes only the settings' DatabaseId and the JSON; name and type
                    // are not rewritten here.
                    Database.UpdateAuthenticationProvider(-1, authenticationProviderSettings.DatabaseId, settingsJsonString, ref result);
                }
            }

            // Throws only after all deletes, inserts and updates have been attempted.
            if (!result.Success)
                throw new InvalidOperationException(result.ToMultiLineString());
        }

        /// <summary>
        /// Get the configured authentication providers.
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<AuthenticationProviderData> GetConfiguredAuthenticationProviders(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetConfiguredAuthenticationProviders()");
            // Every public method in this class times itself this way and traces the elapsed
            // milliseconds with its result.
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            List<AuthenticationProviderData> authenticationProviders = null;

            try
            {
                // Reloads from the database on each call, so callers get the stored rows, not
                // unsaved in-memory changes.
                LoadAuthenticationProviders();
                authenticationProviders = AuthenticationProviders.Select(p => p.GetSettings()).ToList();
            }
            catch (Exception ex)
            {
                // Any exception becomes UnknownException carrying the exception text, and the
                // method returns null.
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetConfiguredAuthenticationProviders finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return authenticationProviders;
        }

        /// <summary>
        /// Replaces the whole provider list and saves it. A null list does nothing and returns an
        /// empty result.
        /// </summary>
        public override void SetConfiguredAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetConfiguredAuthenticationProviders()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (authenticationProviders != null)
                {
                    // More than one default-type entry is rejected. Zero is allowed, because
                    // EnsureDefaultAuthenticationProvider adds one before saving.
                    if (authenticationProviders.Count(p => p is TXCareAuthenticationProviderData) > 1)
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.MultipleDefaultAuthenticationProviders));
                    }
                    else if (authenticationProviders.Select(p => p.Name).Distinct(StringComparer.OrdinalIgnoreCase).Count() < authenticationProviders.Count)
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.AuthenticationProviderDuplicateNames));
                    }
                    else
                    {
                        // The order matters: rebuild from the input, add a default if missing,
                        // then save. Saving deletes every stored row whose id is not in the new
                        // list.
                        AuthenticationProviders.Clear();
                        AuthenticationProviders.AddRange(authenticationProviders.Select(CreateAuthenticationProvider));
                        EnsureDefaultAuthenticationProvider();
                        SaveAuthenticationProviders();
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetConfiguredAuthenticationProviders finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Both checks run against the in-memory list as last loaded or set; this method does not
        /// reload it from the database.
        /// </summary>
        public override void AddConfiguredAuthenticationProvider(AuthenticationProviderData authenticationProvider, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddConfiguredAuthenticationProvider()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                if (authenticationProvider != null)
                {
                    // Only one default-type provider may exist, so adding a second is rejected
                    // before the name check.
                    if (authenticationProvider is TXCareAuthenticationProviderData && AuthenticationProviders.Any(p => p is TXCareAuthenticationProvider))
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.MultipleDefaultAuthenticationProviders));
                    }
                    else if (AuthenticationProviders.Any(p => p.Name.Equals(authenticationProvider.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.AuthenticationProviderNameExistsAlready));
                    }
                    else
                    {
                        // The new provider is saved together with all the others.
                        // SaveAuthenticationProviders inserts or updates it depending on its
                        // DatabaseId.
                        AuthenticationProviders.Add(CreateAuthenticationProvider(authenticationProvider));
                        SaveAuthenticationProviders();
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddConfiguredAuthenticationProvider finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        public override void RemoveConfiguredAuthenticationProvider(int authenticationProviderId, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "RemoveConfiguredAuthenticationProvider()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // Looked up by stored id. SingleOrDefault throws if two providers share the id,
                // and the catch below then reports UnknownException.
                var authenticationProviderToRemove = AuthenticationProviders.SingleOrDefault(p => p.DatabaseId == authenticationProviderId);
                if (authenticationProviderToRemove == null)
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownAuthenticationProvider));
                }
                else if (authenticationProviderToRemove is TXCareAuthenticationProvider)
                {
                    // The default-type provider cannot be removed, which keeps
                    // EnsureDefaultAuthenticationProvider's guarantee for the stored list.
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.CannotRemoveDefaultAuthenticationProvider));
                }
                else
                {
                    AuthenticationProviders.Remove(authenticationProviderToRemove);
                    EnsureDefaultAuthenticationProvider();
                    // Saving deletes the removed provider's row, because its id no longer appears
                    // in memory.
                    SaveAuthenticationProviders();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "RemoveConfiguredAuthenticationProvider finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        public override async Task<bool> PingRadiusServerAsync(string hostName, string sharedSecret, uint port, int socketTimeout)
        {
            // Checks a RADIUS server with the given settings without adding or changing a
            // configured provider.
            return await RadiusAuthenticationProvider.PingAsync(hostName, sharedSecret, port, socketTimeout);
        }

        #endregion

        /// <summary>
        /// Authenticates a user to the UserManager with username and password and returns the cookie
        /// which is the credentials the user needs to logon to servers in the BELROBEX project. The cookie
        /// sess is getting checked by the method and asynchronously removed if it is not active any more.
        /// This only happens if the provided credentials are not succesfull. A callback gets called
        /// subsequently if the list of logged on users has changed.
        /// <para>checkmaxconfig is only used when an operator is attempting to change config. An engineer or administrator can still login 
        /// if the max config users limit had been hit.
        /// </para>
        /// </summary>
        /// <param name="userAuthenticationData">The user authentication data</param>
        /// <param name="result">True if the credentials were correct, false otherwise</param>
        /// <param name="checkForMaxConfig">Whether or not to check for the max config restrictions</param>
        /// <returns>Cookie (credentials) of the logged on user with IsSuccess = false if unsuccessful</returns>
        public override Cookie Authenticate(UserAuthenticationData userAuthenticationData, out MethodResult result, bool checkForMaxConfig = true)
        {
            // Receives the results of log-event writes, so a failed log write does not turn a
            // valid login into a failure.
            MethodResult cookieResult = new MethodResult();
            // Only the user name is traced; the password is replaced by "xxx".
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Authenticate({0}, xxx)", userAuthenticationData.UserName);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            // Remains -1 if creating the transaction throws, in which case the finally block
            // closes nothing.
            int transactionId = -1;
            // Always returned. It receives a session id only when the login succeeds, so callers
            // must check result.
            Cookie newCookie = new Cookie();

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult methodResult = new MethodResult();
                // Uses its own result, so a failed lookup is reported as UnknownUser, not as a
                // database error.
                var user = Database.GetUserByName(transactionId, userAuthenticationData.UserName, ref methodResult);
                // A null deleted flag counts as not deleted. Only an explicit true makes a
                // soft-deleted account look unknown.
                if (methodResult.Success && user != null && user.User_Deleted_Ind != true)
                {
                    // User_Blocked is nullable and is compared with false, so a null flag takes
                    // the blocked branch below.
                    if (user.User_Blocked == false)
                    {
                        // Only checked when checkForMaxConfig is true and the limit is non-zero.
                        // For example, with a limit of 2 and 2 group-2 sessions counted, a group-2
                        // user gets MaxConfigUsersReached, while users in other groups are never
                        // counted.
                        if (checkForMaxConfig)
                        {
                            if (maxConfigUsers != 0)
                            {
                                if (user.Belrobex_Group.Group_Id == 2)
                                {
                                    if (configUsersCount >= maxConfigUsers)
                                    {
                                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.MaxConfigUsersReached, maxConfigUsers));
                                    }
                                }
                            }
                        }

                        // Skips the password check entirely when the limit check above added an
                        // error.
                        if (result.Success)
                        {
                            var userInfo = UserInfoFromUser(user);
                            // Only the local provider's check reads the stored password; the session keeps none.
                            userInfo.Password = Encryption.GetDecryptedPassword(user.User_Password);
                            // Picks the provider whose DatabaseId equals the user's stored
                            // provider id. The call replaces result, and a user with no matching
                            // provider gets NoAuthenticationProviderSetForUser.
                            var authenticationProvider = GetAuthenticationProviderForUser(userInfo, ref result);

                            if (result.Success)
                            {
                                // Authenticate the user with the authentication
                                // provider associated with the user.
                                if (authenticationProvider.Authenticate(userAuthenticationData, userInfo, ref result) && result.Success)
                                {
                                    // close all existing sessions for that user!
                                    foreach (var sessionId in openUserSessions.Keys)
                                    {
                                        if (openUserSessions[sessionId].UserId == user.User_Id)
                                        {
                                            //should close all other sessions for that userID
                                            openUserSessions.Remove(sessionId);

                                            //Notification to all other users for clients to remove user from views
                                            NotificationHandler.UserLoggedOff(sessionId, user.User_Name);

                                            //decrement config used, have this here as it will only get hit when a valid user has logged in again
                                            if (user.Belrobex_Group.Group_Id == 2)
                                            {
                                                // Balances the increment further down, so a group-2
                                                // user who logs in again keeps the count unchanged.
                                                configUsersCount--;
                                                Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "Authenticate: decrementing configUsersCount, count now {0}", configUsersCount);
                                            }
                                            break;
                                        }
                                    }

                                    // generate session id only if credentials are correct
                                    Guid newSessionId = Guid.NewGuid();
                                    // Starts as alive so the next Run pass only clears the flag.
                                    // The client then has until the following pass, at most 120
                                    // seconds, to call KeepSessionAlive.
                                    userInfo.SessionAlive = true;
                                    // The password decrypted for the provider check is cleared
                                    // before the UserInfo is stored in the session map.
                                    userInfo.Password = null;
                                    openUserSessions.Add(newSessionId, userInfo);
                                    newCookie.SessionId = newSessionId;
                                    newCookie.UserName = userInfo.Name;
                                    // Reads the group separately. IsAdmin stays at its default
                                    // when the lookup fails, and that failure also shows up in
                                    // result.
                                    var userGroup = Database.GetGroupOfUser(transactionId, user.User_Id, ref result);

                                    if (result.Success)
                                        newCookie.IsAdmin = userGroup.Group_Admin;

                                    // A successful login resets the failed-attempt counter that
                                    // the failure branch below raises.
                                    user.User_LogonAttempts = 0;
                                    Database.UpdateUser(transactionId, user, ref result);

                                    // add logon log
                                    InternalAddLogEvent(transactionId, new WCFLogEvent(user.User_Id, null, LogEventCode.userLoggedIn, false, user.User_Name), ref cookieResult);

                                    // Sent with a freshly built UserInfo that carries no password.
                                    NotificationHandler.UserModified(UserInfoFromUser(user));

                                    //Inc config used, have this here as it will only get hit when a valid user has logged in again
                                    if (user.Belrobex_Group.Group_Id == 2)
                                    {
                                        configUsersCount++;
                                        Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "Authenticate: incrementing configUsersCount, count now {0}", configUsersCount);
                                    }
                                }
                                else
                                {
                                    // only increment login attempts and block user if they are not admin
                                    if (user.User_Name != "TXCare_Admin")
                                    {
                                        // blocker
                                        user.User_LogonAttempts++;
                                        // The account is blocked exactly when the counter reaches
                                        // 5. For example, at 4 stored attempts one more failure
                                        // makes 5, sets User_Blocked and writes a userBlocked
                                        // event; the blocked branch below then reports the
                                        // too-many-failures error.
                                        if (user.User_LogonAttempts == 5)
                                        {
                                            user.User_Blocked = true;
                                            InternalAddLogEvent(transactionId, new WCFLogEvent(user.User_Id, null, LogEventCode.userBlocked, false, userAuthenticationData.UserName), ref cookieResult);
                                        }
                                        // Persists the raised counter and any block. The finally
                                        // block commits these changes even though the login
                                        // failed.
                                        Database.UpdateUser(transactionId, user, ref result);
                                    }

                                    // add logon failed log
                                    InternalAddLogEvent(transactionId, new WCFLogEvent(user.User_Id, null, LogEventCode.userLogonFailed, false, user.User_Name), ref cookieResult);
                                    // Lets subscribers see the new attempt count or blocked state.
                                    NotificationHandler.UserModified(UserInfoFromUser(user));
                                }
                            }
                        }
                    }
                    else //User is blocked
                    {
                        // Tells a block caused by failed logins (5 or more attempts) apart from a
                        // block set while attempts were below 5, which is reported as blocked by
                        // an administrator.
                        if (user.User_LogonAttempts >= 5)
                        {
                            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserIsBlockedTooManyFailedLogins, userAuthenticationData.UserName));
                            InternalAddLogEvent(transactionId, new WCFLogEvent(user.User_Id, null, LogEventCode.userBlockedAction, false, user.User_Name), ref cookieResult);
                        }
                        else
                        {
                            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserIsBlockedByAdmin, userAuthenticationData.UserName));
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownUser));
                    // Logged without a user id, since the name matches no active account; the name
                    // entered is kept as the event parameter.
                    InternalAddLogEvent(transactionId, new WCFLogEvent(null, LogEventCode.unknownUser, userAuthenticationData.UserName), ref cookieResult);
                }
            }
            catch (Exception ex)
            {
                // Any exception is returned as UnknownException; the cookie keeps whatever fields
                // were already set.
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                // A fresh OK result is passed in, so the transaction is always committed, never
                // rolled back, whatever the outcome of the login.
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Authenticate finished : result = {0} (time in method: {1})",
                result,
                mStopwatch.ElapsedMilliseconds);
            return newCookie;
        }

        /// <summary>
        /// Get the authentication provider to use for the specified user.
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private IAuthenticationProvider GetAuthenticationProviderForUser(UserInfo userInfo, ref MethodResult result)
        {
            IAuthenticationProvider authenticationProvider = null;

            // A null userInfo or a null provider id on the user leaves no provider, which produces
            // the error below.
            if (userInfo?.AuthenticationProvider != null)
                authenticationProvider = AuthenticationProviders.SingleOrDefault(p => p.DatabaseId == userInfo.AuthenticationProvider.Value);

            if (authenticationProvider == null)
                result = new MethodResult(new List<ErrorCode> { new UMAMethodResult(UMAErrorCode.NoAuthenticationProviderSetForUser) });
            else
                result = MethodResult.OK;

            return authenticationProvider;
        }

        /// <summary>
        /// Logs off a logged on user with the provided credentials. A callback gets called
        /// subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void LogOff(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "LogOff({0})", cookie);
            Stopwatch mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                // Opened before the session check, so it is closed in the finally block even when
                // the session is unknown.
                transactionId = CreateDatabaseTransaction(ref result);

                if (openUserSessions.ContainsKey(cookie.SessionId))
                {
                    // Reads the user by the id stored in the session, because the cookie itself
                    // carries only the session id.
                    var user = Database.GetUserById(transactionId, openUserSessions[cookie.SessionId].UserId, ref result);

                    if (result.Success)
                    {
                        MethodResult cookieResult = new MethodResult();
                        InternalAddLogEvent(transactionId, new WCFLogEvent(user.User_Id, null, LogEventCode.userLoggedOut, false, user.User_Name), ref cookieResult);
                        // Subscribers are notified before the session is removed, with the
                        // session's UserInfo as it was stored.
                        NotificationHandler.UserModified(openUserSessions[cookie.SessionId]);
                        openUserSessions.Remove(cookie.SessionId);

                        // Only a successful user lookup reaches this point, so an entry whose
                        // lookup fails stays in the map and is not subtracted from the counter.
                        if (user.Belrobex_Group.Group_Id == 2)
                        {
                            configUsersCount--;
                            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "LogOff: decrementing configUsersCount, count now {0}", configUsersCount);
                        }
                    }
                }
                else
                {
                    // An unknown session id changes nothing and only returns
                    // UserForSessionIdNotFound.
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserForSessionIdNotFound));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "LogOff finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Gets the user info of a logged on user with the given session ID.
        /// </summary>
        /// <param name="sessionId">The session ID of the logged on user</param>
        /// <param name="result">MethodResult</param>
        /// <returns>UserInfo</returns>
        public override UserInfo GetUserInfo(Guid sessionId, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetUserInfo({0})", sessionId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            UserInfo userinfo = null;

            try
            {
                if (openUserSessions.ContainsKey(sessionId))
                {
                    // Returns the UserInfo kept for the session; its password was cleared at login
                    // and its SessionAlive flag reflects the last Run pass.
                    userinfo = openUserSessions[sessionId];
                }
                else
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserForSessionIdNotFound, sessionId));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetUserInfo finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return userinfo;
        }

        /// <summary>
        /// Gets the max config users allowed on the system
        /// </summary>
        /// <param name="result">MethodResult</param>
        /// <returns>Max allowed users</returns>
        public override int GetMaxConfigUsers(out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetMaxConfigUsers()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;
            // Returned unchanged when the setting cannot be read, so a failed read yields 1
            // together with GetMaxUserConfigFailed.
            int maxConfigUserValue = 1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();
                Belrobex_Setting maxConfigUserSetting =
                    Database.GetBelrobexSetting(transactionId, MaxConfigUsersSettingName, ref localResult);
                if (localResult.Success)
                {
                    // Reads the stored value, not the cached maxConfigUsers. TryParse sets the out
                    // value to 0 on bad text, so "abc" returns 0 here, while Deserialize caches 1
                    // for the same text.
                    Int32.TryParse(maxConfigUserSetting.Setting_Value, out maxConfigUserValue);
                }
                else
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.GetMaxUserConfigFailed));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, "GetMaxConfigUsers error: " + ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }
            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetMaxConfigUsers finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return maxConfigUserValue;
        }

        /// <summary>
        /// Saves the max allowed config Users.
        /// </summary>
        /// <param name="maxConfigUser">Max allowed users</param>
        /// <param name="result">Method result</param>
        public override void SetMaxConfigUsers(int maxConfigUser, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetMaxConfigUsers()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();
                Belrobex_Setting maxConfigUserSetting = new Belrobex_Setting();
                maxConfigUserSetting.Setting_Key = MaxConfigUsersSettingName;
                // Stored as decimal text, which Deserialize and GetMaxConfigUsers parse back with
                // Int32.TryParse.
                maxConfigUserSetting.Setting_Value = maxConfigUser.ToString();

                Database.InsertUpdateBelrobexSetting(transactionId, maxConfigUserSetting, ref localResult);
                if (!localResult.Success)
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.SetMaxUserConfigFailed));
                }
                else
                {
                    // The cached limit that Authenticate uses changes only after the database
                    // write succeeds.
                    maxConfigUsers = maxConfigUser;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, "SetMaxConfigUsers error: " + ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }
            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetMaxConfigUsers finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Gets the user info (All users, i.e. logged in and logged out ones)
        /// </summary>
        /// <param name="result">MethodResult</param>
        /// <returns>List of all UserInfos</returns>
        public override List<UserInfo> GetUserInfoAllUsers(out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetUserInfoAllUsers()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            List<UserInfo> UserInfos = new List<UserInfo>();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();

                // Uses its own result, so a failed read is reported as GetAllUsersFailed.
                var users = Database.GetAllUsers(transactionId, ref localResult);
                if (localResult.Success)
                {
                    foreach (var user in users)
                    {
                        // The built-in admin account is left out of this list by name.
                        if (user.User_Name != "TXCare_Admin")
                        {
                            var userInfo = UserInfoFromUser(user);
                            UserInfos.Add(userInfo);
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.GetAllUsersFailed));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetUserInfoAllUsers finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return UserInfos;
        }

        #region Claims

        /// <summary>
        /// Gets the Claims of a logged on user with the given session ID
        /// and the list of given claimIds.
        /// </summary>
        /// <param name="sessionId">The session ID of the logged on user</param>
        /// <param name="claims">List of claims</param>
        /// <param name="result">MethodResult</param>
        /// <returns>Claim or null if the ClaimId does not apply</returns>
        public override List<Claim> GetClaims(Guid sessionId, List<Claim> claims, out MethodResult result)
        {
            // Each claim is checked in turn, and only the claims that are not granted are
            // returned; an empty list means all were granted.
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetClaims({0},{1})", sessionId, claims.Count);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var notallowedClaims = new List<Claim>();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                foreach (Claim claim in claims)
                {
                    // All claims share one result, so an unknown session adds
                    // UserForSessionIdNotFound once per claim and returns every static claim as
                    // denied.
                    Claim notAllowed = InternalGetClaim(transactionId, sessionId, claim, ref result);
                    if (notAllowed != null)
                        notallowedClaims.Add(notAllowed);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetClaims finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return notallowedClaims;
        }


        /// <summary>
        /// Gets the Claim of a logged on user with the given session ID
        /// </summary>
        /// <param name="sessionId">The session ID of the logged on user</param>
        /// <param name="claim">Claim</param>
        /// <param name="result">MethodResult</param>
        /// <returns>Claim or null if the ClaimId does not apply</returns>
        public override Claim GetClaim(Guid sessionId, Claim claim, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetClaim({0},{1})", sessionId, claim);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            Claim notAllowedClaim = null;

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                // Returns null when the claim is granted, or the claim itself when it is denied.
                notAllowedClaim = InternalGetClaim(transactionId, sessionId, claim, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetClaim finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return notAllowedClaim;
        }

        /// <summary>
        /// Implements the call for this service of the UserManager.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="claim"></param>
        /// <param name="result"></param>
        /// <returns>Claim if the Claim does not apply</returns>
        private Claim InternalGetClaim(int transactionId, Guid sessionId, Claim claim, ref MethodResult result)
        {
            Claim mClaimStatus = null;

            // Only StaticPrivilege claims are checked. Claims of any other type return null, which
            // callers read as granted.
            StaticPrivilege claimStatic = claim as StaticPrivilege;
            if (claimStatic != null)
            {
                if (openUserSessions.ContainsKey(sessionId))
                {
                    // Loads the user's right ids for each check and looks for the privilege type
                    // as an int; if it is absent, the claim is returned as denied.
                    if (!Database.GetRightsForUserId(transactionId, openUserSessions[sessionId].UserId, ref result).Contains((int)claimStatic.PrivilegeType))
                    {
                        mClaimStatus = claim;
                    }
                }
                else
                {
                    // An unknown session denies the claim and also records an error.
                    mClaimStatus = claim;
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserForSessionIdNotFound));
                }
            }
            return mClaimStatus;
        }
        #endregion

        /// <summary>
        /// Marks the session with the given session ID as alive.
        /// </summary>
        /// <param name="sessionId">The session ID of the logged on user</param>
        /// <param name="result">MethodResult</param>
        public override void KeepSessionAlive(Guid sessionId, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "KeepSessionAlive({0})", sessionId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // An unknown session id is ignored and the call still returns OK, so clients get
                // no signal that their session has already ended.
                if (openUserSessions.ContainsKey(sessionId))
                {
                    openUserSessions[sessionId].SessionAlive = true;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "KeepSessionAlive finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Internal function to create a UserInfo object from a database user object, without its password
        /// </summary>
        /// <param name="user">Database user object</param>
        /// <returns>UserInfo object</returns>
        private UserInfo UserInfoFromUser(Belrobex_User user)
        {
            UserInfo userInfo = new UserInfo();
            userInfo.UserId = user.User_Id;
            userInfo.Name = user.User_Name;
            userInfo.AuthenticationProvider = user.Lnk_Authentication_Provider;
            userInfo.FirstName = user.User_FirstName;
            userInfo.LastName = user.User_LastName;
            userInfo.Culture = user.User_Culture;
            // A null attempt count becomes 0, and null blocked or login-message flags become
            // false.
            userInfo.LogonAttempts = user.User_LogonAttempts ?? 0;
            userInfo.BlockedInd = user.User_Blocked ?? false;
            userInfo.LoginMessage_Enabled = user.User_LoginMessage_Enabled ?? false;
            userInfo.LoginMessage = user.User_LoginMessage;

            // Without a loaded group the group fields keep their defaults, and IsAdmin stays
            // false.
            if (user.Belrobex_Group != null)
            {
                userInfo.Group = user.Belrobex_Group.Group_Name;
                userInfo.IsAdmin = user.Belrobex_Group.Group_Admin;
                userInfo.GroupLoginMessage = user.Belrobex_Group.Group_LoginMessage;
                // The group's enabled flag is read through .Value only when a group message
                // exists; with no message it is reported as disabled.
                if (user.Belrobex_Group.Group_LoginMessage == null)
                {
                    userInfo.GroupLoginMessage_Enabled = false;
                }
                else
                {
                    userInfo.GroupLoginMessage_Enabled = user.Belrobex_Group.Group_LoginMessage_Enabled.Value;
                }
            }

            return userInfo;
        }

        /// <summary>
        /// Pings the callback channel of the caller and registers it as a static client
        /// </summary>
        /// <param name="guid">ID of the client</param>
        /// <param name="result">MethodResult</param>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                // Gets the callback channel of the current WCF call. Without one, the call returns
                // OK and registers nothing.
                IWCFUmServerCallback mCallback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFUmServerCallback>();
                if (mCallback != null)
                {
                    try
                    {
                        // The client is registered as a static notification target only if the
                        // ping callback returns without throwing.
                        mCallback.PingCallback();
                        NotificationHandler<IWCFUmServerCallback>.AddStaticClient(mCallback, guid);
                    }
                    catch (Exception ex)
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "PingCallback failed {0}", ex.ToString());
                        result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
        }

        /// <summary>
        /// Used by the redundancy manager as to stop the service when switching to standby mode.
        /// </summary>
        /// <param name="result">MethodResult</param>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Disposing");
            result = MethodResult.OK;

            // Disposes the thread manager through Dispose(true); later calls see IsDisposed and do
            // nothing.
            Dispose();

            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Disposed");
        }

        /// <summary>
        /// Updates and saves the key with the given value to the database.
        /// </summary>
        /// <param name="settingKey">To change (WriteEventLog)</param>
        /// <param name="value">New Value (true, false)</param>
        /// <param name="result">MethodResult</param>
        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // Only the exact, case-sensitive key "WriteEventLog" is handled; any other key is
            // ignored and returns OK.
            if (!settingKey.Equals("WriteEventLog"))
            {
                return;
            }
            // Convert.ToBoolean accepts "true" or "false" in any letter case and writes the flag
            // to the database and to WriteEventLog.
            SetWriteEventLogToDatabase(Convert.ToBoolean(value), out result);
        }

        /// <summary>
        /// retrieves the value of the provided key from the database.
        /// </summary>
        /// <param name="settingKey">setting (WriteEventLog)</param>
        /// <param name="result">MethodResult</param>
        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            // Unknown keys return an empty string with an OK result.
            if (!settingKey.Equals("WriteEventLog"))
            {
                return string.Empty;
            }
            // Reads the stored flag, which also refreshes WriteEventLog as a side effect, and
            // returns "True" or "False".
            bool bSettings = GetWriteEventLogFromDatabase(out result);
            return bSettings.ToString();
        }

        /// <summary>
        /// Switches the server to the provided ip/port. Only used by redundancy manager/switching functionality.
        /// </summary>
        /// <param name="componentId">Not used</param>
        /// <param name="ipAddress">Not used</param>
        /// <param name="port">Not used</param>
        /// <param name="result">Not used</param>
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            // Has no effect; returns an empty result.
            result = new MethodResult();
        }

        /// <summary>
        /// Check whether the componet has subscribers to its callback.dont need for UM
        /// </summary>
        /// <param name="result">MethodResult</param>
        public override void CheckWCFConnections(out MethodResult result)
        {
            // Has no effect; returns an empty result.
            result = new MethodResult();
        }

        /// <summary>
        /// Has no usage in the UserManager. Used to display internal information or alter internal parameters
        /// </summary>
        /// <param name="tracer">Tracer to use</param>
        /// <param name="parameters">Parameters to use</param>
        /// <returns>Result</returns>
        public override string Trace(string tracer, string parameters)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        #region IWCFUserManagementServer
        /// <summary>
        /// Adds a new user to the userbase. A callback gets called subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="userInfo">UserInfo of the new user to add</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void AddUser(UserInfo userInfo, Int32 groupId, Cookie cookie, out MethodResult result)
        {
            // Traces the names and the group id; the password is replaced by "xxx".
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddUser({0},{1},{2},xxx,{3})", userInfo.Name, userInfo.FirstName, userInfo.LastName, groupId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);
                // A failed lookup is taken to mean the name is free. A soft-deleted user also
                // frees the name, as the soft-delete comment in DeleteUser notes.
                var user = Database.GetUserByName(transactionId, userInfo.Name, ref result);
                if (!result.Success || user.User_Deleted_Ind == true)
                {
                    // Clears the lookup error so the insert below starts from a successful result.
                    result.Clear();

                    // The password is passed on exactly as the caller supplied it.
                    int newUserId = Database.InsertUser(
                        transactionId,
                        userInfo.Name,
                        userInfo.FirstName,
                        userInfo.LastName,
                        userInfo.Password,
                        userInfo.LoginMessage_Enabled,
                        userInfo.LoginMessage,
                        userInfo.Culture,
                        groupId,
                        userInfo.AuthenticationProvider,
                        ref result);

                    if (result.Success)
                    {
                        // Reads back the new row, so subscribers get stored values, including
                        // defaults set by the database.
                        var newUSer = Database.GetUserById(transactionId, newUserId, ref result);
                        NotificationHandler.UserAdded(UserInfoFromUser(newUSer));

                        // add user added log
                        MethodResult cookieResult = new MethodResult();
                        // The log event names the acting user taken from the caller's session.
                        // Without a known session, no event is written.
                        if (openUserSessions.ContainsKey(cookie.SessionId))
                        {
                            InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userAdded, false, userInfo.Name, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                        }
                    }
                }
                else
                {
                    // An active user with this name already exists; nothing is inserted.
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserAlreadyExists));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Does the same as UpdateUser but has the crucial difference of checking if the admin password is being modified.
        /// </summary>
        /// <param name="userInfo">The user info of the user to modify, including the new password.</param>
        /// <param name="userOldPassword">the previous password for the user(admin).</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void ModifyUser(UserInfo userInfo, string userOldPassword, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ModifyUser");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                var user = Database.GetUserById(transactionId, userInfo.UserId, ref result);
                if (result.Success)
                {
                    // The built-in admin account is matched by name. Changing its password also
                    // changes the server login and the stored repository password, so it needs the
                    // old password.
                    if (user.User_Name == "TXCare_Admin")
                    {
                        var temp = user.User_Name;
                        // The old password is compared with the stored encrypted repository
                        // password string, so the caller must pass the encrypted form, and the new
                        // password is expected encrypted as well.
                        if (userOldPassword == UR_DB_SETTINGS.EncryptedPassword)
                        {
                            Database.ChangeUserPassword(transactionId, userInfo.UserId, userOldPassword, userInfo.Password, ref result);

                            // try to change database password
                            Database.ChangeTxCareAdminPasswordOnServer(user.User_Name, Encryption.GetDecryptedPassword(userOldPassword), Encryption.GetDecryptedPassword(userInfo.Password), ref result);

                            // Registry and in-memory settings are changed only when both the
                            // user-table change and the server change succeeded.
                            if (result.Success)
                            {
                                // The new encrypted password is written to the registry, so later
                                // startups connect with it.
                                CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string>{
                                    {"UserRepositoryPassword", userInfo.Password}
                                });

                                UR_DB_SETTINGS.EncryptedPassword = userInfo.Password;
                                // A new access object is built after the stored password changes,
                                // so later calls in this service connect with the new credentials.
                                Database = new UserDbAccess();

                               // add user modified log
                                MethodResult cookieResult = new MethodResult();
                                if (openUserSessions.ContainsKey(cookie.SessionId))
                                {
                                    InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userPasswordChanged, false, temp, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                                }

                                // The profile fields are written only when the admin password
                                // change succeeded.
                                Database.ModifyUser(transactionId, userInfo.UserId, userInfo.FirstName, userInfo.LastName, userInfo.Password, userInfo.LoginMessage_Enabled, userInfo.LoginMessage, userInfo.Culture, userInfo.AuthenticationProvider, ref result);
                                NotificationHandler.UserModified(UserInfoFromUser(user));
                            }
                        }
                        else
                        {
                            // A wrong old password leaves both the profile and the password
                            // unchanged.
                            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidPassword));
                        }
                    }
                    else
                    {
                        // Other users are changed directly, with no old-password check in this
                        // method.
                        Database.ModifyUser(transactionId, userInfo.UserId, userInfo.FirstName, userInfo.LastName, userInfo.Password, userInfo.LoginMessage_Enabled, userInfo.LoginMessage, userInfo.Culture, userInfo.AuthenticationProvider, ref result);
                        NotificationHandler.UserModified(UserInfoFromUser(user));
                    }
                }
                else
                {
                    // The user id was not found; nothing is changed.
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownUser));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ModifyUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Modifies the ItemType (either group) with the given GroupId. This will change groups loginmessage and if it should be displayed or not
        /// A callback gets called subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="groupId">The ID of the group to modify.</param>
        /// <param name="loginMessageEnabled">if text should be displayed on login</param>
        /// <param name="loginMessage">Content to display</param>
        public override void ModifyGroup(int groupId, bool loginMessageEnabled, string loginMessage, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ModifyGroup");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                // Writes the group's login-message settings before the group row is read back for
                // its name.
                Database.ModifyGroup(transactionId, groupId, loginMessageEnabled, loginMessage, ref result);

                var group = Database.GetGroupById(transactionId, groupId, ref result);
                // The notification carries only the group name and the message fields, with no
                // user id, so subscribers can tell it is a group-wide change.
                UserInfo userinfo = new UserInfo();
                userinfo.Group = group.Group_Name;
                userinfo.LoginMessage_Enabled = loginMessageEnabled;
                userinfo.LoginMessage = loginMessage;

                NotificationHandler.UserModified(userinfo);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ModifyGroup finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Modifies the user with the given userName and password. Adds the user to the system if it doesn't exist
        /// </summary>
        /// <param name="userName">The name of the user.</param>
        /// <param name="userPassword">The new password.</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void AddOrModifyUser(string userName, string userPassword, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddOrModifyUser({0},xxx)", userName);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();

                int userId;
                // Uses its own result, so a failed lookup means "insert a new user" and is not
                // reported as an error.
                var user = Database.GetUserByName(transactionId, userName, ref localResult);
                if (!localResult.Success)
                {
                    // A new user gets empty name fields, no login message, and no group or
                    // provider id.
                    userId = Database.InsertUser(transactionId, userName, "", "", userPassword, false, "", "", default(int?), default(int?), ref result);
                }
                else
                {
                    userId = user.User_Id;
                }

                // Both paths end here, passing an empty old password and the new one for the user
                // id found or just inserted.
                Database.ChangeUserPassword(transactionId, userId, "", userPassword, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "AddOrModifyUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Get the password associated to the user.
        /// </summary>
        /// <param name="userName">Username which to get the password from.</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        /// <returns>The password of the user.</returns>
        public override string GetPassword(string userName, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetPassword({0})", userName);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            string password = "";

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);
                var user = Database.GetUserByName(transactionId, userName, ref result);
                if (result.Success)
                {
                    // Returns the stored value unchanged, without the GetDecryptedPassword call
                    // used elsewhere.
                    password = user.User_Password;
                }
                else
                {
                    // Replaces the lookup error with UnknownUser, so callers see a single error
                    // code.
                    result.Clear();
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownUser));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetPassword finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return password;
        }

        /// <summary>
        /// Deletes a user with the given user ID. A callback gets called subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="userId">The ID of the user to delete</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void DeleteUser(int userId, UserDeleteMode userDeleteMode, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "DeleteUser({0})", userId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var oldUsername = string.Empty;

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);
                var user = Database.GetUserById(transactionId, userId, ref result);
                // The group name is captured before deleting, because it is needed for the
                // notification afterwards.
                var group = user.Belrobex_Group.Group_Name;
                bool loggedin = false;
                // Deletion is refused while any session for this user is open, so an open session
                // never points to a removed row.
                foreach (UserInfo info in openUserSessions.Values)
                {
                    if (info.UserId == user.User_Id)
                    {
                        loggedin = true;
                        break;
                    }
                }

                if (loggedin == false)
                {
                    // The built-in admin account, matched by name, can never be deleted.
                    if (user.User_Name != "TXCare_Admin")
                    {
                        oldUsername = user.User_Name;
                        // Soft mode keeps the row but frees the name for reuse; Hard mode removes
                        // the row.
                        switch (userDeleteMode)
                        {
                            case UserDeleteMode.Soft:
                                Database.SoftDeleteUser(transactionId, userId, ref result); // soft delete - names are released for reuse
                                break;
                            case UserDeleteMode.Hard:
                                Database.DeleteUser(transactionId, userId, ref result); // hard delete
                                break;
                        }

                        if (result.Success)
                        {
                            //data needed for notification
                            var userInfo = UserInfoFromUser(user);
                            // Restores the group name captured before the delete.
                            userInfo.Group = group;// sets group name
                            NotificationHandler.UserDeleted(userInfo);

                            // add user deleted log
                            MethodResult cookieResult = new MethodResult();
                            // The acting user comes from the caller's session; without one, no
                            // event is logged.
                            if (openUserSessions.ContainsKey(cookie.SessionId))
                            {
                                InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userDeleted, false, oldUsername, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.CannotRemoveTXCareAdmin));
                    }
                }
                else
                {
                    // Reports which user is still logged in.
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.CannotRemoveUserThatIsLoggedIn, user.User_Name));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "DeleteUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Blocks the user with the given userId. A callback gets called subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="userId">The ID of the user to block</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void BlockUser(int userId, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "BlockUser({0})", userId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var blockedUsername = string.Empty;

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);
                var user = Database.GetUserById(transactionId, userId, ref result);

                // The built-in admin account cannot be blocked.
                if (user.User_Name != "TXCare_Admin")
                {
                    blockedUsername = user.User_Name;
                    // Open sessions of the blocked user stay in the map; the block takes effect at
                    // that user's next Authenticate.
                    Database.BlockUser(transactionId, userId, ref result);
                    if (result.Success)
                    {
                        NotificationHandler.UserModified(UserInfoFromUser(user));
                        // add user Suspended log
                        MethodResult cookieResult = new MethodResult();
                        if (openUserSessions.ContainsKey(cookie.SessionId))
                        {
                            InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userBlocked, false, blockedUsername, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.CannotBlockTXCareAdmin));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "BlockUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// UnBlockes the user with the given user ID. A callback gets called subsequently if the list of logged on users has changed.
        /// </summary>
        /// <param name="userId">The ID of the user to unblock</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void UnBlockUser(int userId, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "UnBlockUser({0})", userId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var blockedUsername = string.Empty;

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                var user = Database.GetUserById(transactionId, userId, ref result);
                // Captured for the log event written after a successful unblock.
                blockedUsername = user.User_Name;
                // The blocked state is cleared by this call on the database access object.
                Database.UnBlockUser(transactionId, userId, ref result);
                if (result.Success)
                {
                    NotificationHandler.UserModified(UserInfoFromUser(user));

                    // add user unsuspended log
                    MethodResult cookieResult = new MethodResult();
                    if (openUserSessions.ContainsKey(cookie.SessionId))
                    {
                        InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userDeBlocked, false, blockedUsername, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "UnBlockUser finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Sets a new password to the provided user ID
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="oldPassword">old password</param>
        /// <param name="password">new password</param>
        /// <param name="cookie">Credentials</param>
        public override void ChangePassword(int userId, string oldPassword, string password, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ChangePassword({0},xxx,xxx)", userId);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var username = string.Empty;

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                var user = Database.GetUserById(transactionId, userId, ref result);
                // The admin account follows the same path as in ModifyUser: its old password must
                // match the stored encrypted repository password before the user table, the server
                // login, the registry and the settings are updated.
                if (user.User_Name == "TXCare_Admin")
                {
                    username = user.User_Name;
                    if (oldPassword == UR_DB_SETTINGS.EncryptedPassword)
                    {
                        Database.ChangeUserPassword(transactionId, userId, oldPassword, password, ref result);

                        // try to change database password
                        Database.ChangeTxCareAdminPasswordOnServer(user.User_Name, Encryption.GetDecryptedPassword(oldPassword), Encryption.GetDecryptedPassword(password), ref result);

                        // Registry, in-memory settings and access object change only if both
                        // password changes succeeded.
                        if (result.Success)
                        {
                            CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string>{
                                {"UserRepositoryPassword", password}
                            });

                            UR_DB_SETTINGS.EncryptedPassword = password;
                            // Later calls in this service then connect with the new repository
                            // password.
                            Database = new UserDbAccess();

                            // add user modified log
                            MethodResult cookieResult = new MethodResult();
                            if (openUserSessions.ContainsKey(cookie.SessionId))
                            {
                                InternalAddLogEvent(transactionId, new WCFLogEvent(openUserSessions[cookie.SessionId].UserId, null, LogEventCode.userPasswordChanged, false, username, openUserSessions[cookie.SessionId].Name), ref cookieResult);
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidPassword));
                    }
                }
                else
                {
                    // For other users, checking the old password is left to ChangeUserPassword.
                    Database.ChangeUserPassword(transactionId, userId, oldPassword, password, ref result);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "ChangePassword finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns a dictionary of all user ordered by group
        /// </summary>
        public override Dictionary<Group, List<UserInfo>> GetAllUsersOrderedByGroup(out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetAllUsersOrderedByGroup()");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var orderedUsers = new Dictionary<Group, List<UserInfo>>();
            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                // Null when nothing is returned, in which case an empty dictionary is returned.
                var localUsers = Database.GetAllUsersOrderedByGroup(transactionId, ref result);
                if (localUsers != null)
                {
                    foreach (KeyValuePair<Belrobex_Group, List<Belrobex_User>> localUser in localUsers)
                    {
                        var lesUsers = new List<UserInfo>();
                        foreach (var user in localUser.Value)
                        {
                            // The built-in admin account is left out by name, but its group key is
                            // still added below, possibly with an empty user list.
                            if (user.User_Name != "TXCare_Admin")
                            {
                                //convert to UserInfo
                                var userInfo = UserInfoFromUser(user);
                                // The modify user dialog shows the password and sends it back.
                                userInfo.Password = Encryption.GetDecryptedPassword(user.User_Password);
                                // A user counts as logged on when any open session has the same
                                // user id.
                                userInfo.UserLoggedOn = false;
                                foreach (UserInfo info in openUserSessions.Values)
                                {
                                    if (info.UserId == userInfo.UserId)
                                    {
                                        userInfo.UserLoggedOn = true;
                                        break;
                                    }
                                }
                                lesUsers.Add(userInfo);
                            }
                        }

                        // A null enabled flag on the group is reported as false.
                        bool groupLoginMessageEnabled = false;
                        if (localUser.Key.Group_LoginMessage_Enabled.HasValue)
                        {
                            groupLoginMessageEnabled = localUser.Key.Group_LoginMessage_Enabled.Value;
                        }
                        var mGroup = new Group(localUser.Key.Group_Id, localUser.Key.Group_Name, groupLoginMessageEnabled, localUser.Key.Group_LoginMessage);
                        mGroup.IsAdminGroup = localUser.Key.Group_Admin;
                        orderedUsers.Add(mGroup, lesUsers);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }
            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetAllUsersOrderedByGroup finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return orderedUsers;
        }

        /// <summary>
        /// Checks if the user with the given userName exists and is logged in. This is to verify the user is logged on.
        /// </summary>
        public override bool CheckUserLogon(string userName, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "CheckUserLogon");
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            bool loggedin = false;
            // Compares names exactly and case-sensitively against the open sessions only; no
            // database call is made, and result is always OK.
            foreach (Guid sessionGuid in openUserSessions.Keys)
            {
                if (openUserSessions[sessionGuid].Name == userName)
                {
                    loggedin = true;
                    break;
                }
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "CheckUserLogon finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return loggedin;
        }


        /// <summary>
        /// Subscribe to service notifications by providing a messageprofile. REQUIRES USING NotifiactionHandler.
        /// </summary>
        /// <param name="profile">The contents of this callback, supply either all or selected elements of the NotificationProfile</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Subscribe({0})", profile);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // The profile decides which notifications the caller's channel receives from
                // NotificationHandler.
                NotificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Subscribe finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Unsubscribe from service notifications by providing a messageprofile. REQUIRES USING NotifiactionHandler.
        /// " To Unsubscribe your NotificationMask, must be a subset of subscribed mask.
        /// </summary>
        /// <param name="profile">The contents of this callback, supply either all or selected elements of the NotificationProfile</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Unsubscribe({0})", profile);
            var mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // The profile's mask is removed from the caller's subscription.
                NotificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Unsubscribe finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Adds a log event
        /// </summary>
        /// <param name="logEvent">The log event</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">MethodResult</param>
        /// <returns>The ID of the new log event</returns>
        public override long AddLogEvent(WCFLogEvent logEvent, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            var mStopwatch = Stopwatch.StartNew();

            int transactionId = -1;
            // Returned unchanged when the lock times out or the event is not stored, so
            // Int64.MaxValue means no event was added.
            long eventId = Int64.MaxValue;

            // Writing an event can trim the cache, so the write lock keeps both retrieve overloads
            // and GetTopEventId from reading it while it changes.
            if (lockUmServer.TryEnterWriteLock(DEFINES.LOCK_TIMEOUT))
            {
                try
                {
                    transactionId = CreateDatabaseTransaction(ref result);
                    eventId = InternalAddLogEvent(transactionId, logEvent, ref result);
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    MethodResult localResult = MethodResult.OK;
                    CloseDatabaseTransaction(transactionId, ref localResult);
                    // Released in finally, after the transaction has been committed or rolled
                    // back.
                    lockUmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "AddLogEvent (code {0}): {1}. Time = {2}", logEvent.EventCode, result, mStopwatch.ElapsedMilliseconds);

            return eventId;
        }
        /// <summary>
        /// Internal AddLogEvent
        /// </summary>
        /// <param name="logEvent">The log event</param>
        /// <returns>The ID of the new log event</returns>
        private long InternalAddLogEvent(int transactionId, WCFLogEvent logEvent, ref MethodResult result)
        {
            UserLogEvent newEvent = null;

            long eventID = Int64.MaxValue;

            // An earlier failure in the caller's result skips the whole write, so no event is
            // stored or cached after a failed step.
            if (result.Success)
            {
                newEvent = new UserLogEvent(logEvent);
                // Stores the event through Database in the caller's transaction.
                newEvent.Serialize(Database, transactionId, ref result);
            }

            if (result.Success && (newEvent != null))
            {
                // When WriteEventLog is on, the event is also traced as "timestamp,user name,event
                // text", with the name looked up by user id.
                if (this.WriteEventLog == true)
                {
                    string user = string.Empty;
                    if (logEvent.UserId.HasValue)
                    {
                        // A failed name lookup puts an error into the caller's result, but the
                        // event is still cached and announced below, with an empty user name.
                        var realUser = Database.GetUserById(transactionId, logEvent.UserId.Value, ref result);
                        if (result.Success)
                        {
                            user = realUser.User_Name;
                        }
                    }
                    Logging.Write(KnownTracer.EventLog, TracingLevel.Debug, "{0},{1},{2}", logEvent.TimeStamp, user, logEvent.ToString());
                }

                // add to cache and trim the cache list if necessary
                InsertEvent(newEvent, transactionId);

                // The id held by the event after it is stored is returned to the caller and is
                // used as the key for GetCacheIndexForEventId.
                eventID = newEvent.EventId;
                // Subscribers are notified only after the event is stored and cached.
                NotificationHandler.EventAdded(newEvent.EventData);
            }
            return eventID;
        }
        /// <summary>
        /// Insert a new log event in the list (replacing previous events, or clearing the list if necessary)
        /// </summary>
        /// <param name="newEvent">New event to add</param>
        private void InsertEvent(UserLogEvent newEvent, int transactionId)
        {
            // With CacheSize 5000, the 5001st event makes the count 5001 > 5000, so the first 100
            // entries are deleted from the database and the cache, leaving 4901.
            CachedEvents.Add(newEvent);
            if (CachedEvents.Count > CacheSize)
                ClearLogRange(0, CacheDecreaseStep, transactionId);
        }
        /// <summary>
        /// Retrieve a number of events with the specified offset
        /// </summary>
        /// <param name="numEvents">Number of events to return</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        /// <returns></returns>
        public override List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Stopwatch mStopwatch = Stopwatch.StartNew();

            List<WCFLogEvent> listEvents = new List<WCFLogEvent>();
            if (lockUmServer.TryEnterReadLock(DEFINES.LOCK_TIMEOUT))
            {
                try
                {
                    // The request is capped at CacheSize and then at the cache length.
                    if (numEvents > this.CacheSize)
                    {
                        Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "RetrieveLogRange({0}): number is larger than cache size. Trimming list to {1} items...", numEvents, CacheSize);
                        numEvents = CacheSize;
                    }
                    if (numEvents > CachedEvents.Count)
                        numEvents = CachedEvents.Count;
                    // Returns the newest numEvents entries, oldest first. For example, with 300
                    // cached events and a request for 50, indices 250 to 299 are returned; a
                    // negative count starts the loop past the end and returns an empty list.
                    for (Int32 i = CachedEvents.Count - numEvents; i < CachedEvents.Count; ++i)
                        listEvents.Add(CachedEvents[i].EventData);
                }
                catch (Exception ex)
                {
                    listEvents.Clear();
                    result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockUmServer.ExitReadLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "RetrieveLogRange ({0}): {1}. Time = {2}", numEvents, result, mStopwatch.ElapsedMilliseconds);
            return listEvents;
        }

        /// <summary>
        /// Retrieve a number of events starting from the provided start event id
        /// </summary>
        /// <param name="fromEventId">Event to start from (going back in time)</param>
        /// <param name="numEvents">Number of events to return</param>
        /// <param name="cookie">Credentials</param>
        /// <param name="result">MethodResult</param>
        /// <returns></returns>
        public override List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Stopwatch mStopwatch = Stopwatch.StartNew();

            List<WCFLogEvent> listEvents = new List<WCFLogEvent>(); 
            if (lockUmServer.TryEnterReadLock(DEFINES.LOCK_TIMEOUT))
            {
                try
                {
                    // Returns -1 when the id is not in the cache, for example after it has been
                    // trimmed.
                    Int32 index = this.GetCacheIndexForEventId(fromEventId);
                    if (index == -1)
                        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.logEventNotFound, fromEventId));
                    if (result.Success)
                    {
                        // Returns the found entry and those stored after it in the cache. For
                        // example, with 300 entries, index 280 and a request for 50, the count
                        // drops to 20 and indices 280 to 299 are returned.
                        if (numEvents > CachedEvents.Count - index)
                            numEvents = CachedEvents.Count - index;
                        for (Int32 i = 0; i < numEvents; ++i)
                            listEvents.Add(CachedEvents[index + i].EventData);
                    }
                }
                catch (Exception ex)
                {
                    listEvents.Clear();
                    result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockUmServer.ExitReadLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "RetrieveLogRange ({0}, {1}): {2}. Time = {3}", fromEventId, numEvents, result, mStopwatch.ElapsedMilliseconds);
            return listEvents;
        }


        public override long GetTopEventId(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Stopwatch mStopwatch = Stopwatch.StartNew();
         
            Int64 topEvent = -1;
            if (lockUmServer.TryEnterReadLock(DEFINES.LOCK_TIMEOUT))
            {
                try
                {
                    // The last entry holds the highest id, because the cache is filled in
                    // insertion order and sorted after loading. An empty cache gives -1.
                    if (CachedEvents.Count > 0)
                        topEvent = (Int64)(CachedEvents[CachedEvents.Count - 1].EventId);
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockUmServer.ExitReadLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "GetTopEventId (): {0}. Time = {1}", result, mStopwatch.ElapsedMilliseconds);
            return topEvent;
        }

        /// <summary>
        /// NOT USED
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void UseLocalUserManager(Cookie cookie, out MethodResult result)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// NOT USED
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void UseRemoteUserManager(string ipAddress, Cookie cookie, out MethodResult result)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Closes the user sessions.
        /// </summary>
        public void CloseOpenUserSessions()
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "CloseOpenUserSessions");
            // clear sessions
            this.openUserSessions.Clear();
            MethodResult result = new MethodResult();
            // Reloads settings and cached events; Deserialize also resets configUsersCount to 0,
            // matching the sessions cleared just above.
            Deserialize(ref result);
            // notify client of switchover 
            NotificationHandler.Switchover();

        }

        /// <summary>
        /// Starts a thread which checks open session
        /// </summary>
        private void StartCheckingSessions()
        {
            MethodResult result = new MethodResult();
            // Registers Run under the shared thread name, then starts it. Both calls must use the
            // same name.
            ThreadManager.CreateThread(CheckActiveUserSessionsThreadName, Run, ref result);
            ThreadManager.StartThread(CheckActiveUserSessionsThreadName, ref result, null);
        }

        /// <summary>
        /// Checks if user sessions are still alive, logs off users and notifies all subscribers.
        /// </summary>
        private void Run()
        {
            // Loops until the process ends. Each pass logs off sessions not marked alive since the
            // last pass and clears the flag on the rest, so a client must call KeepSessionAlive at
            // least once every 120 seconds. For example, a session cleared at t=30 with no
            // keep-alive is logged off at t=150.
            while (true)
            {
                foreach (var sessionGuid in openUserSessions.Keys)
                {
                    // Check if any sessions are still alive
                    if (!openUserSessions[sessionGuid].SessionAlive)
                    {
                        Cookie cookie = new Cookie() { SessionId = sessionGuid };
                        MethodResult result;
                        // Goes through the normal LogOff path, so the event is logged, subscribers
                        // are notified and the group-2 counter is lowered.
                        LogOff(cookie, out result);
                    }
                    else
                    {
                        // reset flag
                        openUserSessions[sessionGuid].SessionAlive = false;
                    }
                }
                //every 2 mins send a wcf callback to client ui to keep session alive
                NotificationHandler.TriggerKeepSessionAlive();

                // The 120-second pause sets both the keep-alive timeout and the rate of
                // TriggerKeepSessionAlive calls.
                Thread.Sleep(1000 * 120);
            }
        }

        #endregion
        #region Cache Helpers
        /// <summary>
        /// Get index of an event in the cache
        /// </summary>
        /// <param name="eventId">ID of the event</param>
        /// <returns>Index of the event in the cache, or -1</returns>
        private Int32 GetCacheIndexForEventId(Int64 eventId)
        {
            Int32 returnIndex = -1;

            if (CachedEvents.Count > 0)
            {
                // First guesses the position as the id's distance from the first cached id, which
                // is exact when ids have no gaps; for example, a first id of 1000 and a target of
                // 1042 give index 42.
                Int32 i = (Int32)(eventId - CachedEvents[0].EventId);    // quick-seek attempt

                // The guess is clamped into the valid range before any entry is read.
                if (i >= CachedEvents.Count)    // bounds fix
                    i = CachedEvents.Count - 1;
                if (i < 0)
                    i = 0;

                // Scans forward if the guessed entry's id is at or below the target, and backward
                // otherwise. For example, with ids [10, 12, 13] and target 11, the guess 1 holds
                // 12, the scan moves back to index 0, and 10 != 11 returns -1.
                if (CachedEvents[i].EventId <= eventId)
                {
                    for (; (i < CachedEvents.Count) &&
                             (CachedEvents[i].EventId < eventId); ++i) ;    // seek up to the wanted index
                }
                else
                {
                    for (; (i >= 0) &&
                             (CachedEvents[i].EventId > eventId); --i) ;    // seek back
                }

                // A match is reported only if the scan stopped on exactly the requested id.
                if (i >= 0 && i < CachedEvents.Count && CachedEvents[i].EventId == eventId)
                    returnIndex = i;
            }
            return returnIndex;
        }
        /// <summary>
        /// Clears the specified range in the cache (and in the database)
        /// </summary>
        /// <param name="start">Start of the range to remove</param>
        /// <param name="count">How many events to remove</param>
        private void ClearLogRange(Int32 start, Int32 count, Int32 transactionId = -1)
        {
            MethodResult result = MethodResult.OK;
            // Records whether this method opened the transaction, so it closes only a transaction
            // it owns.
            bool createTransaction = false;
            try
            {
                // The -1 passed during Deserialize makes the trim open its own transaction for the
                // deletes.
                if (transactionId == -1)
                {
                    createTransaction = true;
                    transactionId = CreateDatabaseTransaction(ref result);
                }
                if (result.Success)
                {
                    // GetRange makes a copy, so removing entries from CachedEvents inside the loop
                    // does not affect this iteration. The first failed delete stops the loop and
                    // leaves the rest in the cache.
                    foreach (var oldEvent in CachedEvents.GetRange(start, count))
                    {
                        oldEvent.Delete(Database, transactionId, ref result);
                        if (!result.Success)
                            break;
                        // Removed from the cache only after its database row was deleted, so the
                        // cache and the table stay matched.
                        CachedEvents.Remove(oldEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                if (createTransaction)
                    CloseDatabaseTransaction(transactionId, ref result);
            }
        }
        #endregion

        #region Database Helpers
        /// <summary>
        /// Creates a new transaction context for the database
        /// </summary>
        /// <param name="result">Result of the operation</param>
        /// <returns>Transaction ID</returns>
        private Int32 CreateDatabaseTransaction(ref MethodResult result)
        {
            // The returned id must be passed to CloseDatabaseTransaction, which commits or rolls
            // back and then destroys it.
            return Database.CreateTransactionContext(ref result);
        }

        /// <summary>
        /// Closes the specified database transaction
        /// </summary>
        /// <param name="transactionID">ID of the transaction to close</param>
        /// <param name="result">Result of the operation</param>
        private void CloseDatabaseTransaction(Int32 transactionID, ref MethodResult result)
        {
            MethodResult localResult = MethodResult.OK;
            // -1 means no transaction was created, so there is nothing to close.
            if (transactionID != -1)
            {
                // Commits when the caller's result is successful and rolls back otherwise. Commit
                // errors go into the caller's result; rollback and destroy errors are dropped.
                if (result.Success)
                    Database.CommitTransactionContext(transactionID, ref result);           // apply changes to database
                else
                    Database.RollbackTransactionContext(transactionID, ref localResult);    // cancel changes

                Database.DestroyTransactionContext(transactionID, ref localResult);
            }
        }
        /// <summary>
        /// Checks for any updates to the database, executes all required scripts to migrate the database to the required version
        /// </summary>
        private void UpdateDatabase()
        {
            bool scriptSuccess = true;

            // Without a connection string, migration is skipped.
            if (String.IsNullOrWhiteSpace(Database.ConnectionString))
                return;

            DbSettings dbSettings = DbSettings.FromConnectionString(Database.ConnectionString);

            string exeVersion = GetExeVersion();
            string databaseVersion = GetDatabaseVersion();

            AddToOutput("Checking version exe " + exeVersion + " against databaseversion " + databaseVersion);

            // Gets the migration scripts for the user database for the range between the stored
            // version and the assembly version.
            Dictionary<CustomVersion, DatabaseMigrationScript> scriptsFound = DatabaseMigration.GetMigrationsScripts(dbSettings, databaseVersion, exeVersion, DatabaseMigration.DatabaseType.User);

            // With no scripts to run, only the stored version number may need raising.
            if (scriptsFound.Count == 0) //no scripts found - upgrade to correct versionnumber in database
            {
                Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "No scripts found, checking version", databaseVersion, exeVersion);
                UpdateDatabaseVersionNumber(exeVersion, databaseVersion, dbSettings);
            }
            else //Upgrade script(s) exist. Start the upgrade
            {
                AddToOutput("Start User database migration");

                // Scripts run in the dictionary's enumeration order, each against a connection
                // string built from the same settings.
                foreach (KeyValuePair<CustomVersion, DatabaseMigrationScript> result in scriptsFound)
                {
                    AddToOutput(String.Format(" Start Migration script {0}: ", result.Value.FullPath));
                    var exceptionMessage = DatabaseMigration.ExecuteMigrationScript(result.Value, dbSettings.ToConnectionString());

                    if (String.IsNullOrEmpty(exceptionMessage))
                        AddToOutput("=> OK");
                    else
                    {
                        AddToOutput(String.Format("Execute script failed: error {0}", exceptionMessage));
                        scriptSuccess = false;
                        // The first failed script stops the run, and the later scripts are not
                        // attempted.
                        break;
                    }
                }

                AddToOutput("Database migration ended");

                // The stored version is raised only if every script succeeded, so a failed
                // migration is found again at the next startup.
                if (scriptSuccess)
                {
                    UpdateDatabaseVersionNumber(exeVersion, databaseVersion, dbSettings);
                }
            }
        }
        /// <summary>
        /// updates the database to the correct version after all sql script are executed
        /// </summary>
        /// <param name="dbSettings">database connection settings</param>
        /// <param name="databaseVersion">old database version</param>
        private void UpdateDatabaseVersionNumber(string exeVersion, string databaseVersion, DbSettings dbSettings)
        {
            // The stored version is only ever raised, never lowered, when the assembly version is
            // older.
            if (IsExeVersionHigher(exeVersion, databaseVersion) == true)
            {
                AddToOutput("Version of exe (" + exeVersion + ") is higher than the version of the database (" + databaseVersion + "). Updating DatabaseVersion");
                DatabaseMigration.UpdateDatabaseVersionNumber(exeVersion, dbSettings.ToConnectionString());
            }
            else
            {
                AddToOutput("Version of exe (" + exeVersion + ") is not higher than the version of the database (" + databaseVersion + "). No need to update the DatabaseVersion");
            }
        }
        /// <summary>
        /// Determines if the exe (value is higher than the one provided.
        /// </summary>
        /// <param name="exeVersion"></param>
        /// <param name="databaseVersion"></param>
        /// <returns></returns>
        private bool IsExeVersionHigher(string exeVersion, string databaseVersion)
        {
            CustomVersion currentDatabaseVersion = new CustomVersion(databaseVersion);
            CustomVersion exeCustomVersion = new CustomVersion(exeVersion);
            // Compared with CustomVersion's > operator, not as strings.
            return (exeCustomVersion > currentDatabaseVersion);
        }
        /// <summary>
        /// Helper function to log the message provided
        /// </summary>
        /// <param name="text">Text to print</param>
        private void AddToOutput(string text)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, text);
        }

        /// <summary>
        /// Retrieves the database version number from the database
        /// </summary>
        /// <returns>The database version</returns>
        private string GetDatabaseVersion()
        {
            var result = MethodResult.OK;

            // Read outside a transaction.
            var databaseVersion = Database.GetDatabaseVersion(-1, ref result);
            if (result.Success)
            {
                return databaseVersion;
            }

            // Returned when the read fails; this value is then passed on to the version comparison
            // and the script search.
            return String.Empty;
        }
        /// <summary>
        /// gets the current product version of the process (major.minor.build).
        /// </summary>
        /// <returns>The product version</returns>
        private string GetExeVersion()
        {
            var fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return fileVersion.ProductMajorPart + "." + fileVersion.ProductMinorPart + "." + fileVersion.ProductBuildPart;
        }
        /// <summary>
        /// retrieves the value for the write event log setting key
        /// </summary>
        private bool GetWriteEventLogFromDatabase(out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetWriteEventLogFromDatabase()");
            Stopwatch mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;
            // Stays false when the setting is missing or the read throws.
            bool writeEventLog = false;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();
                Belrobex_Setting writeEventLogSetting =
                    Database.GetBelrobexSetting(transactionId, WriteEventLogSettingName, ref localResult);
                if (localResult.Success)
                {
                    // Boolean.TryParse accepts "True" or "true"; any other text leaves the flag
                    // false.
                    Boolean.TryParse(writeEventLogSetting.Setting_Value, out writeEventLog);
                    this.WriteEventLog = writeEventLog;
                }
                else //error or value not present in db. Set to false
                {
                    // A missing setting or a failed read turns event tracing off.
                    this.WriteEventLog = false;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, "GetWriteEventLogFromDatabase error: " + ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }

            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "GetWriteEventLogFromDatabase finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
            return writeEventLog;
        }
        /// <summary>
        /// saves the value for the write event log setting key
        /// </summary>
        private void SetWriteEventLogToDatabase(bool writeEventLog, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetWriteEventLogFromDatabase()");
            Stopwatch mStopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);

                MethodResult localResult = new MethodResult();
                Belrobex_Setting setting = new Belrobex_Setting();
                setting.Setting_Key = WriteEventLogSettingName;
                // bool.ToString writes "True" or "False", which GetWriteEventLogFromDatabase
                // parses back.
                setting.Setting_Value = writeEventLog.ToString();

                Database.InsertUpdateBelrobexSetting(transactionId, setting, ref localResult);
                if (!localResult.Success)
                {
                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.SetMaxUserConfigFailed));
                }
                else
                {
                    // The in-memory flag changes only after the database write succeeds.
                    this.WriteEventLog = writeEventLog;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, "SetWriteEventLogFromDatabase error: " + ex.ToString()));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                CloseDatabaseTransaction(transactionId, ref localResult);
            }
            mStopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "SetWriteEventLogFromDatabase finished : result = {0} (time in method: {1})", result, mStopwatch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Deserializes the UserManager (connects to repository and retrieves information) from the database.
        /// </summary>
        /// <param name="result">Result of the deserialization</param>
        public void Deserialize(ref MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Deserialize");
            // Receives the parsed value; text that does not parse falls back to 1 below.
            int maxConfigUserValue = 0;

            Stopwatch stopwatch = Stopwatch.StartNew();

            // no transaction - might take time
            Database.RefreshDatabaseContext(-1, ref result);
            // The settings and the event cache are loaded only when the database context refresh
            // succeeded.
            if (result.Success)
            {
                // retrieve and cache the maxconfigusers value
                Belrobex_Setting maxConfigUserSetting = Database.GetBelrobexSetting(-1, MaxConfigUsersSettingName, ref result);
                if (result.Success)
                {
                    // For example, "3" caches a limit of 3, while "abc" caches 1.
                    if (Int32.TryParse(maxConfigUserSetting.Setting_Value, out maxConfigUserValue))
                    {
                        maxConfigUsers = maxConfigUserValue;
                    }
                    else
                    {
                        // setting value isnt valid
                        maxConfigUsers = 1;
                    }

                    // Reset together with the reload, so the counter starts from zero with no
                    // sessions counted.
                    configUsersCount = 0;
                    // retrieve event log
                    Dictionary<Belrobex_Logging, List<string>> logs = Database.GetLogs(-1, CacheSize, ref result);
                    // Cleared first, so a reload does not add the same events twice.
                    CachedEvents.Clear();
                    foreach (Belrobex_Logging logging in logs.Keys)
                    {
                        // Each stored row becomes a cached event with the row's id, address, code,
                        // parameters and original timestamp.
                        var parameters = logs[logging].ToArray();
                        var address = Address.FromString(logging.Log_LogAddress);
                        var wcfEvent = new WCFLogEvent(logging.Lnk_Belrobex_User, address, (LogEventCode)(logging.Log_LogCode), false, parameters);
                        wcfEvent.TimeStamp = logging.Log_TimeStamp;

                        var userLogEvent = new UserLogEvent(logging.Log_Id, wcfEvent);
                        // GetLogs is capped at CacheSize rows, so these inserts normally do not
                        // trim; if they do, the trim opens its own transaction.
                        InsertEvent(userLogEvent, -1); // no transaction - read only
                    }
                    // cached values are already sorted - but just to be 100% sure...
                    CachedEvents.Sort();
                }
                else
                {
                    // The settings read failed: the cause is traced, and GetMaxUserConfigFailed is
                    // added to the same result.
                    Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "Deserialization error: GetMaxUserConfigFailed " + result.ToMultiLineString());

                    result.AddErrorCode(new UMAMethodResult(UMAErrorCode.GetMaxUserConfigFailed));
                }
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Deserialization result: {0}. Time: {1}ms.", result, stopwatch.ElapsedMilliseconds);
        }


        #endregion
    }
}
