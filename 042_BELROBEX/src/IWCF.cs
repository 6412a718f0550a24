/*
 * Declares the WCF service contracts for server control, tracing and user management, plus the
 * duplex callback contract the user-management service uses to push notifications to clients.
 * IWCFUserManagement extends both IWCFTracer and IWCFServer, so one endpoint serves tracing,
 * component settings and all user, session, provider and log operations. Most operations report
 * their outcome through an out MethodResult, which WCF returns inside the reply message alongside
 * any return value. The callbacks are one-way, so the service does not wait on clients while
 * raising them.
 */
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.IWCF;
using BELROBEX.UserManagement;
using BELROBEX.UserManagement.BE;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace BELROBEX
{
    /// <summary>
    /// Sessions are used when the binding supports them but are not required; because a callback
    /// contract is declared, callbacks reach clients only over a duplex binding.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
	public interface IWCFServer : IWCFPingable
	{
		[OperationContract()]
		void Stop(out MethodResult result);

		/// <summary>
		/// Settings are addressed by a string key and written as a string value, so callers pass
		/// typed values as text.
		/// </summary>
		[OperationContract()]
		void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        [OperationContract()]
        string GetComponentSetting(string settingKey, out MethodResult result);

        [OperationContract()]
        void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        [OperationContract()]
        void CheckWCFConnections(out MethodResult result);
    }

    [System.ServiceModel.ServiceContractAttribute(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFTracer : IWCFPingable
    {
        /// <summary>
        /// Takes the tracer name and its parameters as plain strings and returns text; unlike the
        /// server operations it has no out MethodResult, so callers get no separate status.
        /// </summary>
        [OperationContract()]
        string Trace(string tracer, string parameters);
    }

    /// <summary>
    /// Every member is one-way and returns void, as WCF requires for one-way operations; it extends
    /// IWCFPingCallback because the callback contract of a derived service contract must extend the
    /// callback contracts of its base contracts.
    /// </summary>
    public interface IWCFUmServerCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void EventAdded(WCFLogEvent eventData);

        [OperationContract(IsOneWay = true)]
        void UserAdded(UserInfo userInfo);

        [OperationContract(IsOneWay = true)]
        void UserDeleted(UserInfo userInfo);

        [OperationContract(IsOneWay = true)]
        void UserModified(UserInfo userInfo);

        [OperationContract(IsOneWay = true)]
        void UserLoggedOff(Guid sessionId, string userName);

        [OperationContract(IsOneWay = true)]
        void TriggerKeepSessionAlive();

        [OperationContract(IsOneWay = true)]
        void Switchover();

    }


    /// <summary>
    /// Replaces the inherited ping callback with IWCFUmServerCallback, so clients of this contract
    /// must implement the user, log and switchover notifications as well as ping.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFUmServerCallback))]
    public interface IWCFUserManagement : IWCFTracer, IWCFServer
    {
        /// <summary>
        /// Has no OperationContract, so WCF does not expose it; only in-process holders of the
        /// interface can call it.
        /// </summary>
        void Dispose();

        [OperationContract]
        List<AuthenticationProviderData> GetConfiguredAuthenticationProviders(Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetConfiguredAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AddConfiguredAuthenticationProvider(AuthenticationProviderData authenticationProvider, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RemoveConfiguredAuthenticationProvider(int authenticationProviderId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Task-based asynchronous operation, which WCF names without the Async suffix on the wire;
        /// it takes no Cookie and has no out MethodResult.
        /// </summary>
        [OperationContract]
        Task<bool> PingRadiusServerAsync(string hostName, string sharedSecret, uint port, int socketTimeout);

        /// <summary>
        /// The default for checkForMaxConfig applies only to C# callers of this interface; it is
        /// not part of the WCF message contract, so generated clients may need to pass it
        /// explicitly.
        /// </summary>
        [OperationContract]
        Cookie Authenticate(UserAuthenticationData userAuthenticationData, out MethodResult result, bool checkForMaxConfig = true);

        [OperationContract]
        void LogOff(Cookie cookie, out MethodResult result);

        [OperationContract]
        List<UserInfo> GetUserInfoAllUsers(out MethodResult result);

        [OperationContract]
        int GetMaxConfigUsers(out MethodResult result);

        [OperationContract]
        void SetMaxConfigUsers(int maxConfigUser, out MethodResult result);

        [OperationContract]
        UserInfo GetUserInfo(Guid sessionId, out MethodResult result);

        [OperationContract]
        List<Claim> GetClaims(Guid sessionId, List<Claim> claims, out MethodResult result);

        [OperationContract]
        Claim GetClaim(Guid sessionId, Claim claim, out MethodResult result);

        [OperationContract]
        void KeepSessionAlive(Guid sessionId, out MethodResult result);

        [OperationContract]
        void AddUser(UserInfo userInfo, int groupId, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ModifyUser(UserInfo userInfo, string userOldPassword, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ModifyGroup(int groupId, bool loginMessageEnabled, string loginMessage, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AddOrModifyUser(string userName, string userPassword, Cookie cookie, out MethodResult result);

        [OperationContract]
        string GetPassword(string userName, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteUser(int userId, UserDeleteMode userDeleteMode, Cookie cookie, out MethodResult result);

        [OperationContract]
        void BlockUser(int userId, Cookie cookie, out MethodResult result);

        [OperationContract]
        void UnBlockUser(int userId, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ChangePassword(int userId, string oldPassword, string password, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Group, List<UserInfo>> GetAllUsersOrderedByGroup(out MethodResult result);

        [OperationContract]
        bool CheckUserLogon(string userName, out MethodResult result);

        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        long AddLogEvent(WCFLogEvent logEvent, Cookie cookie, out MethodResult result);

        /// <summary>
        /// WCF cannot expose two operations with one name, so each RetrieveLogRange overload gets
        /// its own wire name; this one has no start id, and the next adds fromEventId.
        /// </summary>
        [OperationContract(Name = "RetrieveLogRangeWithoutStart")]
        List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result);

        [OperationContract(Name = "RetrieveLogRangeWithStart")]
        List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result);

        [OperationContract]
        long GetTopEventId(Cookie cookie, out MethodResult result);

        [OperationContract]
        void UseLocalUserManager(Cookie cookie, out MethodResult result);

        [OperationContract]
        void UseRemoteUserManager(string ipAddress, Cookie cookie, out MethodResult result);
    }
}
