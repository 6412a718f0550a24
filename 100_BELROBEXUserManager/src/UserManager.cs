using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.UserDatabaseAccess;
using BELROBEX.UserManagement;

namespace BELROBEX.UserManager
{
    /// <summary>
    /// UserManager serves the WCF user-management contract and sends most calls to one of two
    /// backends: an in-process UserManagerImpl over the user database, or a WCF client for another
    /// user manager. The useRemote flag, set by UseLocalUserManager and UseRemoteUserManager, picks
    /// the backend through UM. Subscriptions, pings, server control and tracing go to the local
    /// instance whatever the flag says. Events from the remote client are forwarded into
    /// NotificationHandler.
    /// </summary>
    public class UserManager : WCFUserManagementServer, IDisposable
    {
        /// <summary>
        /// Null until InitRemoteUserManager first runs. Switching back to local does not dispose
        /// it, so a later switch to remote can reuse it if it still answers a ping.
        /// </summary>
        private WCFUserManagementClient remoteUserManager;
        
        /// <summary>
        /// Created with the object and disposed in Dispose(true). It receives every routed call
        /// while useRemote is false.
        /// </summary>
        private readonly IWCFUserManagement localUserManager = new UserManagerImpl(new UserDbAccess());
        /// <summary>
        /// Starts false, so calls go to the local backend until UseRemoteUserManager gets past
        /// InitRemoteUserManager without an exception.
        /// </summary>
        private bool useRemote;
        /// <summary>
        /// Sent with every Ping this instance makes. It is fixed for the instance's lifetime.
        /// </summary>
        private readonly Guid guid = Guid.NewGuid();

        
        public UserManager()
        {
            // The handler must exist before any remote event fires or Subscribe runs, because
            // those paths use it without a null check.
            NotificationHandler = new UmServerNoticicationHandlerCompositionChanges();
        }

        #region IDisposable
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing. With disposing false, only the
        /// flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            //Dispose IDisposable objects if called from Dispose.
            if (IsDisposed == false)
            {
                if (disposing)
                {
                    localUserManager.Dispose();
                    if (remoteUserManager != null)
                    {
                        // Drops the AllChanges subscription that InitRemoteUserManager made, using
                        // the same kind of trusted cookie, before the client is disposed. The
                        // unsubscribe result is discarded.
                        remoteUserManager.Unsubscribe(NotificationProfile.AllChanges, new Cookie(){IsTrusted = true}, out _);
                        remoteUserManager.Dispose();
                    }

                }
                IsDisposed = true;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Receives the forwarded remote events and the subscription changes of untrusted callers.
        /// The constructor sets it, and the internal setter lets code in the same assembly replace
        /// it.
        /// </summary>
        internal UmServerNoticicationHandlerCompositionChanges NotificationHandler { get; set; }

        /// <summary>
        /// Evaluated on every routed call, so a switch applies from the next call on. useRemote
        /// only becomes true after InitRemoteUserManager returns, so remoteUserManager is set
        /// whenever this picks it.
        /// </summary>
        private IWCFUserManagement UM => useRemote ? remoteUserManager : localUserManager;

        /// <summary>
        /// The cookie is not checked here. Exceptions are turned into an UnknownException entry in
        /// result instead of propagating. Calling this while already local only logs.
        /// </summary>
        public override void UseLocalUserManager(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "UseLocalUserManager()");
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // Open sessions of the local implementation are closed only when the mode actually
                // changes, so two calls in a row leave sessions alone.
                if (useRemote)
                {
                    useRemote = false;
                    Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "UseLocalUserManager: Set useRemote = False");
                    (localUserManager as UserManagerImpl)?.CloseOpenUserSessions();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "UseLocalUserManager finished : result = {0} (time in method: {1})", result, stopWatch.ElapsedMilliseconds);

        }

        /// <summary>
        /// The stored client endpoint named WCFUserManagementClientConfig gets the new host and is
        /// saved and refreshed before InitRemoteUserManager runs. The order matters because a new
        /// client is built from that named configuration.
        /// </summary>
        public override void UseRemoteUserManager(string ipAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "UseRemoteUserManager({0})", ipAddress);
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                EndPoint remoteEndpoint = AppConfig.Load().GetClientEndpoint("WCFUserManagementClientConfig");
                // Only the host is replaced; the port and all other endpoint settings come from
                // the loaded configuration.
                remoteEndpoint.AddressHost = ipAddress;
                var remoteEndpoints = new List<EndPoint> { remoteEndpoint };
                // Save writes the changed endpoint back to configuration, so the host persists
                // beyond this call.
                AppConfig.Load().UpdateClientEndpoints(remoteEndpoints).Save().RefreshClientEndPoints();

