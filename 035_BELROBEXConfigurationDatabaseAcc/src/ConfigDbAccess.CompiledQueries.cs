/*
 * Holds the configuration database's read queries as static LINQ delegates, built once with
 * Devart's CompiledQuery.Compile and reused by every instance of the partial ConfigDbAccess class.
 * Each delegate takes a ConfigDatabaseDataContext as its first argument and runs against whatever
 * context the caller passes in. That can be an ordinary context or one looked up in the static
 * transactionContexts map, so the same query runs inside or outside a transaction. Most delegates
 * either return a whole table or filter one column by equality against an id, a foreign link
 * column or a description string. All of them return a sequence rather than a single entity, so a
 * key that matches nothing yields an empty result, not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// DB access
    /// </summary>
    public partial class ConfigDbAccess :IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Dictionary with mapping transactionId to context
        /// </summary>
        private static readonly Dictionary<int, ConfigDatabaseDataContext> transactionContexts = new Dictionary<int, ConfigDatabaseDataContext>();
        /// <summary>
        /// Static, so a single value starting at zero is shared by every ConfigDbAccess instance in
        /// the process, like the transactionContexts dictionary above; none of the compiled queries
        /// below reads or changes it.
        /// </summary>
        private static int count = 0;

        #region compiled queries
        /// <summary>
        /// CompiledQuery.Compile turns the lambda into a reusable delegate when the class is first
        /// initialised, not on each call. For example, compiledGetAllComponentSetting(ctx, 7)
        /// returns every setting row whose Lnk_Belrobex_Components is 7, read through ctx. Zero
        /// matching rows give an empty sequence.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Component_Setting>> compiledGetAllComponentSetting =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int componentId) =>
                from i in ctx.Belrobex_Component_Settings where i.Lnk_Belrobex_Components == componentId select i);
        /// <summary>
        /// Both conditions must hold, so this narrows the per-component settings of the query above
        /// to the rows with one Comp_Setting_Key. For component 7 and key "X", only settings linked
        /// to 7 whose key equals "X" come back. The result is still a sequence, and it has more
        /// than one element if several such rows exist.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Component_Setting>> compiledGetComponentSettingByComponentAndKey =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int componentId, string Key) =>
                from i in ctx.Belrobex_Component_Settings where i.Lnk_Belrobex_Components == componentId && i.Comp_Setting_Key == Key select i);

        /// <summary>
        /// Looks up external LAN access rows by AccessExtLan_Id. A missing id yields an empty
        /// sequence, so the caller decides what absence means.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Accessexternallan>> compiledAccessExtLanById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int accessExtLan_Id) =>
                from i in ctx.Belrobex_Accessexternallans where i.AccessExtLan_Id == accessExtLan_Id select i);
        /// <summary>
        /// Parameterless, so it returns the entire external LAN access table, with no filter or
        /// ordering.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Accessexternallan>> compiledGetAllAccessExtLans =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Accessexternallans select i);
        /// <summary>
        /// Returns every master boot daemon row. No key is taken and no ordering is applied, so row
        /// order is whatever the database gives.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Masterbootdaemon>> compiledGetAllMasterBootDaemons =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Masterbootdaemons select i);
        /// <summary>
        /// Returns the whole measurements table unfiltered. The measurement queries that follow
        /// take long keys, unlike the int keys used for most other tables in this file.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Measurement>> compiledGetMeasurements =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Measurements select i);
        /// <summary>
        /// Filters measurements on Measurement_Id. The key is a long, so a measurement id must not
        /// be narrowed to int before it is passed in.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement>> compiledGetMeasurementById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, long measurementId) =>
                from i in ctx.Belrobex_Measurements where i.Measurement_Id == measurementId select i);
        /// <summary>
        /// Returns all results that belong to one measurement, matched through their
        /// Lnk_Belrobex_Measurements column. The argument is the parent measurement's id, for
        /// example the Measurement_Id of a row from compiledGetMeasurementById.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Result>> compiledGetMeasurementResultsForMeasurement =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, long measurementId) =>
                from i in ctx.Belrobex_Measurement_Results where i.Lnk_Belrobex_Measurements == measurementId select i);
        /// <summary>
        /// Looks up a single measurement result by its own Result_Id, as opposed to the previous
        /// query, which filters by the parent measurement.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Result>> compiledGetMeasurementResultById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, long measurementResultId) =>
                from i in ctx.Belrobex_Measurement_Results where i.Result_Id == measurementResultId select i);
        /// <summary>
        /// Matches Measurement_Link_Id, the linked element's own key. To get all linked elements of
        /// a measurement, use the query below.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Linked_Element>> compiledGetMeasurementLinkedElementById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, long measurementLinkedElementId) =>
                from i in ctx.Belrobex_Measurement_Linked_Elements where i.Measurement_Link_Id == measurementLinkedElementId select i);
        /// <summary>
        /// The argument is compared with Lnk_Belrobex_Measurements, so it must be a measurement id,
        /// not a linked-element id. This returns every linked element of that measurement.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Linked_Element>> compiledGetMeasurementLinkedElementByLnkMeasurement =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, long measurementLinkedElementId) =>
                from i in ctx.Belrobex_Measurement_Linked_Elements where i.Lnk_Belrobex_Measurements == measurementLinkedElementId select i);

        /// <summary>
        /// Filters service types on Service_Type_Id. Together with the next two queries, it allows
        /// lookup by id, by description, or a full listing.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Service_Type>> compiledGetServiceTypeById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ServiceTypeId) =>
                from i in ctx.Belrobex_Service_Types where i.Service_Type_Id == ServiceTypeId select i);
        /// <summary>
        /// Returns every service type row with no filter.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Service_Type>> compiledGetServiceTypes =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Service_Types select i);
        /// <summary>
        /// Matches Service_Type_Description exactly against the given string. If several service
        /// types share a description, all of them are returned.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Service_Type>> compiledGetServiceByServiceDescr =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string ServiceTypeName) =>
                from i in ctx.Belrobex_Service_Types where i.Service_Type_Description == ServiceTypeName select i);
        /// <summary>
        /// Looks up GUI views by View_Id. The node, group and link queries below take this same id
        /// as their argument.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_View>> compiledGetGuiViewById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int guiViewId) =>
                from i in ctx.Belrobex_Gui_Views where i.View_Id == guiViewId select i);
        /// <summary>
        /// Finds GUI views whose View_Name equals the argument. The result is a sequence, so
        /// duplicate names produce several rows.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Gui_View>> compiledGetGuiViewByName =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string guiViewName) =>
                from i in ctx.Belrobex_Gui_Views where i.View_Name == guiViewName select i);
        /// <summary>
        /// Returns the nodes belonging to one GUI view through Lnk_Belrobex_Gui_Views. It pairs
        /// with the group and link queries that follow, which filter the same way, so one view id
        /// loads the nodes, groups and links of a view.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewnode>> compiledGetGuiViewNodesByGuiViewId =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int guiViewId) =>
                from i in ctx.Belrobex_Gui_Viewnodes where i.Lnk_Belrobex_Gui_Views == guiViewId select i);
        /// <summary>
        /// Returns the groups of one GUI view, keyed by the same view id as the node query above.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewgroup>> compiledGetGuiViewGroupsByGuiViewId =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int guiViewId) =>
                from i in ctx.Belrobex_Gui_Viewgroups where i.Lnk_Belrobex_Gui_Views == guiViewId select i);
        /// <summary>
        /// Returns the links of one GUI view. Each returned link's id is the argument for the bend
        /// query below.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewlink>> compiledGetGuiViewLinksByGuiViewId =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int guiViewId) =>
                from i in ctx.Belrobex_Gui_Viewlinks where i.Lnk_Belrobex_Gui_Views == guiViewId select i);
        /// <summary>
        /// Filters on Lnk_Belrobex_Gui_ViewLinks, so it takes a view link id, not a view id.
        /// Collecting the bends of a whole view means one call per link id returned by
        /// compiledGetGuiViewLinksByGuiViewId.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewlinkbend>> compiledGetGuiViewLinkBendByGuiViewLinkId =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int guiViewLinkId) =>
                from i in ctx.Belrobex_Gui_Viewlinkbends where i.Lnk_Belrobex_Gui_ViewLinks == guiViewLinkId select i);
        /// <summary>
        /// Returns every GUI view row unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Gui_View>> compiledGetAllGuiViews =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Gui_Views select i);

        /// <summary>
        /// Looks up label switched path rows by Lsp_Id. It is the only compiled query for that
        /// table in this file.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lsp>> compiledGetLSPById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int LSPId) =>
                from i in ctx.Belrobex_Lsps where i.Lsp_Id == LSPId select i);


        /// <summary>
        /// Returns the full feature toggle table. No key is taken, so any filtering by toggle
        /// happens in the caller.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Feature_Toggle>> compiledGetAllFeatureToggles =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Feature_Toggles select i);

        /// <summary>
        /// Returns every network element address type. Their NetworkElement_AddressType_Descr
        /// values are what compiledGetAllNetworkElementTypesbyAddressType matches against.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Networkelement_Addresstype>> compiledGetAllNetworkElementAddressTypes =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Networkelement_Addresstypes select i);
        /// <summary>
        /// Returns every network element type unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Networkelement_Type>> compiledGetAllNetworkElementTypes =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Networkelement_Types select i);
        /// <summary>
        /// Filters through the navigation property Belrobex_Networkelement_Addresstype, so the
        /// address type's description is compared on the related row. Passing a description returns
        /// every element type whose linked address type has that exact description.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Networkelement_Type>> compiledGetAllNetworkElementTypesbyAddressType =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string description) =>
                from i in ctx.Belrobex_Networkelement_Types where i.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr == description select i);
        /// <summary>
        /// Looks up a network element by its own NetworkElement_Id. The argument is the same kind
        /// of id that the VLAN and licence queries take as a link.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Networkelement>> compiledGetNetworkElementById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int networkElementId) =>
                from i in ctx.Belrobex_Networkelements where i.NetworkElement_Id == networkElementId select i);
        /// <summary>
        /// Matches NetworkElement_Type_Descr exactly. Unlike the address type query above, it
        /// compares the type's own description.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Networkelement_Type>> compiledGetNetworkElementTypeByDescription =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string description) =>
                from i in ctx.Belrobex_Networkelement_Types where i.NetworkElement_Type_Descr == description select i);
        /// <summary>
        /// Returns the network elements whose Lnk_Belrobex_NetworkElements points at the given id,
        /// not the element with that id. Use compiledGetNetworkElementById for the element itself.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Networkelement>> compiledGetNetworkElementsByLnkBelrobexNetworkElement =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int Lnk_Belrobex_NetworkElement) =>
                from i in ctx.Belrobex_Networkelements where i.Lnk_Belrobex_NetworkElements == Lnk_Belrobex_NetworkElement select i);

        /// <summary>
        /// Looks up reports by Report_Id. That id is also the argument to the report links query
        /// below.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Report>> compiledGetReportById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ReportId) =>
                from i in ctx.Belrobex_Reports where i.Report_Id == ReportId select i);
        /// <summary>
        /// Returns rows from the report link table whose Lnk_Belrobex_Reports equals the given
        /// report id. The link rows themselves are returned, not the entities they point to.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Reports_Link>> compiledGetReportLinksByReportById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ReportId) =>
                from i in ctx.Belrobex_Lt_Reports_Links where i.Lnk_Belrobex_Reports == ReportId select i);
        /// <summary>
        /// Returns every report row unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Report>> compiledGetReports =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Reports select i);

        /// <summary>
        /// Looks up schedules by Schedule_Id.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Schedule>> compiledGetScheduleById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ScheduleId) =>
                from i in ctx.Belrobex_Schedules where i.Schedule_Id == ScheduleId select i);
        /// <summary>
        /// Returns the whole schedule table.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Schedule>> compiledGetSchedules =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Schedules select i);
        /// <summary>
        /// Looks up scheduled actions by ScheduleAction_Id. Actions are queried independently here,
        /// not through their schedule.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Scheduleaction>> compiledGetScheduledActionById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ScheduleActionId) =>
                from i in ctx.Belrobex_Scheduleactions where i.ScheduleAction_Id == ScheduleActionId select i);
        /// <summary>
        /// Returns every scheduled action row unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Scheduleaction>> compiledGetScheduledActions =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Scheduleactions select i);
        /// <summary>
        /// Looks up licences by their own License_Id, as opposed to the network element lookup that
        /// follows.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_License>> compiledGetLicenseById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int LicenseId) =>
                from i in ctx.Belrobex_Licenses where i.License_Id == LicenseId select i);
        /// <summary>
        /// The parameter is matched against Lnk_Belrobex_NetworkElement, so it takes a network
        /// element id. Several licences per element come back if several rows link to it.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_License>> compiledGetLicenseByNetworkId =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int NodeId) =>
                from i in ctx.Belrobex_Licenses where i.Lnk_Belrobex_NetworkElement == NodeId select i);
        /// <summary>
        /// Returns the complete licence table.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_License>> compiledGetLicenses =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Licenses select i);

        /// <summary>
        /// Looks up protocol types by Protocol_Type_Id.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Type>> compiledGetProtocolTypeById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtocolTypeId) =>
                from i in ctx.Belrobex_Protocol_Types where i.Protocol_Type_Id == ProtocolTypeId select i);
        /// <summary>
        /// Despite its name, this queries protocol types by their description and returns
        /// Belrobex_Protocol_Type rows.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Protocol_Type>> compiledGetProtPropByProtDescr =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string ProtocolTypeName) =>
                from i in ctx.Belrobex_Protocol_Types where i.Protocol_Type_Description == ProtocolTypeName select i);
        /// <summary>
        /// Returns every protocol type unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Protocol_Type>> compiledGetProtocolTypes =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Protocol_Types select i);
        /// <summary>
        /// Looks up protocol property containers by ProtProp_Id. This is the id that the link table
        /// queries below compare against Lnk_Belrobex_Protocol_Property_Containers.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Property_Container>> compiledGetProtPropContById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtPropId) =>
                from i in ctx.Belrobex_Protocol_Property_Containers where i.ProtProp_Id == ProtPropId select i);
        /// <summary>
        /// Returns the link table rows that tie property containers to the given protocol id. The
        /// next query follows the same rows through to the containers themselves.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocol =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtocolId) =>
                from i in ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols where i.Lnk_Belrobex_Protocols == ProtocolId select i);
        /// <summary>
        /// Uses the same protocol filter as the query above but projects each link row to its
        /// Belrobex_Protocol_Property_Container. There is no Distinct, so if a container is linked
        /// to the protocol by two rows, it appears twice in the result.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Property_Container>> compiledGetAllProtocolPropertyContainersForProtocol =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtocolId) =>
                from i in ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols where i.Lnk_Belrobex_Protocols == ProtocolId select i.Belrobex_Protocol_Property_Container);
        /// <summary>
        /// Filters the link table by property container id instead of by protocol. It answers which
        /// protocols a container is attached to, returning the link rows themselves.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocolPropContainer =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtPropId) =>
                from i in ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols where i.Lnk_Belrobex_Protocol_Property_Containers == ProtPropId select i);
        /// <summary>
        /// Both ids must match, so this returns only the link rows joining one specific container
        /// to one specific protocol. An empty result means the two are not linked. Note the
        /// argument order: container id first, then protocol id.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocolPropContainerAndProtocol =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtPropId, int ProtId) =>
                from i in ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols where i.Lnk_Belrobex_Protocol_Property_Containers == ProtPropId && i.Lnk_Belrobex_Protocols == ProtId select i);
        /// <summary>
        /// Looks up protocols by Protocol_Id, the value that the link table queries above compare
        /// against Lnk_Belrobex_Protocols.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol>> compiledGetProtocolById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ProtocolId) =>
                from i in ctx.Belrobex_Protocols where i.Protocol_Id == ProtocolId select i);
        /// <summary>
        /// Returns every protocol row unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Protocol>> compiledGetProtocols =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Protocols select i);

        /// <summary>
        /// Filters the link table on Lnk_Belrobex_Protocol_Property_Containers, the same column and
        /// comparison as compiledGetAllPropertyPropContainersForProtocolPropContainer. The same
        /// container id therefore yields the same link rows from both queries.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetPpcEntriesInBelrobex_Lt_Protocol_Prop_Containers_Protocols =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int PpcId) =>
                from i in ctx.Belrobex_Lt_Protocol_Prop_Containers_Protocols where i.Lnk_Belrobex_Protocol_Property_Containers == PpcId select i);

        /// <summary>
        /// Returns the entire component table. The component settings queries at the top take these
        /// components' ids.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Component>> compiledGetAllComponents =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Components select i);
        /// <summary>
        /// Looks up connections by Connection_Id.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Connection>> compiledGetConnectionById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int ConnectionId) =>
                from i in ctx.Belrobex_Connections where i.Connection_Id == ConnectionId select i);
        /// <summary>
        /// Returns every connection row unfiltered.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Connection>> compiledGetAllConnections =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Connections select i);

        /// <summary>
        /// Looks up VLANs by their own Vlan_Id. The two queries that follow instead select VLANs by
        /// what they are linked to.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledVlanById =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int vlanId) =>
                from i in ctx.Belrobex_Vlans where i.Vlan_Id == vlanId select i);
        /// <summary>
        /// Returns the VLANs whose Lnk_Belrobex_Services equals the given service id. Several VLANs
        /// linked to one service all come back.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledGetVlanByLnkBelrobexService =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int Lnk_Belrobex_Service) =>
                from i in ctx.Belrobex_Vlans where i.Lnk_Belrobex_Services == Lnk_Belrobex_Service select i);
        /// <summary>
        /// Returns the VLANs linked to one network element through Lnk_Belrobex_NetworkElements.
        /// The argument is a NetworkElement_Id, such as one used with
        /// compiledGetNetworkElementById.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledGetVlanByLnkBelrobexNode =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int Lnk_Belrobex_NetworkElement) =>
                from i in ctx.Belrobex_Vlans where i.Lnk_Belrobex_NetworkElements == Lnk_Belrobex_NetworkElement select i);
        /// <summary>
        /// Returns the whole VLAN table with no filter. It is the last of the compiled queries in
        /// this region.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Vlan>> compiledGetAllVlans =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx) =>
                from i in ctx.Belrobex_Vlans select i);
        #endregion
    }
}
