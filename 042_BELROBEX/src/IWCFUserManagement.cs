/*
 * Declares the WCF service contracts a client uses to reach the user-management server: signing in
 * and out, session upkeep, user, group and claim administration, a shared event log, component
 * settings, authentication-provider setup and a RADIUS reachability check. Apart from the RADIUS
 * ping, every operation reports its status through an out MethodResult, which WCF carries back in
 * the reply message alongside any return value. Authenticate returns the Cookie that most later
 * calls pass back, while a few calls take only a session Guid. IWCFUserManagement inherits Ping
 * and Stop from IWCFPingable.
 */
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
    /// <summary>
    /// The callback contract is the interface itself, so on a duplex channel the other side can be
    /// sent the same Trace request.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IWCFTracer))]
    public interface IWCFTracer
    {
        /// <summary>
        /// Not one-way, so the caller blocks until the string reply arrives.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        string Trace(string tracer, string parameters);
    }

    /// <summary>
    /// IWCFServer declares no operations, so this callback contract carries no callbacks.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IWCFServer))]
    public interface IWCFPingable
    {
        [OperationContract]
        void Ping(Guid guid, out MethodResult result);

        [OperationContract]
        void Stop(out MethodResult result);
    }

    [ServiceContract(CallbackContract = typeof(IWCFTracer))]
    public interface IWCFUserManagement : IWCFPingable
    {
        /// <summary>
        /// The default for checkForMaxConfig applies only to callers compiling against this
        /// interface; the value is still sent on every call.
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

        /// <summary>
        /// Takes a list of claims and returns a list of claims, keyed by the session Guid rather
        /// than a Cookie.
        /// </summary>
        [OperationContract]
        List<Claim> GetClaims(Guid sessionId, List<Claim> claims, out MethodResult result);

        [OperationContract]
        Claim GetClaim(Guid sessionId, Claim claim, out MethodResult result);

        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        long AddLogEvent(WCFLogEvent logEvent, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Both RetrieveLogRange overloads need distinct Name values because WCF operation names
        /// must be unique within a contract; otherwise the contract description cannot be built.
        /// </summary>
        [OperationContract(Name = "RetrieveLogRangeWithoutStart")]
        List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Same as above, but the range begins at fromEventId instead of having no given start.
        /// </summary>
        [OperationContract(Name = "RetrieveLogRangeWithStart")]
        List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result);

        [OperationContract]
        long GetTopEventId(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Keyed by session Guid, like GetUserInfo and GetClaims, so it can be called without the
        /// Cookie.
        /// </summary>
        [OperationContract]
        void KeepSessionAlive(Guid sessionId, out MethodResult result);

        [OperationContract]
        void UseLocalUserManager(Cookie cookie, out MethodResult result);

        [OperationContract]
        void UseRemoteUserManager(string ipAddress, Cookie cookie, out MethodResult result);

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

        /// <summary>
        /// The deletion mode is chosen by the UserDeleteMode enum at the end of this document.
        /// </summary>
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
        void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        [OperationContract]
        string GetComponentSetting(string settingKey, out MethodResult result);

        [OperationContract]
        void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        [OperationContract]
        void CheckWCFConnections(out MethodResult result);

        [OperationContract]
        List<AuthenticationProviderData> GetConfiguredAuthenticationProviders(Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetConfiguredAuthenticationProviders(List<AuthenticationProviderData> authenticationProviders, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AddConfiguredAuthenticationProvider(AuthenticationProviderData authenticationProvider, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RemoveConfiguredAuthenticationProvider(int authenticationProviderId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The only operation with no out MethodResult: C# async methods cannot have out
        /// parameters, so the result comes back only as the Task's bool.
        /// </summary>
        [OperationContract]
        Task<bool> PingRadiusServerAsync(string hostName, string sharedSecret, uint port, int socketTimeout);
    }

    /// <summary>
    /// Empty marker interface, so no server callback operations exist.
    /// </summary>
    public interface IWCFServer
    {
    }

    /// <summary>
    /// protobuf-net serializes these members by their numeric values, 0 and 1 from declaration
    /// order, so reordering them changes what is sent.
    /// </summary>
    [ProtoContract]
    public enum UserDeleteMode
    {
        LogicalDelete,
        PhysicalDelete
    }
}
