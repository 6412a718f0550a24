/*
 * Reads and writes the group and connection parts of the configuration database: groups, the nodes
 * in them, group-to-group nesting, connections, and links between connections and services. Most
 * methods follow one shape. They get a data context for contextId through GetDatabaseContext and
 * carry on only when result reports success and a context came back. They queue changes, commit
 * them with one SubmitChanges, and on an exception inside the try block add a
 * generalExceptionInMethod error to the caller's ref MethodResult and log it. Callers see failure
 * as -1, null or an empty list together with the errors in result. Membership lives in link rows
 * (Belrobex_Group_Nodes, Belrobex_Lt_Groups_Groups, Belrobex_Lt_Connections_Services), which the
 * getters follow through navigation properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.Diagnostics;
using Devart.Data.Linq;
using Devart.Data.MySql.Linq;
using Quavanex.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Data access class. Implements the interface IConfigDbAccess.
    /// </summary>
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Method group

        /// <summary>
        /// Adds a group to the database. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="group">The group item.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns a result if successful</returns>          
        public int AddGroup(int contextId, Belrobex_Group group, ref MethodResult result)
        {
            // Logged on entry, before the context lookup, so the entry appears even when the call
            // fails later.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "AddGroup");
            try
            {
                // The lookup gets result by reference, and the check below tests both
                // result.Success and a non-null context before the database is touched.
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // InsertOnSubmit only queues the new row; nothing reaches the database until
                    // SubmitChanges on the next line.
                    ctx.Belrobex_Groups.InsertOnSubmit(group);
                    ctx.SubmitChanges();
                    // Group_Id is read only after SubmitChanges, once the insert has run, so the
                    // caller gets the id of the stored row.
                    return group.Group_Id;
                }
                else
                {
                    // -1 is the failure value for this method and the other id-returning methods;
                    // any reason is in result.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The exception message goes into result, so callers that only look at result
                // still see it; if SubmitChanges threw, the group was not committed by this call.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AddGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AddGroup", ex.Message);
                return -1;
            }
        }


        /// <summary>
        /// Renames a group in the database.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="changedGroup">The changed group item.</param>
        /// <param name="result">The result.</param>
        public void RenameGroup(int contextId, Belrobex_Group changedGroup, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "RenameGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Single throws when no group has this id, or when more than one does; the
                    // catch below turns that into an error in result, and nothing is submitted.
                    var group = ctx.Belrobex_Groups.Single(u => u.Group_Id == changedGroup.Group_Id);
                    // Only the name is copied from changedGroup; its other properties are ignored,
                    // and it is the tracked row that is changed, not changedGroup that is
                    // attached.
                    group.Group_Name = changedGroup.Group_Name;
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "RenameGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RenameGroup", ex.Message);
            }
        }


        /// <summary>
        /// Inserts elements of the list into a group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="nodeIds">The Node ids.</param>
        /// <param name="result">The result.</param>
        public void InsertNodesInGroup(int contextId, int groupId, List<int> nodeIds, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertNodesInGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Each id is handled on its own; an empty nodeIds list queues nothing, and the
                    // SubmitChanges below then has no rows to write.
                    foreach (int nodeId in nodeIds)
                    {
                        // The link is queued only when the query finds no row for this group and
                        // node pair, so repeating a call with the same ids adds nothing.
                        // SingleOrDefault throws if two such rows already exist, which ends the
                        // call in the catch before SubmitChanges.
                        if (ctx.Belrobex_Group_Nodes.Where(item => item.Lnk_Belrobex_Groups == groupId
                                && item.Lnk_Belrobex_NetworkElements == nodeId).SingleOrDefault() == null)
                        {
                            // The link row holds just the two foreign keys; the group and node ids
                            // are not looked up here, so an unknown id shows up only as a failing
                            // submit.
                            Belrobex_Group_Node newGroupNode = new Belrobex_Group_Node();
                            newGroupNode.Lnk_Belrobex_Groups = groupId;
                            newGroupNode.Lnk_Belrobex_NetworkElements = nodeId;
                            ctx.Belrobex_Group_Nodes.InsertOnSubmit(newGroupNode);
                        }
                    }

                    // One SubmitChanges covers the whole list: with nodeIds [4, 9] and node 4
                    // already linked, one insert is queued for 9 and committed here.
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertNodesInGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertNodesInGroup", ex.Message);
            }
        }


        /// <summary>
        /// Gets all nodes from a group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns a List of Belrobex_NetworkElement if successful</returns>          
        public List<Belrobex_Networkelement> GetNodesFromGroup(int contextId, int groupId, ref MethodResult result)
        {
            // Empty list returned when the context is unavailable or the query throws, so callers
            // never get null; an empty list alone does not tell a failure from a group with no
            // nodes.
            List<Belrobex_Networkelement> nodeList = new List<Belrobex_Networkelement>();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetNodesFromGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Goes from each link row of the group to its network element through the
                    // navigation property, so the list holds one entry per link row.
                    return ctx.Belrobex_Group_Nodes.Where(item => item.Lnk_Belrobex_Groups == groupId).Select(item => item.Belrobex_Networkelement).ToList<Belrobex_Networkelement>();
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNodesFromGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNodesFromGroup", ex.Message);
            }

            // Reached only when the context was unavailable or the query threw; a successful query
            // returns from inside the try.
            return nodeList;
        }


        /// <summary>
        /// Removes elements from the list from a group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="nodeIds">The Node ids.</param>
        /// <param name="result">The result.</param>
        public void RemoveNodesFromGroup(int contextId, int groupId, List<int> nodeIds, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "RemoveNodesFromGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // As in InsertNodesInGroup, an empty list queues nothing and the submit below
                    // writes nothing.
                    foreach (int nodeId in nodeIds)
                    {
                        // Finds the link row for this pair. Ids that are not in the group give
                        // null and are skipped; two matching rows make SingleOrDefault throw and
                        // end the call in the catch.
                        Belrobex_Group_Node groupNodeToDelete = ctx.Belrobex_Group_Nodes.Where(item => item.Lnk_Belrobex_Groups == groupId
                                        && item.Lnk_Belrobex_NetworkElements == nodeId).SingleOrDefault();

                        if (groupNodeToDelete != null)
                        {
                            // Only the link row is deleted; the network element and the group both
                            // stay in the database.
                            ctx.Belrobex_Group_Nodes.DeleteOnSubmit(groupNodeToDelete);
                        }
                    }
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "RemoveNodesFromGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RemoveNodesFromGroup", ex.Message);
            }
        }


        /// <summary>
        /// Deletes a group.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="result">The result.</param>
        public void DeleteGroup(int contextId, int groupId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Deletes only the group row; no link rows in Belrobex_Group_Nodes or
                    // Belrobex_Lt_Groups_Groups are removed here, so any such rows must be handled by
                    // the database or the submit fails and the error goes to result.
                    foreach (Belrobex_Group groupToDel in ctx.Belrobex_Groups.Where(g => g.Group_Id == groupId))
                    {
                        ctx.Belrobex_Groups.DeleteOnSubmit(groupToDel);
                    }
                    // The Where yields zero or more rows. With no group of that id nothing is
                    // queued and the submit has nothing to write, so deleting a missing group adds
                    // no error to result.
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGroup", ex.Message);
            }
        }

        /// <summary>
        /// Get all Groups that contain a certain Node.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="nodeId">The Node id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns an Belrobex_Group List if successful</returns>          
        public List<Belrobex_Group> GetGroupsContainingNode(int contextId, int nodeId, ref MethodResult result)
        {
            List<Belrobex_Group> groupList = new List<Belrobex_Group>();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetGroupsContainingNode");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // The reverse of GetNodesFromGroup: link rows are filtered by node and
                    // projected to their group, so a node linked into groups 2 and 5 yields those
                    // two groups.
                    return ctx.Belrobex_Group_Nodes.Where(item => item.Lnk_Belrobex_NetworkElements == nodeId).Select(item => item.Belrobex_Group).ToList<Belrobex_Group>();
                }
                
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetGroupsContainingNode", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGroupsContainingNode", ex.Message);
            }

            // Reached only on an unavailable context or an exception, as in GetNodesFromGroup.
            return groupList;
        }


//############################## groupGroup methods from here on#######################

        /// <summary>
        /// Inserts groups into a parent group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="parentGroupId">The parent group id</param>
        /// <param name="groupIds">The group ids.</param>
        /// <param name="result">The result.</param>
        public void InsertGroupsInGroup(int contextId, int parentGroupId, List<int> groupIds, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertGroupsInGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    foreach (int childGroupId in groupIds)
                    {
                        // The parent is matched on Lnk_Belrobex_Groups_Parent and the child on
                        // Lnk_Belrobex_Groups; swapping the two would record the opposite nesting.
                        // A pair that already exists is skipped, and two matching rows make
                        // SingleOrDefault throw.
                        if (ctx.Belrobex_Lt_Groups_Groups.Where(item => item.Lnk_Belrobex_Groups_Parent == parentGroupId
                                && item.Lnk_Belrobex_Groups == childGroupId).SingleOrDefault() == null)
                        {
                            // Each new link row stores only the parent and child ids; neither
                            // group row is loaded or changed.
                            Belrobex_Lt_Groups_Group newGroupGroup = new Belrobex_Lt_Groups_Group();
                            newGroupGroup.Lnk_Belrobex_Groups_Parent = parentGroupId;
                            newGroupGroup.Lnk_Belrobex_Groups = childGroupId;
                            ctx.Belrobex_Lt_Groups_Groups.InsertOnSubmit(newGroupGroup);
                        }
                    }

                    // All links queued for groupIds are committed together; an empty groupIds list
                    // leaves nothing to write.
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertGroupsInGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertGroupsInGroup", ex.Message);
            }
        }


        /// <summary>
        /// Removes groups from a group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="parentGroupId">The parentgroup id.</param>
        /// <param name="groupIds">The group ids.</param>
        /// <param name="result">The result.</param>
        public void RemoveGroupsFromGroup(int contextId, int parentGroupId, List<int> groupIds, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "RemoveGroupsFromGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    foreach (int childGroupId in groupIds)
                    {
                        // The same column roles as in InsertGroupsInGroup; a pair with no link row
                        // gives null and is skipped.
                        Belrobex_Lt_Groups_Group groupGroupToDelete = ctx.Belrobex_Lt_Groups_Groups.Where(item => item.Lnk_Belrobex_Groups_Parent == parentGroupId
                                        && item.Lnk_Belrobex_Groups == childGroupId).SingleOrDefault();

                        if (groupGroupToDelete != null)
                        {
                            // Removing the link leaves the child group in place, together with its
                            // own nodes and sub-groups.
                            ctx.Belrobex_Lt_Groups_Groups.DeleteOnSubmit(groupGroupToDelete);
                        }
                    }
                    ctx.SubmitChanges();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "RemoveGroupsFromGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RemoveGroupsFromGroup", ex.Message);
            }
        }


        /// <summary>
        /// Gets all Groups from a parent group. 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="parentGroupId">The parentgroup id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns an Belrobex_Group List if successful</returns>          
        public List<Belrobex_Group> GetGroupsFromGroup(int contextId, int parentGroupId, ref MethodResult result)
        {
            List<Belrobex_Group> groupList = new List<Belrobex_Group>();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetGroupsFromGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Returns only direct children: with links (parent 1, child 2) and (parent 2,
                    // child 3), a call for group 1 yields group 2 but not group 3.
                    return ctx.Belrobex_Lt_Groups_Groups.Where(item => item.Lnk_Belrobex_Groups_Parent == parentGroupId).Select(item => item.Belrobex_Group_Lnk_Belrobex_Groups).ToList<Belrobex_Group>();
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetGroupsFromGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGroupsFromGroup", ex.Message);
            }

            return groupList;
        }


        /// <summary>
        /// Get all Groups that contain a certain group.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns an Belrobex_Group List if successful</returns>          
        public List<Belrobex_Group> GetGroupsContainingGroup(int contextId, int groupId, ref MethodResult result)
        {
            List<Belrobex_Group> groupList = new List<Belrobex_Group>();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetGroupsContainingGroup");
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Filters on the child column and projects to the parent side, the mirror of
                    // GetGroupsFromGroup; with the links above, a call for group 3 yields group 2
                    // only.
                    return ctx.Belrobex_Lt_Groups_Groups.Where(item => item.Lnk_Belrobex_Groups == groupId).Select(item => item.Belrobex_Group_Lnk_Belrobex_Groups_Parent).ToList<Belrobex_Group>();
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetGroupsContainingGroup", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGroupsContainingGroup", ex.Message);
            }

            return groupList;
        }

        #endregion
        #region Method connection descriptions

        /// <summary>
        /// Inserts External lan connection in database.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="connection">The connection object.</param>
        /// <param name="result">The result.</param>
        public int InsertConnection(int contextId, Belrobex_Connection connection, ref MethodResult result)
        {
            // The stopwatch covers the context lookup and the submit. The elapsed time is logged
            // only on success; the other paths just stop it.
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // The caller's connection object is the one queued, so after the submit it is
                    // the entity whose id is returned.
                    ctx.Belrobex_Connections.InsertOnSubmit(connection);
                    ctx.SubmitChanges();

                    timer.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertConnection: time in method: {0} ms", timer.ElapsedMilliseconds);

                    // Connection_Id is read after the submit, as in AddGroup; every failure path
                    // returns -1 instead.
                    return connection.Connection_Id;
                }
                else
                {
                    timer.Stop();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertConnection", ex.Message));
                // The log also gets the inner exception text, but result receives only the outer
                // message.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertConnection : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Gets the Connection 
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns the connection if successful</returns>          
        public Belrobex_Connection GetConnection(int contextId, int connectionId, ref MethodResult result)
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // compiledGetConnectionById is called with the context and the id, and its
                    // rows are turned into a list, so the count check and the indexing below work
                    // on loaded rows.
                    List<Belrobex_Connection> connections = compiledGetConnectionById(ctx, connectionId).ToList();

                    if(connections.Count > 0)
                    {
                        timer.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetConnection: time in method: {0} ms", timer.ElapsedMilliseconds);

                        // If more than one row came back, only the first is returned.
                        return connections[0];
                    }
                    else
                    {
                        timer.Stop();
                        // A missing connection is the one case here that records DBNotFound
                        // instead of a general exception code. The context failure path below
                        // returns null without adding anything, leaving result as the lookup left
                        // it.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConnection", "Requested external lan not found");
                        return null;
                    }
                }
                else
                {
                    timer.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetConnection", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConnection : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Deletes the Connection from the database.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="result">The result.</param>
        public void DeleteConnection(int contextId, int connectionId, ref MethodResult result)
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                // There is no else branch: with no usable context the method returns without
                // logging a time and without adding to result.
                if (result.Success && ctx != null)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteProtocolTypeDeleteConnection");
                    // The delete runs through the stored procedure Sp_DeleteConnection instead of
                    // DeleteOnSubmit, so no connection entity is loaded here.
                    ctx.Sp_DeleteConnection(connectionId);
                    // StoredProcedureExecuted is set on the context before SubmitChanges, so the
                    // submit runs with the flag set to true.
                    ctx.StoredProcedureExecuted = true;
                    ctx.SubmitChanges();

                    timer.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteConnection: time in method: {0} ms", timer.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteConnection", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteConnection : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        #endregion

        #region Method Join / UnJoin Connection / ConnectionService

        /// <summary>
        /// Joins the connection and service.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="connectionId">
        /// The connection id.
        /// </param>
        /// <param name="serviceId">
        /// The service id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// Returns the id of the new link entry, or -1 on failure.
        /// </returns>
        public int JoinConnectionAndService(int contextId, int connectionId, int serviceId, ref MethodResult result)
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // A link row pairing one connection with one service. No existing pair is
                    // looked for first, unlike InsertNodesInGroup, so two calls with the same ids
                    // queue two inserts.
                    Belrobex_Lt_Connections_Service service = new Belrobex_Lt_Connections_Service();
                    service.Lnk_Belrobex_Connections = connectionId;
                    service.Lnk_Belrobex_Services = serviceId;
                    ctx.Belrobex_Lt_Connections_Services.InsertOnSubmit(service);
                    ctx.SubmitChanges();

                    timer.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: JoinConnectionAndService: time in method: {0} ms", timer.ElapsedMilliseconds);

                    // Belrobex_LT1_Id of the new link row is read after the submit and returned as
                    // the link id.
                    return service.Belrobex_LT1_Id;
                }
                else
                {
                    timer.Stop();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "JoinConnectionAndService", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "JoinConnectionAndService : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Disjoins the connection and service.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="connectionId">
        /// The connection id.
        /// </param>
        /// <param name="serviceId">
        /// The service id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void UnJoinConnectionAndService(int contextId, int connectionId, int serviceId, ref MethodResult result)
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext ctx = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && ctx != null)
                {
                    // Selects every link row for this connection and service pair, so duplicate
                    // rows of the pair are all removed in one call.
                    var queryDelLtConnIf = from lt in ctx.Belrobex_Lt_Connections_Services
                                    where lt.Lnk_Belrobex_Connections == connectionId && lt.Lnk_Belrobex_Services == serviceId
                                    select lt;

                    foreach (var ltExternalLanInterfaceToDelete in queryDelLtConnIf)
                    {
                        ctx.Belrobex_Lt_Connections_Services.DeleteOnSubmit(ltExternalLanInterfaceToDelete);
                    }

                    // If nothing matched, nothing is pending and the submit writes nothing; this
                    // is not reported as not found.
                    ctx.SubmitChanges();

                    timer.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UnJoinConnectionAndService: time in method: {0} ms", timer.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UnJoinConnectionAndService", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UnJoinConnectionAndService : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Gets the joined connections.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="serviceId">
        /// The service id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// Returns a connection id collection
        /// </returns>
        public ICollection<int> GetJoinedConnections(int contextId, int serviceId, ref MethodResult result)
        {
            // While IsMeasuredModelSerializing is true, an empty list is returned at once, with no
            // cache read, timing or logging; callers cannot tell this from a service with no
            // connections.
            if(IsMeasuredModelSerializing)
            {
                return new List<int>();
            }

            Stopwatch timer = Stopwatch.StartNew();
            ICollection<int> myList = new List<int>();
            // The link rows come from CacheManager.GetTableFromCache instead of a query on the
            // context, and are filtered by service and projected to connection ids. With links
            // (connection 3, service 8) and (connection 4, service 8), serviceId 8 yields [3, 4].
            // There is no try block here, so an exception from the cache read reaches the caller.
            myList =
                CacheManager.GetTableFromCache<Belrobex_Lt_Connections_Service>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_Services == serviceId)
                    .Select(i => i.Lnk_Belrobex_Connections)
                    .ToList();

            timer.Stop();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetJoinedConnections: time in method: {0} ms", timer.ElapsedMilliseconds);
            return myList;
        }

        #endregion
        #region Method Get Connection Lists / MISC

        /// <summary>
        /// Gets all connections from config database.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns a list of connections if successful</returns>          
        public List<Belrobex_Connection> GetAllConnections(int contextId, ref MethodResult result)
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                // we need to eager load the belrobex_lt_connections_services table. 
                // This is beacuse in connection service where we have 
                // joined / unjoined connections we access this member so 
                // the late binding to this member will kill the performance
                DataLoadOptions loadOptions = new DataLoadOptions();
                loadOptions.LoadWith<Belrobex_Connection>(item => item.Belrobex_Lt_Connections_Services);

                // The load options go to the cache read together with contextId, and ToList gives
                // the caller its own list object.
                List<Belrobex_Connection> connectionList = CacheManager.GetTableFromCache<Belrobex_Connection>(contextId, loadOptions, ref result).ToList();

                timer.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllConnections: time in method: {0} ms", timer.ElapsedMilliseconds);
                return connectionList;
            }
            catch (Exception ex)
            {
                timer.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllConnections", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllConnections : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                // Unlike the group getters, which return an empty list, this method returns null
                // when an exception occurs.
                return null;
            }
        }


        /// <summary>
        /// Selects all by value.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="searchtext">The searchtext.</param>
        /// <param name="tbl">The table entries.</param>
        /// <param name="result">The result.</param>
        public void SelectAllByValue<T>(int contextId, string columnName, string searchtext, ref ICollection<T> tbl, ref MethodResult result) where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllByValue");
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                // GetTable<T>() is read in full and materialised before filtering, so the column
                // match below runs in memory over every row of the table.
                List<T> tables = this.GetDatabaseContext(contextId, ref result).GetTable<T>().ToList();

                // The column is found by reflection on each row's runtime type and compared as
                // text. A property value of 7 becomes "7" and matches searchtext "7"; the string
                // comparison is case-sensitive. Rows whose property value is null are skipped.
                tbl = tables.Where((T t) => t.GetType().GetProperty(columnName).GetValue(t, null) != null
                    && t.GetType().GetProperty(columnName).GetValue(t, null).ToString() == searchtext.ToString())
                    .ToList();

                timer.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: SelectAllByValue: time in method: {0} ms", timer.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                timer.Stop();
                // Errors come here from a columnName that no property has (GetProperty returns
                // null and GetValue then throws), from a null searchtext once a row with a
                // non-null value is tested, or from a failed table read. In each case the
                // assignment to tbl never completes, so tbl keeps the value the caller passed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "SelectAllByValue", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllByValue : {0}",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        #endregion
    }
}
