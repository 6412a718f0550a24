/*
 * Declares the WCF contract for configuring user management: groups and their rights, users and
 * their group membership, which nodes and ports each group covers, and export to a destination
 * database given by server, database and credentials. Every remote operation takes the caller's
 * session id first and reports its outcome through an out MethodResult that WCF returns in the
 * reply. Insert and save operations return an int, and rights, ports and membership change one
 * item at a time or, for rights and ports, also by list.
 */
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.Common.Model;
using BELROBEX.IWCF;
using BELROBEX.UserManagement;
using BELROBEX.UserManagement.BE;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace BELROBEX.UserManagement.BE
{
    /// <summary>
    /// Shares the ping callback and sessions-allowed setting of the other server contracts, and
    /// inherits tracing and server control from IWCFTracer and IWCFServer.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFUserManagementConfigurator : IWCFTracer, IWCFServer
	{
		/// <summary>
		/// Returns Right objects for a group, whereas GetRightsOfGroup returns the group's
		/// StaticPrivileges codes.
		/// </summary>
		[OperationContract]
		List<Right> GetRights(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        NetworkElementData GetAllClaimables(Guid sessionId, out MethodResult result);

        /// <summary>
        /// Saves the group together with its full rights list in one call and returns an int.
        /// </summary>
        [OperationContract]
        int SaveGroup(Guid sessionId, Group groupToSave, List<Right> rightsOfGroup, out MethodResult result);

        /// <summary>
        /// The destination connection is given as separate strings, including the password, all
        /// carried in the request message.
        /// </summary>
        [OperationContract]
        void ExportUserManagementToDestinationDatabase(Guid sessionId, string server, string database, string user, string password, string authentication, out MethodResult result);

        /// <summary>
        /// Lacks OperationContract, so WCF does not expose it to remote clients.
        /// </summary>
        void Dispose();

        [OperationContract]
        List<User> GetAllUsers(Guid sessionId, out MethodResult result);

        [OperationContract]
        int InsertUser(Guid sessionId, User user, out MethodResult result);

        [OperationContract]
        void UpdateUser(Guid sessionId, User user, out MethodResult result);

        /// <summary>
        /// Deletes by user id only; unlike IWCFUserManagement.DeleteUser it takes no delete mode
        /// and no Cookie.
        /// </summary>
        [OperationContract]
        void DeleteUser(Guid sessionId, int userId, out MethodResult result);

        [OperationContract]
        List<Group> GetAllGroups(Guid sessionId, out MethodResult result);

        [OperationContract]
        Group GetAdministratorGroup(Guid sessionId, out MethodResult result);

        [OperationContract]
        int InsertGroup(Guid sessionId, Group group, out MethodResult result);

        [OperationContract]
        void UpdateGroup(Guid sessionId, Group group, out MethodResult result);

        [OperationContract]
        void DeleteGroup(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        List<StaticPrivileges> GetRightsOfGroup(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        void AddRightToGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result);

        /// <summary>
        /// List form of AddRightToGroup; the same single-item and list pairing exists for removing
        /// rights and for adding and removing ports.
        /// </summary>
        [OperationContract]
        void AddRightsToGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes, out MethodResult result);

        [OperationContract]
        void RemoveRightFromGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result);

        [OperationContract]
        void RemoveRightsFromGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes, out MethodResult result);

        [OperationContract]
        List<User> GetUsersInGroup(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        Group GetGroupOfUser(Guid sessionId, int userId, out MethodResult result);

        [OperationContract]
        void AddUserToGroup(Guid sessionId, int groupId, int userId, out MethodResult result);

        [OperationContract]
        void RemoveUserFromGroup(Guid sessionId, int groupId, int userId, out MethodResult result);

        [OperationContract]
        List<Node> GetAllNodes(Guid sessionId, out MethodResult result);

        [OperationContract]
        List<Node> GetNodesOfGroup(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        void AddNodeToGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result);

        [OperationContract]
        void RemoveNodeFromGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result);

        [OperationContract]
        List<Port> GetPortsOfGroup(Guid sessionId, int groupId, out MethodResult result);

        [OperationContract]
        void AddPortToGroup(Guid sessionId, int groupId, int portId, out MethodResult result);

        [OperationContract]
        void AddPortsToGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result);

        [OperationContract]
        void RemovePortFromGroup(Guid sessionId, int groupId, int portId, out MethodResult result);

        [OperationContract]
        void RemovePortsFromGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result);

        /// <summary>
        /// Looks up ports by node id, independent of any group.
        /// </summary>
        [OperationContract]
        List<Port> GetPortsOfNode(Guid sessionId, int nodeId, out MethodResult result);

        /// <summary>
        /// Maps a user name to its int id, the form the user operations here take.
        /// </summary>
        [OperationContract]
        int GetUserIdByName(Guid sessionId, string userName, out MethodResult result);
    }
}
