namespace BELROBEX.UserManagement.BE
{
    using System;
    using System.Collections.Generic;
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.Common.Security;

    /// <summary>
    /// This class implements a client for the WCF User Management Configurator interface.
    /// </summary>
    [System.ServiceModel.CallbackBehavior(ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class WCFUserManagementConfiguratorClient : WCFClient<IWCFUserManagementConfigurator>,
                                         IWCFUserManagementConfigurator,
                                         IWCFTracer,
                                         IWCFPingable,
                                         IWCFServer,
                                         IWCFPingCallback
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WCFUserManagementConfiguratorClient"/> class.
        /// </summary>
        /// <param name="endpointName">The endpoint name, given in the client configuration.</param>
        public WCFUserManagementConfiguratorClient(string endpointName)
          : base(endpointName, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WCFUserManagementConfiguratorClient"/> class.
        /// </summary>
        /// <param name="client">The parent client.</param>
        public WCFUserManagementConfiguratorClient(WCFUserManagementConfiguratorClient client)
          : base(client)
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="WCFUserManagementConfiguratorClient"/> class.
        /// </summary>
        ~WCFUserManagementConfiguratorClient()
        {
            // Only the base class's Dispose(bool) runs here; false is passed because the finalizer
            // runs during collection and must not touch other managed objects.
            this.Dispose(false);
        }

        /// <summary>
        /// Gets all users of the system.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all users of the system.</returns>
        public List<User> GetAllUsers(Guid sessionId, out MethodResult result)
        {
            // The out parameter must be set before the try so the catch block can add an error
            // code to it. If the remote call throws, result still holds this value, and the
            // communication error is added to it.
            result = MethodResult.OK;
            try
            {
                // Every call connects first, so a connection closed by an earlier failure is set
                // up again before the proxy is used.
                this.Connect();
                // On success, the server's own result replaces the one set above, and its list is
                // returned as received.
                return this.Client.GetAllUsers(sessionId, out result);
            }
            catch (Exception e)
            {
                // The connection is closed after any exception, whether from Connect or from the
                // remote call. This keeps a broken connection from being used by later calls,
                // since each call goes through Connect again.
                this.CloseConnection();
                // Only the exception message is kept, under the method's name. The caller sees a
                // communication error in result rather than an exception.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetAllUsers", e.Message));
                // A null list means the call failed. Callers must check result and not treat null
                // as an empty list of users.
                return null;
            }
        }

        /// <summary>
        /// Gets the user identifier for specific username.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The user's ID or -1 if no such user exists in database.</returns>
        public int GetUserIdByName(Guid sessionId, string userName, out MethodResult result)
        {
            // Set before the try so the catch block always has a result to add the error to.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetUserIdByName(sessionId, userName, out result);
            }
            catch (Exception e)
            {
                // Closed on any failure so the next call starts again through Connect.
                this.CloseConnection();

                // The message is kept under the method name so the caller can tell a communication
                // failure from a missing user.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetUserIdByName", e.Message));
            }

            // Only reached after a failure, and it returns the same -1 the server uses for "no
            // such user". Only result tells the two apart, so callers must check it before reading
            // -1 as "not found".
            return -1;
        }

        /// <summary>
        /// Inserts a user into the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="user">The user to be inserted.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The generated user-ID.</returns>
        public int InsertUser(Guid sessionId, User user, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.InsertUser(sessionId, user, out result);
            }
            catch (Exception e)
            {
                // Closed on any failure so the next call starts again through Connect.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "InsertUser", e.Message));
            }

            // -1 is never a generated ID here, and stands for "nothing inserted". The user may or
            // may not have been stored if the failure came after the server received the call.
            return -1;
        }

        /// <summary>
        /// Updates the specified user in the database (user ID must be set!).
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="user">The user to be updated.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void UpdateUser(Guid sessionId, User user, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // There is no return value, so result is the only sign of success.
                this.Client.UpdateUser(sessionId, user, out result);
            }
            catch (Exception e)
            {
                // A failure here does not tell whether the server applied the update before the
                // connection broke.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "UpdateUser", e.Message));
            }
        }

