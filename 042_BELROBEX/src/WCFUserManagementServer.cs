using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.UserManagement;
using ProtoBuf;

namespace BELROBEX
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFUserManagementServer : IWCFUserManagement, IWCFTracer, IWCFPingable, IWCFServer
    {
        public abstract void Dispose();
        public abstract List<AuthenticationProviderData> GetConfiguredAuthenticationProviders(Cookie cookie, out MethodResult result);
        public abstract void SetConfiguredAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders, Cookie cookie, out MethodResult result);
        public abstract void AddConfiguredAuthenticationProvider(AuthenticationProviderData authenticationProvider, Cookie cookie, out MethodResult result);
        public abstract void RemoveConfiguredAuthenticationProvider(int authenticationProviderId, Cookie cookie, out MethodResult result);
        public abstract Task<bool> PingRadiusServerAsync(string hostName, string sharedSecret, uint port, int socketTimeout);
        public abstract Cookie Authenticate(UserAuthenticationData userAuthenticationData, out MethodResult result, bool checkForMaxConfig = true);
        public abstract void LogOff(Cookie cookie, out MethodResult result);
        public abstract List<UserInfo> GetUserInfoAllUsers(out MethodResult result);
        public abstract int GetMaxConfigUsers(out MethodResult result);
        public abstract void SetMaxConfigUsers(int maxConfigUser, out MethodResult result);
        public abstract UserInfo GetUserInfo(Guid sessionId, out MethodResult result);
        public abstract List<Claim> GetClaims(Guid sessionId, List<Claim> claims, out MethodResult result);
        public abstract Claim GetClaim(Guid sessionId, Claim claim, out MethodResult result);
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract long AddLogEvent(WCFLogEvent logEvent, Cookie cookie, out MethodResult result);
        public abstract List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result);
        public abstract List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result);
        public abstract long GetTopEventId(Cookie cookie, out MethodResult result);
        public abstract void KeepSessionAlive(Guid sessionId, out MethodResult result);
        public abstract void UseLocalUserManager(Cookie cookie, out MethodResult result);
        public abstract void UseRemoteUserManager(string ipAddress, Cookie cookie, out MethodResult result);
        public abstract void AddUser(UserInfo userInfo, int groupId, Cookie cookie, out MethodResult result);
        public abstract void ModifyUser(UserInfo userInfo, string userOldPassword, Cookie cookie, out MethodResult result);
        public abstract void ModifyGroup(int groupId, bool loginMessageEnabled, string loginMessage, Cookie cookie, out MethodResult result);
        public abstract void AddOrModifyUser(string userName, string userPassword, Cookie cookie, out MethodResult result);
        public abstract string GetPassword(string userName, Cookie cookie, out MethodResult result);
        public abstract void DeleteUser(int userId, UserDeleteMode userDeleteMode, Cookie cookie, out MethodResult result);
        public abstract void BlockUser(int userId, Cookie cookie, out MethodResult result);
        public abstract void UnBlockUser(int userId, Cookie cookie, out MethodResult result);
        public abstract void ChangePassword(int userId, string oldPassword, string password, Cookie cookie, out MethodResult result);
        public abstract Dictionary<Group, List<UserInfo>> GetAllUsersOrderedByGroup(out MethodResult result);
        public abstract bool CheckUserLogon(string userName, out MethodResult result);
        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract string Trace(string tracer, string parameters);
    }
}
