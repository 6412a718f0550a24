/*
 * Holds three kinds of configuration-database work on a LINQ to SQL data context: wiping every
 * configuration table, releasing the held context, and reading groups together with the groups and
 * network elements they contain. Cleardatabase queues deletes for each table on the context it is
 * given, then commits them in one SubmitChanges call and refreshes. The three group readers each
 * obtain a context through GetDatabaseContext for a context id and report errors by adding them to
 * a MethodResult passed by reference. The two "WithData" readers call GetGroupsFromGroup and
 * GetNodesFromGroup once per group, and those calls share the same MethodResult. Dispose releases
 * the context field and sets IsDisposed, so later calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Caching;
using BELROBEX.Common;
using ICSharpCode.SharpZipLib.Zip;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Serverclass handling all configuration-database access
    /// </summary>
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Context released and set to null by Dispose; the null check there means a context that
        /// was never assigned is not an error. Cleardatabase and the group readers work on the
        /// context passed in or returned by GetDatabaseContext, not on this field.
        /// </summary>
        private ConfigDatabaseDataContext context;

        /// <summary>
        /// private method used to clean the the content of the configData-database
        /// </summary>
        /// <param name="ctx">the config database context</param>
        private void Cleardatabase(ConfigDatabaseDataContext ctx)
        {
            // Each call enumerates the whole table, which queries every row into the context and
            // marks each one for deletion; nothing is removed until SubmitChanges at the end. A
            // table of 500 rows therefore loads 500 entities here. Within each block, property and
            // link tables are listed before the table they belong to, for example the GUI link
            // bends and links before the view nodes and views.
            ctx.Belrobex_Gui_Viewlinkbends.DeleteAllOnSubmit(ctx.Belrobex_Gui_Viewlinkbends);
            ctx.Belrobex_Gui_Viewlinks.DeleteAllOnSubmit(ctx.Belrobex_Gui_Viewlinks);
            ctx.Belrobex_Gui_Viewnodes.DeleteAllOnSubmit(ctx.Belrobex_Gui_Viewnodes);
            ctx.Belrobex_Gui_Viewgroups.DeleteAllOnSubmit(ctx.Belrobex_Gui_Viewgroups);
            ctx.Belrobex_Gui_Views.DeleteAllOnSubmit(ctx.Belrobex_Gui_Views);

            // The link tables between network elements, connections, services, links and LSPs are
            // queued before the element, connection and service tables they refer to.
            ctx.Belrobex_Lt_Connections_Services.DeleteAllOnSubmit(ctx.Belrobex_Lt_Connections_Services);

            ctx.Belrobex_Lt_Networkelements_Connections.DeleteAllOnSubmit(ctx.Belrobex_Lt_Networkelements_Connections);
            ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties);
            ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties);
            ctx.Belrobex_Lt_Networkelements_Services_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Networkelements_Services_String_Properties);
            ctx.Belrobex_Lt_Networkelements_Services.DeleteAllOnSubmit(ctx.Belrobex_Lt_Networkelements_Services);

            ctx.Belrobex_Lt_Links_Lsps_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Links_Lsps_Bool_Properties);
            ctx.Belrobex_Lt_Links_Lsps_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Links_Lsps_Integer_Properties);
            ctx.Belrobex_Lt_Links_Lsps_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lt_Links_Lsps_String_Properties);
            ctx.Belrobex_Lt_Links_Lsps.DeleteAllOnSubmit(ctx.Belrobex_Lt_Links_Lsps);

            // Licenses and feature toggles are queued here with the rest, so a clear also wipes
            // these tables.
            ctx.Belrobex_Licenses.DeleteAllOnSubmit(ctx.Belrobex_Licenses);
            ctx.Belrobex_Feature_Toggles.DeleteAllOnSubmit(ctx.Belrobex_Feature_Toggles);

            ctx.Belrobex_Link_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Link_Bool_Properties);
            ctx.Belrobex_Link_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Link_Integer_Properties);
            ctx.Belrobex_Link_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Link_String_Properties);
            ctx.Belrobex_Links.DeleteAllOnSubmit(ctx.Belrobex_Links);

            ctx.Belrobex_Lsp_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lsp_Bool_Properties);
            ctx.Belrobex_Lsp_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lsp_Integer_Properties);
            ctx.Belrobex_Lsp_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Lsp_String_Properties);
            ctx.Belrobex_Lsps.DeleteAllOnSubmit(ctx.Belrobex_Lsps);

            ctx.Belrobex_Pseudowire_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Pseudowire_Bool_Properties);
            ctx.Belrobex_Pseudowire_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Pseudowire_Integer_Properties);
            ctx.Belrobex_Pseudowire_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Pseudowire_String_Properties);
            ctx.Belrobex_Pseudowires.DeleteAllOnSubmit(ctx.Belrobex_Pseudowires);

            // Network elements are queued here before the component, daemon and connection tables
            // that follow.
            ctx.Belrobex_Networkelements.DeleteAllOnSubmit(ctx.Belrobex_Networkelements);

            ctx.Belrobex_Component_Types.DeleteAllOnSubmit(ctx.Belrobex_Component_Types);
            ctx.Belrobex_Component_Settings.DeleteAllOnSubmit(ctx.Belrobex_Component_Settings);
            ctx.Belrobex_Components.DeleteAllOnSubmit(ctx.Belrobex_Components);
            ctx.Belrobex_Daemons.DeleteAllOnSubmit(ctx.Belrobex_Daemons);

            ctx.Belrobex_Masterbootdaemons.DeleteAllOnSubmit(ctx.Belrobex_Masterbootdaemons);

            ctx.Belrobex_Connection_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Connection_Bool_Properties);
            ctx.Belrobex_Connection_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Connection_Integer_Properties);
            ctx.Belrobex_Connection_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Connection_String_Properties);
            ctx.Belrobex_Connections.DeleteAllOnSubmit(ctx.Belrobex_Connections);
            ctx.Belrobex_Gui_Settings.DeleteAllOnSubmit(ctx.Belrobex_Gui_Settings);

            ctx.Belrobex_Loggings.DeleteAllOnSubmit(ctx.Belrobex_Loggings);
            ctx.Belrobex_Logging_Parameters.DeleteAllOnSubmit(ctx.Belrobex_Logging_Parameters);

            ctx.Belrobex_Lt_Connections_Services.DeleteAllOnSubmit(ctx.Belrobex_Lt_Connections_Services);

            ctx.Belrobex_Lt_Lsps_Connections.DeleteAllOnSubmit(ctx.Belrobex_Lt_Lsps_Connections);

            // The protocol property-container link table is queued before the protocol tables and
            // the property-container tables it refers to.
            ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols.DeleteAllOnSubmit(ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols);

            ctx.Belrobex_Protocol_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Bool_Properties);
            ctx.Belrobex_Protocol_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Integer_Properties);
            ctx.Belrobex_Protocol_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_String_Properties);
            ctx.Belrobex_Protocols.DeleteAllOnSubmit(ctx.Belrobex_Protocols);

            ctx.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Property_Container_Integer_Properties);
            ctx.Belrobex_Protocol_Property_Container_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Property_Container_String_Properties);
            ctx.Belrobex_Protocol_Property_Container_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Property_Container_Bool_Properties);
            ctx.Belrobex_Protocol_Property_Containers.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Property_Containers);

            ctx.Belrobex_Protocol_Types.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Types);

            ctx.Belrobex_Protocol_Type_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Type_Bool_Properties);
            ctx.Belrobex_Protocol_Type_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Type_Integer_Properties);
            ctx.Belrobex_Protocol_Type_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Protocol_Type_String_Properties);

            ctx.Belrobex_Servicedependantproperty_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Servicedependantproperty_Bool_Properties);
            ctx.Belrobex_Servicedependantproperty_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Servicedependantproperty_Integer_Properties);
            ctx.Belrobex_Servicedependantproperty_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Servicedependantproperty_String_Properties);
            ctx.Belrobex_Servicedependantproperties.DeleteAllOnSubmit(ctx.Belrobex_Servicedependantproperties);

            ctx.Belrobex_Extlantermination_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Extlantermination_Bool_Properties);
            ctx.Belrobex_Extlantermination_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Extlantermination_Integer_Properties);
            ctx.Belrobex_Extlantermination_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Extlantermination_String_Properties);
            ctx.Belrobex_Extlanterminations.DeleteAllOnSubmit(ctx.Belrobex_Extlanterminations);

            ctx.Belrobex_Service_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Service_Bool_Properties);
            ctx.Belrobex_Service_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Service_Integer_Properties);
            ctx.Belrobex_Service_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Service_String_Properties);
            ctx.Belrobex_Services.DeleteAllOnSubmit(ctx.Belrobex_Services);

            ctx.Belrobex_Vlans.DeleteAllOnSubmit(ctx.Belrobex_Vlans);

            // The access-external-LAN bool, integer and string property tables are queued before
            // the service types and the access-external-LAN table itself.
            ctx.Belrobex_Accessexternallan_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallan_Bool_Properties);
            ctx.Belrobex_Accessexternallan_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallan_Integer_Properties);
            ctx.Belrobex_Accessexternallan_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallan_String_Properties);
            ctx.Belrobex_Service_Types.DeleteAllOnSubmit(ctx.Belrobex_Service_Types);
            ctx.Belrobex_Accessexternallans.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallans);
            ctx.Belrobex_Accessexternallans.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallans);
            ctx.Belrobex_Accessexternallans.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallans);
            ctx.Belrobex_Accessexternallans.DeleteAllOnSubmit(ctx.Belrobex_Accessexternallans);

            // The network element property tables come first, then the elements, their types and
            // their address types.
            ctx.Belrobex_Networkelement_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Networkelement_Bool_Properties);
            ctx.Belrobex_Networkelement_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Networkelement_Integer_Properties);
            ctx.Belrobex_Networkelement_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Networkelement_String_Properties);
            ctx.Belrobex_Networkelements.DeleteAllOnSubmit(ctx.Belrobex_Networkelements);
            ctx.Belrobex_Networkelement_Types.DeleteAllOnSubmit(ctx.Belrobex_Networkelement_Types);
            ctx.Belrobex_Networkelement_Addresstypes.DeleteAllOnSubmit(ctx.Belrobex_Networkelement_Addresstypes);

            // Group-to-group links and group membership rows are queued before the group rows
            // themselves.
            ctx.Belrobex_Lt_Groups_Groups.DeleteAllOnSubmit(ctx.Belrobex_Lt_Groups_Groups);
            ctx.Belrobex_Group_Nodes.DeleteAllOnSubmit(ctx.Belrobex_Group_Nodes);
            ctx.Belrobex_Groups.DeleteAllOnSubmit(ctx.Belrobex_Groups);

            // Measurements & Results
            ctx.Belrobex_Measurement_Linked_Elements.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Linked_Elements);

            // Each result's blob, bool, integer and string properties are queued before the
            // results table, and the measurement property tables before the measurements table.
            ctx.Belrobex_Measurement_Result_Blob_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Result_Blob_Properties);
            ctx.Belrobex_Measurement_Result_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Result_Bool_Properties);
            ctx.Belrobex_Measurement_Result_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Result_Integer_Properties);
            ctx.Belrobex_Measurement_Result_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Result_String_Properties);
            ctx.Belrobex_Measurement_Results.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Results);

            ctx.Belrobex_Measurement_Bool_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Bool_Properties);
            ctx.Belrobex_Measurement_Integer_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_Integer_Properties);
            ctx.Belrobex_Measurement_String_Properties.DeleteAllOnSubmit(ctx.Belrobex_Measurement_String_Properties);
            ctx.Belrobex_Measurements.DeleteAllOnSubmit(ctx.Belrobex_Measurements);

            // Every delete queued above is sent in this one call. If it throws, the exception
            // leaves the method and RefreshContext below is not reached.
            ctx.SubmitChanges();

            // Called only after the commit has succeeded.
            RefreshContext();
        }

        #region IDisposable Members

        /// <summary>
        /// Determines whether the ConfigDbAccess has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            // Only Dispose(bool) in this class sets this, and it only ever sets it to true.
            protected set;
        }

        /// <summary>
        /// Disposes resources of this instance.
        /// This method is called by the public Dispose method.
        /// </summary>
        /// <param name="disposing">true if the call is for disposing purpose</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call to Dispose finds this already true and returns without touching the
            // context again.
            if (!IsDisposed)
            {
                // The context is released only when disposing is true. With false, the method only
                // marks the instance as disposed.
                if (disposing)
                {
                    if (context != null)
                    {
                        context.Dispose();
                        // Cleared so the null check above also protects later calls.
                        context = null;
                    }
                }
                // Set even when disposing is false, so the instance counts as disposed either way.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Disposes the resources of this instance.
        /// </summary>
        public void Dispose()
        {
            // Always passes true, so the held context is released on the first call.
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Returns every row of Belrobex_Groups as entities, with no sub-groups or members. Returns
        /// null when no context can be obtained for contextId or when the query throws; in the
        /// throw case the cause is added to result.
        /// </summary>
        public List<Belrobex_Group> GetAllGroups(int contextId, ref MethodResult result)
        {
            // The same text is written at entry and again just before returning.
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetAllGroups");

            try
            {
                // Null is passed for the third argument. If no context is returned or result
                // reports failure, the if below is skipped and the method ends at return null
                // without adding anything to result here.
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result, null);
                if (result.Success && ctx != null)
                {
                    // The query is deferred and does not run until ToList below. That call sits
                    // inside the try, so database errors are caught.
                    var groups = from aGroupInBelrobex_GroupTable in ctx.Belrobex_Groups select aGroupInBelrobex_GroupTable;

                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetAllGroups");
                    return groups.ToList();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is recorded, tagged with the method name. The caller
                // still receives null.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllGroups", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllGroups", ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns every group and fills two maps keyed by the group entity: contained groups and
        /// contained network elements. Null is returned when no context is available or an
        /// exception occurs. The out maps are still non-null then and may hold entries added before
        /// the failure.
        /// </summary>
        public List<Belrobex_Group> GetAllGroupsWithData(int contextId, out Dictionary<Belrobex_Group, List<Belrobex_Networkelement>> groupNodeList,
         out Dictionary<Belrobex_Group, List<Belrobex_Group>> groupGroupList, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetAllGroupsData");
            // Both out maps are created before the try, so callers never receive null maps, even
            // when the method returns null.
            groupNodeList = new Dictionary<Belrobex_Group, List<Belrobex_Networkelement>>();
            groupGroupList = new Dictionary<Belrobex_Group, List<Belrobex_Group>>();
            List<Belrobex_Group> allGroups = new List<Belrobex_Group>();
            try
            {
                ConfigDatabaseDataContext ConfigContext = GetDatabaseContext(contextId, ref result, null);
                if (result.Success && ConfigContext != null)
                {
                    // All groups are loaded into a list before the loop, so the per-group calls
                    // below do not run while this query is still being read.
                    allGroups = (from aGroupInBelrobex_GroupTable in ConfigContext.Belrobex_Groups select aGroupInBelrobex_GroupTable).ToList();
                    foreach (Belrobex_Group aGroup in allGroups)
                    {
                        // result is shared by every call in the loop. After a call leaves result
                        // unsuccessful, later groups are still visited, but their entries are not
                        // added while Success stays false.
                        List<Belrobex_Group> containedGroups = GetGroupsFromGroup(contextId, aGroup.Group_Id, ref result);
                        // Groups with no contained groups get no key. For example, if group A
                        // contains group B and B contains nothing, only A appears in
                        // groupGroupList.
                        if (result.Success && containedGroups.Count != 0)
                        {
                            // Each entity in allGroups is visited once, so this Add does not meet
                            // the same key twice within one call.
                            groupGroupList.Add(aGroup, containedGroups);
                        }
                        // Empty node lists are left out in the same way as empty group lists, so a
                        // group with no members has no key in groupNodeList.
                        List<Belrobex_Networkelement> containedNodes = GetNodesFromGroup(contextId, aGroup.Group_Id, ref result);
                        if (result.Success && containedNodes.Count != 0)
                        {
                            groupNodeList.Add(aGroup, containedNodes);
                        }
                    }
                    // All groups are returned, including those that have no entries in either map.
                    return allGroups;
                }
            }

            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllGroupsData", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllGroupsData", e.Message);
            }
            // Reached when no context was obtained or an exception was caught.
            return null;
        }

        /// <summary>
        /// Does the same walk as GetAllGroupsWithData but works with ids: it returns a map from
        /// group id to group name and fills two maps from a group id to the ids of its contained
        /// groups and network elements. Unlike the other readers, it returns the name map on every
        /// path, never null.
        /// </summary>
        public Dictionary<int, string> GetAllGroupsWithDataIds(int contextId, out Dictionary<int, List<int>> groupNodeIdList,
         out Dictionary<int, List<int>> groupGroupIdsList, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetAllGroupsWithDataIds");
            groupNodeIdList = new Dictionary<int, List<int>>();
            groupGroupIdsList = new Dictionary<int, List<int>>();
            // Created before the try so that every return hands back this same instance.
            Dictionary<int, string> allGroupsIdandName = new Dictionary<int, string>();
            try
            {
                ConfigDatabaseDataContext ConfigContext = GetDatabaseContext(contextId, ref result, null);
                if (result.Success && ConfigContext != null)
                {
                    List<Belrobex_Group> allGroups = (from aGroupInBelrobex_GroupTable in ConfigContext.Belrobex_Groups select aGroupInBelrobex_GroupTable).ToList();
                    foreach (Belrobex_Group aGroup in allGroups)
                    {
                        // Dictionary.Add throws if the same Group_Id appears twice. The catch
                        // below handles it, and the caller gets the entries added up to that
                        // point.
                        allGroupsIdandName.Add(aGroup.Group_Id, aGroup.Group_Name);
                        // The contained groups are reduced to their ids here. If a group has two
                        // sub-groups with ids 7 and 9, the value stored for it is [7, 9].
                        List<int> containedGroups = GetGroupsFromGroup(contextId, aGroup.Group_Id, ref result).Select(x => x.Group_Id).ToList();
                        if (result.Success && containedGroups.Count != 0)
                        {
                            // As in GetAllGroupsWithData, no key is added when the list is empty
                            // or when result no longer reports success.
                            groupGroupIdsList.Add(aGroup.Group_Id, containedGroups);
                        }
                        // Contained network elements are reduced to their NetworkElement_Id
                        // values.
                        List<int> containedNodes = GetNodesFromGroup(contextId, aGroup.Group_Id, ref result).Select(x => x.NetworkElement_Id).ToList();
                        if (result.Success && containedNodes.Count != 0)
                        {
                            groupNodeIdList.Add(aGroup.Group_Id, containedNodes);
                        }
                    }
                    // On success, every group id is a key here, including groups that are missing
                    // from both out maps.
                    return allGroupsIdandName;
                }
            }

            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllGroupsWithDataIds", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllGroupsWithDataIds", e.Message);
            }
            // The name map is empty when no context was obtained and partly filled when an
            // exception stopped the loop. Callers have to check result to tell either case apart
            // from a database that simply has no groups.
            return allGroupsIdandName;
        }
    }
}