        /// <summary>
        /// Deletes the user with the specified user-ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void DeleteUser(Guid sessionId, int userId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.DeleteUser(sessionId, userId, out result);
            }
            catch (Exception e)
            {
                // As with the update, a communication error does not prove the user still exists.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "DeleteUser", e.Message));
            }
        }

        /// <summary>
        /// Gets a list of all groups.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all groups.</returns>
        public List<Group> GetAllGroups(Guid sessionId, out MethodResult result)
        {
            // Same pattern as GetAllUsers: on failure the list is null and result carries the
            // error.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetAllGroups(sessionId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetAllGroups", e.Message));
                // Null rather than an empty list, so a failed call cannot be mistaken for "no
                // groups".
                return null;
            }
        }
        
        /// <summary>
        /// Gets the administrator group of the project.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The administrator group.</returns>
        public Group GetAdministratorGroup(Guid sessionId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetAdministratorGroup(sessionId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetAdministratorGroup", e.Message));
                // Null means the administrator group could not be fetched, not that none exists.
                // Check result first.
                return null;
            }
        }


        /// <summary>
        /// Inserts a group into database <para />
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="group">The group.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The generated group-ID.</returns>
        public int InsertGroup(Guid sessionId, Group group, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.InsertGroup(sessionId, group, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "InsertGroup", e.Message));
                // Returned from inside the catch, unlike InsertUser, but with the same meaning: -1
                // means no ID was received.
                return -1;
            }
        }
        
        /// <summary>
        /// Updates the specified group in database (group ID must be set!).
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="group">The group.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void UpdateGroup(Guid sessionId, Group group, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.UpdateGroup(sessionId, group, out result);
            }
            catch (Exception e)
            {
                // Closed on any failure so the next call starts again through Connect.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "UpdateGroup", e.Message));
            }
        }

        /// <summary>
        /// Deletes the group with the specified group-ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void DeleteGroup(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.DeleteGroup(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                // Closed on any failure so the next call starts again through Connect.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "DeleteGroup", e.Message));
            }
        }

        /// <summary>
        /// Gets a list of all nodes.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all nodes.</returns>
        public List<Node> GetAllNodes(Guid sessionId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetAllNodes(sessionId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetAllNodes", e.Message));
                // Null on failure; an empty list can only come from the server.
                return null;
            }
        }
        
        /// <summary>
        /// Gets all rights of the specified group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The list of rights for the group</returns>
        public List<StaticPrivileges> GetRightsOfGroup(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetRightsOfGroup(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetRightsOfGroup", e.Message));
                // Null on failure, so "the group has no rights" is never confused with "the rights
                // could not be read".
                return null;
            }
        }

        /// <summary>
        /// Adds a right to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCode">The right Code be added.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddRightToGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.AddRightToGroup(sessionId, groupId, rightCode, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddRightToGroup", e.Message));
            }
        }


        /// <summary>
        /// Adds rights to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCodes"> list of right codes.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddRightsToGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes,out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // The whole list goes in one remote call. If that call fails, result holds a
                // single error for the batch, not one per right.
                this.Client.AddRightsToGroup(sessionId, groupId, rightCodes, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddRightsToGroup", e.Message));
            }
        }


        /// <summary>
        /// Removes a right from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCode">The right code to be removed.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemoveRightFromGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.RemoveRightFromGroup(sessionId, groupId, rightCode, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemoveRightFromGroup", e.Message));
            }
        }

        /// <summary>
        /// Removes rights from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCodes">The right codes to be removed.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemoveRightsFromGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes,out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // One remote call for the whole list. A failure gives a single error and does not
                // say which rights, if any, were removed.
                this.Client.RemoveRightsFromGroup(sessionId, groupId, rightCodes, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemoveRightsFromGroup", e.Message));
            }
        }


        /// <summary>
        /// Gets all users in a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of users in group.</returns>
        public List<User> GetUsersInGroup(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetUsersInGroup(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetUsersInGroup", e.Message));
                // Null on failure, kept apart from an empty group.
                return null;
            }
        }

        /// <summary>
        /// Gets the group a user is member of.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The group the user is member of.</returns>
        public Group GetGroupOfUser(Guid sessionId, int userId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetGroupOfUser(sessionId, userId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetGroupOfUser", e.Message));
                // Null on failure. The caller must check result to tell this from a user without a
                // group.
                return null;
            }
        }

        /// <summary>
        /// Adds a user to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddUserToGroup(Guid sessionId, int groupId, int userId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.AddUserToGroup(sessionId, groupId, userId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddUserToGroup", e.Message));
            }
        }

        /// <summary>
        /// Removes a user from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemoveUserFromGroup(Guid sessionId, int groupId, int userId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.RemoveUserFromGroup(sessionId, groupId, userId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemoveUserFromGroup", e.Message));
            }
        }

        /// <summary>
        /// Gets all nodes in a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of nodes in group.</returns>
        public List<Node> GetNodesOfGroup(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetNodesOfGroup(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetNodesOfGroup", e.Message));
                // Null on failure rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// Adds a node to a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddNodeToGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.AddNodeToGroup(sessionId, groupId, nodeId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddNodeToGroup", e.Message));
            }
        }

        /// <summary>
        /// Removes a node from a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemoveNodeFromGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.RemoveNodeFromGroup(sessionId, groupId, nodeId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemoveNodeFromGroup", e.Message));
            }
        }
              
        /// <summary>
        /// Gets all ports of a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The Group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of ports of a group.</returns>
        public List<Port> GetPortsOfGroup(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetPortsOfGroup(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetPortsOfGroup", e.Message));
                // Null on failure rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// Adds a port to a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portId">The port ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddPortToGroup(Guid sessionId, int groupId, int portId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.AddPortToGroup(sessionId, groupId, portId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddPortToGroup", e.Message));
            }
        }

        /// <summary>
        /// Adds ports to a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portIds">The port ID list.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void AddPortsToGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // All port IDs go in one remote call, so a failure is reported once for the whole
                // list.
                this.Client.AddPortsToGroup(sessionId, groupId, portIds, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "AddPortsToGroup", e.Message));
            }
        }

        /// <summary>
        /// Removes a port from a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portId">The port ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemovePortFromGroup(Guid sessionId, int groupId, int portId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.RemovePortFromGroup(sessionId, groupId, portId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemovePortFromGroup", e.Message));
            }
        }


        /// <summary>
        /// Removes ports from a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portIds">The port IDs.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void RemovePortsFromGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // One remote call for all IDs. After a failure it is not known which ports were
                // removed.
                this.Client.RemovePortsFromGroup(sessionId, groupId, portIds, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "RemovePortsFromGroup", e.Message));
            }
        }


        /// <summary>
        /// Gets all ports of a node.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of ports of a node.</returns>
        public List<Port> GetPortsOfNode(Guid sessionId, int nodeId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetPortsOfNode(sessionId, nodeId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetPortsOfNode", e.Message));
                // Null on failure rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// Gets all rights linked to service group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of rights of a group.</returns>
        public List<Right> GetRights(Guid sessionId, int groupId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetRights(sessionId, groupId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetRights", e.Message));
                // Null on failure rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// Gets all claimables.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>All the claimables.</returns>
        public NetworkElementData GetAllClaimables(Guid sessionId, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetAllClaimables(sessionId, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetAllClaimables", e.Message));
                // Null here is the only failure signal besides result, because the return type is
                // a single data object rather than a list.
                return null;
            }
        }

        /// <summary>
        /// Creates or updates a service group in database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupToSave">The service group to save.</param>
        /// <param name="rightsOfGroup">The rights of the group.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>ID of the group or -1 if error occured.</returns>
        public int SaveGroup(Guid sessionId, Group groupToSave, List<Right> rightsOfGroup,out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // The group and its rights go together in one call, so the server receives both or
                // neither.
                return this.Client.SaveGroup(sessionId, groupToSave, rightsOfGroup,out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "SaveGroup", e.Message));
                // -1 matches the documented error value of the server side, so callers can treat
                // both the same way.
                return -1;
            }
        }

        /// <summary>
        /// Exports the user management to destination database.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="result">The result.</param>
        public void ExportUserManagementToDestinationDatabase(Guid sessionId, string server, string database,string user, string password,string authentication, out MethodResult result)
        {
           // Set before the try because the out parameter is read in the catch block.
           result = MethodResult.OK;
            try
            {
                this.Connect();
                // The destination connection details, including the password, are passed as plain
                // string parameters of the remote call.
                this.Client.ExportUserManagementToDestinationDatabase(sessionId, server,database,user,password,authentication, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                // Only the exception message is recorded here, unlike Stop and the later methods,
                // which record the whole exception text.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "ExportUserManagementToDestinationDatabase", e.Message));
            }

        
        }


        /// <summary>
        /// Terminates the server because component is not needed anymore.
        /// </summary>
        /// <param name="result">The result of the method invokation.</param>
        public void Stop(out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // The server may end as part of handling this call, so a communication error here
                // does not by itself show that the stop failed.
                this.Client.Stop(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                // e.ToString() records the exception type and stack trace as well as the message,
                // so this error text is longer than in the user and group methods.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "Stop", e.ToString()));
            }
        }

        /// <summary>
        /// Updates a component setting in database.<para />
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="value">The value.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void UpdateComponentSetting(string settingKey, string value,out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                // The full exception text is recorded, as in Stop.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "UpdateComponentSetting", e.ToString()));
            }
        }

        /// <summary>
        /// Gets the component setting.
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="result">The result of the method invokation.</param>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "GetComponentSetting", e.ToString()));
                // On failure an empty string is returned, which cannot be told from an empty
                // stored setting without checking result.
                return string.Empty;
            }
        }

        /// <summary>
        /// Switches the IWCF server of a component.
        /// </summary>
        /// <param name="componentId">ID of the BELROBEX component.</param>
        /// <param name="ipAddress">The new IP address of the server.</param>
        /// <param name="port">The new port of the server.</param>
        /// <param name="result">The result of the method invokation.</param>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // The call goes to the server this client is connected to now; the new address is
                // only data passed to it.
                this.Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                // The full exception text is recorded, as in Stop.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "SwitchServer", e.ToString()));
            }
        }

        /// <summary>
        /// Activates the an automatic check of the database connection within this component.
        /// </summary>
        /// <param name="result">The result of the method invokation.</param>
        public void CheckWCFConnections(out MethodResult result)
        {
            // Set before the try because the out parameter is read in the catch block.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                // The full exception text is recorded, as in Stop.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalUMException, "CheckWCFConnections", e.ToString()));
            }
        }

        /// <summary>
        /// Executes a trace request.
        /// </summary>
        /// <param name="tracer">Designates the tracer which should be start.</param>
        /// <param name="parameters">Parameters for tracer</param>
        /// <returns>Result of the trace</returns>
        public string Trace(string tracer, string parameters)
        {
            // This method has no result parameter, so failure can only be seen in the returned
            // string.
            try
            {
                this.Connect();
                return this.Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                this.CloseConnection();
                // The fixed text is returned for any exception, including errors raised by the
                // remote trace itself. The exception details are dropped.
                return "Exception while connecting to server!";
            }
        }
    }

    /// <summary>
    /// This class implements a server for the WCF User Management Configurator interface.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(
      InstanceContextMode = System.ServiceModel.InstanceContextMode.Single,
      ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
      UseSynchronizationContext = false,
      IncludeExceptionDetailInFaults = false)]
    public abstract class WCFUserManagementConfiguratorServer : IWCFUserManagementConfigurator,
                                         IWCFTracer,
                                         IWCFPingable,
                                         IWCFServer
    {
        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Gets all users of the system.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all users of the system.</returns>
        public abstract List<User> GetAllUsers(Guid sessionId, out MethodResult result);

        /// <summary>
        /// Inserts a user into the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="user">The user to be inserted.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The generated user-ID.</returns>
        public abstract int InsertUser(Guid sessionId, User user, out MethodResult result);

        /// <summary>
        /// Updates the specified user in the database (user ID must be set!).
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="user">The user to be updated.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void UpdateUser(Guid sessionId, User user, out MethodResult result);

        /// <summary>
        /// Deletes the user with the specified user-ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void DeleteUser(Guid sessionId, int userId, out MethodResult result);

        /// <summary>
        /// Gets a list of all groups.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all groups.</returns>
        public abstract List<Group> GetAllGroups(Guid sessionId, out MethodResult result);

        /// <summary>
        /// Gets the administrator group of the project.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The administrator group.</returns>
        public abstract Group GetAdministratorGroup(Guid sessionId, out MethodResult result);
 
        /// <summary>
        /// Inserts a group into database <para />
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="group">The group.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The generated group-ID.</returns>
        public abstract int InsertGroup(Guid sessionId, Group group, out MethodResult result);

        /// <summary>
        /// Updates the specified group in database (group ID must be set!).
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="group">The group.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void UpdateGroup(Guid sessionId, Group group, out MethodResult result);

        /// <summary>
        /// Deletes the group with the specified group-ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void DeleteGroup(Guid sessionId, int groupId, out MethodResult result);
       
        /// <summary>
        /// Gets all rights of the specified group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The list of rights for the group</returns>
        public abstract List<StaticPrivileges> GetRightsOfGroup(Guid sessionId, int groupId, out MethodResult result);

        /// <summary>
        /// Adds a right code to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCode">The right code to be added.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddRightToGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result);

        /// <summary>
        /// Adds rights to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCodes">The right codes to be added.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddRightsToGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes, out MethodResult result);

        /// <summary>
        /// Removes a right code from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCode">The right code to be removed.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemoveRightFromGroup(Guid sessionId, int groupId, StaticPrivileges rightCode, out MethodResult result);


        
        /// <summary>
        /// Removes rights from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="rightCodes">The right codes to be removed.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemoveRightsFromGroup(Guid sessionId, int groupId, List<StaticPrivileges> rightCodes, out MethodResult result);

        /// <summary>
        /// Gets all users in a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of users in group.</returns>
        public abstract List<User> GetUsersInGroup(Guid sessionId, int groupId, out MethodResult result);

        /// <summary>
        /// Gets the group a user is member of.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>The group the user is member of.</returns>
        public abstract Group GetGroupOfUser(Guid sessionId, int userId, out MethodResult result);

        /// <summary>
        /// Adds a user to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddUserToGroup(Guid sessionId, int groupId, int userId, out MethodResult result);

        /// <summary>
        /// Removes a user from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemoveUserFromGroup(Guid sessionId, int groupId, int userId, out MethodResult result);

        /// <summary>
        /// Gets a list of all nodes.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of all nodes.</returns>
        public abstract List<Node> GetAllNodes(Guid sessionId, out MethodResult result);

        /// <summary>
        /// Gets all nodes in a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of nodes in group.</returns>
        public abstract List<Node> GetNodesOfGroup(Guid sessionId, int groupId, out MethodResult result);

        /// <summary>
        /// Adds a node to a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddNodeToGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result);

        /// <summary>
        /// Removes a node from a group in the database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemoveNodeFromGroup(Guid sessionId, int groupId, int nodeId, out MethodResult result);

        /// <summary>
        /// Gets all ports of a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The Group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of ports of a group.</returns>
        public abstract List<Port> GetPortsOfGroup(Guid sessionId, int groupId, out MethodResult result);

        /// <summary>
        /// Adds a port to a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portId">The port ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddPortToGroup(Guid sessionId, int groupId, int portId, out MethodResult result);

        /// <summary>
        /// Adds ports to a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portIds">The port ID list.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void AddPortsToGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result);

        /// <summary>
        /// Removes a port from a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portId">The port ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemovePortFromGroup(Guid sessionId, int groupId, int portId, out MethodResult result);

        /// <summary>
        /// Removes ports from a group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="portIds">The port IDs.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void RemovePortsFromGroup(Guid sessionId, int groupId, List<int> portIds, out MethodResult result);

        /// <summary>
        /// Gets all ports of a node.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of ports of a node.</returns>
        public abstract List<Port> GetPortsOfNode(Guid sessionId, int nodeId, out MethodResult result);

        /// <summary>
        /// Returns the user's ID, or -1 if no such user exists. The client returns the same -1
        /// after a communication failure, so implementations should report real errors in result.
        /// </summary>
        public abstract int GetUserIdByName(Guid sessionId, string userName, out MethodResult result);

        /// <summary>
        /// Gets all rights linked to a service qroup.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupId">The group ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>A list of rights of group.</returns>
        public abstract List<Right> GetRights(Guid sessionId, int groupId, out MethodResult result);

        /// <summary>
        /// Gets all claimables.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>All the claimables.</returns>
        public abstract NetworkElementData GetAllClaimables(Guid sessionId, out MethodResult result);

        /// <summary>
        /// Creates or updates a service group in database.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="groupToSave">The service group to save.</param>
        /// <param name="rightsOfGroup">the rights of the group to save.</param>
        /// <param name="result">The result of the method invokation.</param>
        /// <returns>ID of the group or -1 if error occured.</returns>
        public abstract int SaveGroup(Guid sessionId, Group groupToSave,List<Right> rightsOfGroup, out MethodResult result);
 
        /// <summary>
        /// Exports the user management to destination database.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void ExportUserManagementToDestinationDatabase(Guid sessionId, string server, string database, string user, string password, string authentication,
            out MethodResult result);

        /// <summary>
        /// Responds to a service ping with a pong, possibly calling back on the reply address later.
        /// </summary>
        /// <param name="guid">The Guid.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void Ping(Guid guid, out MethodResult result);

        /// <summary>
        /// Terminates the server because component is not needed anymore.
        /// </summary>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Updates a component setting in database.<para />
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="value">The value.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void UpdateComponentSetting(string settingKey, string value,out MethodResult result);

        /// <summary>
        /// Gets the component setting.
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Switches the IWCF server of a component.
        /// </summary>
        /// <param name="componentId">ID of the BELROBEX component.</param>
        /// <param name="ipAddress">The new IP address of the server.</param>
        /// <param name="port">The new port of the server.</param>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Activates the an automatic check of the database connection within this component.
        /// </summary>
        /// <param name="result">The result of the method invokation.</param>
        public abstract void CheckWCFConnections(out MethodResult result);

        /// <summary>
        /// Executes a trace request.
        /// </summary>
        /// <param name="tracer">Designates the tracer which should be start.</param>
        /// <param name="parameters">Parameters for tracer</param>
        /// <returns>Result of the trace</returns>
        public abstract string Trace(string tracer, string parameters);
    }
}