                InitRemoteUserManager();
                // Any exception from the configuration update or the connect happens before this
                // point, leaving useRemote and the local sessions unchanged.
                if (!useRemote)
                {
                    useRemote = true;
                    Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "UseRemoteUserManager: Set useRemote = True");
                    (localUserManager as UserManagerImpl)?.CloseOpenUserSessions();
                }
            }
            catch (Exception ex)
            {
                // The "not reachable" exception thrown by InitRemoteUserManager ends up here, with
                // its text in the UnknownException entry.
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UnknownException, ex.ToString()));
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "UseRemoteUserManager finished : result = {0} (time in method: {1})", result, stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Reuses an existing client if it still answers a ping; otherwise it disposes it and
        /// builds a new one. A new client is polled until a ping succeeds or 10000 ms pass. Each
        /// try is a ping followed by a 50 ms sleep, so pings that fail at once give roughly 200
        /// tries. Event handlers are attached once per new client. Every call ends by subscribing
        /// to all changes and asking the remote side to use its local user manager.
        /// </summary>
        private void InitRemoteUserManager()
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "InitRemoteUserManager");
            MethodResult result;
            if (remoteUserManager != null)
            {
                // A failed ping discards the old client, so the block below always starts from a
                // fresh client.
                remoteUserManager.Ping(guid, out result);
                if (!result.Success)
                {
                    remoteUserManager.Dispose();
                    remoteUserManager = null;
                }
            }
            if (remoteUserManager == null)
            {
                // Built from the endpoint configuration that UseRemoteUserManager has just saved.
                remoteUserManager = new WCFUserManagementClient("WCFUserManagementClientConfig");

                Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "Connecting remote user manager.");

                var connectTimer = System.Diagnostics.Stopwatch.StartNew();
                do
                {
                    remoteUserManager.Ping(guid, out result);
                    // The sleep also runs after a successful ping, which adds 50 ms to every new
                    // connection.
                    Thread.Sleep(50);
                } while (!result.Success && connectTimer.ElapsedMilliseconds < 10000);

                // Handlers are attached only to a freshly built client. A reused client keeps the
                // handlers from its first setup and never gets duplicates that would forward each
                // event twice.
                remoteUserManager.UserAddedEvent += RemoteUserManager_UserAddedEvent;
                remoteUserManager.UserDeletedEvent += RemoteUserManager_UserDeletedEvent;
                remoteUserManager.UserModifiedEvent += RemoteUserManager_UserModifiedEvent;
                remoteUserManager.UserLoggedOffEvent += RemoteUserManager_UserLoggedOffEvent;
                remoteUserManager.TriggerKeepSessionAliveEvent += RemoteUserManager_TriggerKeepSessionAliveEvent;
                remoteUserManager.SwitchoverEvent += RemoteUserManager_SwitchoverEvent;

                // A remote user manager that did not answer fails the switch; its client is kept with
                // its events, so the next call pings it again.
                if (!result.Success)
                {
                    throw new Exception("Remote user manager not reachable: " + result);
                }
            }

            // Runs on every call, including reuse, with trusted cookies and discarded results.
            // Asking the remote to use its local user manager keeps it from forwarding these calls
            // on to yet another manager.
            remoteUserManager.Subscribe(NotificationProfile.AllChanges, new Cookie() { IsTrusted = true }, out _);
            remoteUserManager.UseLocalUserManager(new Cookie() { IsTrusted = true }, out _);
            Logging.Write(KnownTracer.UserManager, TracingLevel.Information, "Connected remote user manager.");

        }

        /// <summary>
        /// Each remote event handler passes its arguments unchanged to NotificationHandler, so
        /// remote changes reach this instance's notification handling.
        /// </summary>
        private void RemoteUserManager_SwitchoverEvent()
        {
            NotificationHandler.Switchover();
        }

        private void RemoteUserManager_TriggerKeepSessionAliveEvent()
        {
            NotificationHandler.TriggerKeepSessionAlive();
        }

        private void RemoteUserManager_UserLoggedOffEvent(Guid sessionId, string userName)
        {
            NotificationHandler.UserLoggedOff(sessionId, userName);
        }

        private void RemoteUserManager_UserModifiedEvent(UserInfo userInfo)
        {
            NotificationHandler.UserModified(userInfo);
        }

        private void RemoteUserManager_UserDeletedEvent(UserInfo userInfo)
        {
            NotificationHandler.UserDeleted(userInfo);
        }

        private void RemoteUserManager_UserAddedEvent(UserInfo userInfo)
        {
            NotificationHandler.UserAdded(userInfo);
        }

        /// <summary>
        /// The routed members from here on forward their arguments to UM, and the result comes from
        /// whichever backend is active at the moment of the call.
        /// </summary>
        public override List<AuthenticationProviderData> GetConfiguredAuthenticationProviders(Cookie cookie, out MethodResult result)
        {
            return UM.GetConfiguredAuthenticationProviders(cookie, out result);
        }

        public override void SetConfiguredAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders, Cookie cookie, out MethodResult result)
        {
           UM.SetConfiguredAuthenticationProviders(authenticationProviders, cookie, out result);
        }

        public override void AddConfiguredAuthenticationProvider(AuthenticationProviderData authenticationProvider, Cookie cookie, out MethodResult result)
        {
           UM.AddConfiguredAuthenticationProvider(authenticationProvider, cookie, out result);
        }

        public override void RemoveConfiguredAuthenticationProvider(int authenticationProviderId, Cookie cookie, out MethodResult result)
        {
            UM.RemoveConfiguredAuthenticationProvider(authenticationProviderId, cookie, out result);
        }

        public override async Task<bool> PingRadiusServerAsync(string hostName, string sharedSecret, uint port, int socketTimeout)
        {
            // Awaiting here means exceptions from the backend task surface from this method's own
            // task.
            return await UM.PingRadiusServerAsync(hostName, sharedSecret, port, socketTimeout);
        }

        /// <summary>
        /// The default for checkForMaxConfig on an override is taken from the caller's static type,
        /// so it should stay equal to the base declaration.
        /// </summary>
        public override Cookie Authenticate(UserAuthenticationData userAuthenticationData, out MethodResult result, bool checkForMaxConfig = true)
        {
            return UM.Authenticate(userAuthenticationData, out result, checkForMaxConfig);
        }

        public override void LogOff(Cookie cookie, out MethodResult result)
        {
            UM.LogOff(cookie, out result);
        }

        public override List<UserInfo> GetUserInfoAllUsers(out MethodResult result)
        {
            return UM.GetUserInfoAllUsers(out result);
        }

        public override int GetMaxConfigUsers(out MethodResult result)
        {
            return UM.GetMaxConfigUsers(out result);
        }

        public override void SetMaxConfigUsers(int maxConfigUser, out MethodResult result)
        {
           UM.SetMaxConfigUsers(maxConfigUser, out result);
        }

        public override UserInfo GetUserInfo(Guid sessionId, out MethodResult result)
        {
            return UM.GetUserInfo(sessionId, out result);
        }

        public override List<Claim> GetClaims(Guid sessionId, List<Claim> claims, out MethodResult result)
        {
            return UM.GetClaims(sessionId, claims, out result);
        }

        public override Claim GetClaim(Guid sessionId, Claim claim, out MethodResult result)
        {
            return UM.GetClaim(sessionId, claim, out result);
        }

        public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Subscriptions are always registered on the local instance, never through UM, since
            // remote changes reach clients via NotificationHandler.
            localUserManager.Subscribe(profile, cookie, out result);
            // A null or untrusted cookie also changes the handler's subscription. Trusted cookies,
            // like the ones this class sends to a remote manager, skip that step.
            if (cookie == null || !cookie.IsTrusted)
            {
                NotificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);
            }
        }

        public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Mirrors Subscribe: the local instance always unsubscribes, and only null or
            // untrusted cookies change the handler.
            localUserManager.Unsubscribe(profile, cookie, out result);
            if (cookie == null || !cookie.IsTrusted)
            {
                NotificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
            }
        }

        public override long AddLogEvent(WCFLogEvent logEvent, Cookie cookie, out MethodResult result)
        {
            return UM.AddLogEvent(logEvent, cookie, out result);
        }

        public override List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result)
        {
            return UM.RetrieveLogRange(numEvents, cookie, out result);
        }

        public override List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result)
        {
            return UM.RetrieveLogRange(fromEventId, numEvents, cookie, out result);
        }

        public override long GetTopEventId(Cookie cookie, out MethodResult result)
        {
            return UM.GetTopEventId(cookie, out result);
        }

        public override void KeepSessionAlive(Guid sessionId, out MethodResult result)
        {
            // Routed through UM so the keep-alive reaches the same backend whose Authenticate
            // created the session.
            UM.KeepSessionAlive(sessionId, out result);
        }

        public override void AddUser(UserInfo userInfo, int groupId, Cookie cookie, out MethodResult result)
        {
            UM.AddUser(userInfo, groupId, cookie, out result);
        }

        public override void ModifyUser(UserInfo userInfo, string userOldPassword, Cookie cookie, out MethodResult result)
        {
            UM.ModifyUser(userInfo, userOldPassword, cookie, out result);
        }

        public override void ModifyGroup(int groupId, bool loginMessageEnabled, string loginMessage, Cookie cookie, out MethodResult result)
        {
            UM.ModifyGroup(groupId, loginMessageEnabled, loginMessage, cookie, out result);
        }

        public override void AddOrModifyUser(string userName, string userPassword, Cookie cookie, out MethodResult result)
        {
            UM.AddOrModifyUser(userName, userPassword, cookie, out result);
        }

        public override string GetPassword(string userName, Cookie cookie, out MethodResult result)
        {
            return UM.GetPassword(userName, cookie, out result);
        }

        public override void DeleteUser(int userId, UserDeleteMode userDeleteMode, Cookie cookie, out MethodResult result)
        {
            UM.DeleteUser(userId, userDeleteMode, cookie, out result);
        }

        public override void BlockUser(int userId, Cookie cookie, out MethodResult result)
        {
            UM.BlockUser(userId, cookie, out result);
        }

        public override void UnBlockUser(int userId, Cookie cookie, out MethodResult result)
        {
            UM.UnBlockUser(userId, cookie, out result);
        }

        public override void ChangePassword(int userId, string oldPassword, string password, Cookie cookie, out MethodResult result)
        {
            UM.ChangePassword(userId, oldPassword, password, cookie, out result);
        }

        public override Dictionary<Group, List<UserInfo>> GetAllUsersOrderedByGroup(out MethodResult result)
        {
            return UM.GetAllUsersOrderedByGroup(out result);
        }

        public override bool CheckUserLogon(string userName, out MethodResult result)
        {
            return UM.CheckUserLogon(userName, out result);
        }

        /// <summary>
        /// Ping, Stop, settings, switching and tracing bypass UM and always target the local
        /// instance. They describe this process regardless of useRemote.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            ((IWCFPingable)localUserManager).Ping(guid, out result);
        }

        public override void Stop(out MethodResult result)
        {
            ((IWCFServer)localUserManager).Stop(out result);
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            ((IWCFServer)localUserManager).UpdateComponentSetting(settingKey, value, out result);
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            return ((IWCFServer)localUserManager).GetComponentSetting(settingKey, out result);
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            ((IWCFServer)localUserManager).SwitchServer(componentId, ipAddress, port, out result);
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            ((IWCFServer)localUserManager).CheckWCFConnections(out result);
            // The remote client is checked whenever one exists, even while useRemote is false. Its
            // errors are appended to the local check's result.
            PingServer(remoteUserManager, "Remote_UM", ref result);
        }

        /// <summary>
        /// Does nothing for a null server. On a failed ping it logs which direction failed and
        /// retries once. Only a second failure adds its error codes to result. Example: first ping
        /// fails, retry succeeds, so result is unchanged and a "Restored" warning is logged.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            if (server != null)
            {
                server.Ping(guid, out MethodResult pingResult);
                if (!pingResult.Success)
                {
                    // This specific Wcf error selects the callback-direction message; every other
                    // failure is logged as a failure of outgoing communication.
                    if (pingResult.Contains(ErrorCode.ErrorDomain.Wcf, 13))
                    {
                        Logging.Write(KnownTracer.UserManager, TracingLevel.Warning, "Callback {0} => Local_UM failed", serverName);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.UserManager, TracingLevel.Warning, "Communication Local_UM => {0} failed", serverName);

                    }
                    pingResult.Clear();
                    // A single retry; there is no loop or delay before it.
                    server.Ping(guid, out pingResult);
                    if (pingResult.Success)
                    {
                        Logging.Write(KnownTracer.UserManager, TracingLevel.Warning, "Restored communication Local_UM => {0}", serverName);
                    }
                    else
                    {
                        result.AddErrorCode(pingResult.ErrorCodes);
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "Communication Local_UM => {0} OK", serverName);
                }
            }
        }

        public override string Trace(string tracer, string parameters)
        {
            // Tracing always runs in the local instance.
            return ((IWCFTracer)localUserManager).Trace(tracer, parameters);
        }
    }
}
