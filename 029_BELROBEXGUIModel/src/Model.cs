/*
 * Part of the GUI model that finds plug-in registrations by reflection, stores and loads GUI views
 * through the database service client, and keeps in-memory sets of DCN entry points, measured
 * links and configured links. The two Retrieve scans fill the monitoring-info and DLL-info
 * dictionaries, and the Get methods that follow hand out those same live dictionaries. View
 * methods pass Statics.UserCookie to the database client and reduce its MethodResult to a bool.
 * Entry points are created on background workers whose completion handlers only speak up on
 * failure. The service client properties read and write the shared Statics fields, so a change
 * made through one model is seen everywhere.
 */
namespace BELROBEX.GUIModel
{
    #region

    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Windows;

    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.Common.Util;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.IocContainer;
    using BELROBEX.NetworkConfigurator;



    using CounterData = BELROBEX.CounterData;



    #endregion
    #region DevExpress

    using DevExpress.Xpf.Core;

    #endregion

    #endregion

    public partial class Model : IModel
    {
        /// <summary>
        /// Starts null and is filled by the GraphsLayoutService getter on first access.
        /// </summary>
        private IGraphsLayoutService graphsLayoutService;

        #region Group state

        /// <summary>
        /// Named booleans for group expand state: Expanded is true and NotExpanded is false, for
        /// both the normal and the expert group.
        /// </summary>
        public const Boolean GroupExpanded = true;

        public const Boolean GroupNotExpanded = false;

        #endregion

        #region Expert Group state

        public const Boolean GroupExpertExpanded = true;

        public const Boolean GroupExpertNotExpanded = false;

        #endregion

        #region Private memebers

        public const Int32 SHORT_NAME_CHAR_LIMIT = 9;

        private Cookie user_Cookie;
        private int serverPingInterval;
        private int allowedConsecutivePingErrors;

        #endregion

        #region private methods
        /// <summary>
        /// Method to retrieve the monitoring info constructors.
        /// </summary>
        private void RetrieveMonitoringInfoConstructors()
        {
            // ToList takes a fixed snapshot of the scanner's results before any type is
            // instantiated.
            List<Type> monitoringInfoTypes = AssemblyScanner.GetAllDerivedTypesFrom(typeof(IGuiRegisteredMonitoringInfo), false).ToList();

            foreach (Type type in monitoringInfoTypes)
            {
                // Each registering type is built with its parameterless constructor. If a type
                // lacks one, Activator throws and the rest of the scan is abandoned. GetTypes
                // yields pairs of a key and a ConstructorInfo.
                foreach (var entry in ((IGuiRegisteredMonitoringInfo)(Activator.CreateInstance(type))).GetTypes())
                {
                    // The constructor is invoked once with no arguments only to test that it
                    // produces a MonitoringInfo. That instance is thrown away and only the
                    // ConstructorInfo is kept, so later users can build fresh instances from it.
                    if (entry.Value.Invoke(new object[0]) is MonitoringInfo)
                    {
                        // The first registration of a key wins. For example, if two types both
                        // register "X", the one the scanner returned first is kept and the other
                        // is ignored without notice.
                        if (!monitoringInfosConstructors.ContainsKey(entry.Key))
                        {
                            monitoringInfosConstructors.Add(entry.Key, entry.Value);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the live dictionary, not a copy, so a caller that adds or removes entries
        /// changes the model's registry.
        /// </summary>
        public Dictionary<string, ConstructorInfo> GetMonitoringInfos() {
            return monitoringInfosConstructors;
        }

        
        public IGraphsLayoutService GraphsLayoutService
        {
            // Resolved from the IoC container on first use and cached by the ?? assignment. If the
            // container returns null, the next access tries again.
            get { return this.graphsLayoutService ?? (this.graphsLayoutService = IoContainer.Container.GetInstanceOf<IGraphsLayoutService>()); }
        }


        /// <summary>
        /// Returns true only when the client call returns true and its MethodResult also reports
        /// success. Any exception becomes false.
        /// </summary>
        public bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData)
        {
            MethodResult result = new MethodResult();
            try
            {
                // The && short-circuits, so result.Success is read only after the call has filled
                // result through its out parameter.
                if (this.IWCF_DBS.SaveGuiViewToDataBase(viewName, guiViewData, Statics.UserCookie, out result) && result.Success)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The error code goes into the local result, which is not returned, so the caller
                // only sees false.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, new object[] { ex.ToString() }));
            }
            return false;
        }

        /// <summary>
        /// Unlike the other view methods there is no try/catch, so exceptions from the client,
        /// including a null IWCF_DBS, reach the caller.
        /// </summary>
        public bool RenameGuiView(string oldViewName, string newViewName)
        {
            MethodResult result = new MethodResult();
            IWCF_DBS.RenameGuiViewInDataBase(oldViewName, newViewName, Statics.UserCookie, ref result);
            return (result.Success);
        }

        public bool RetrieveDefaultGuiViewFromDataBase(out string viewName)
        {
            MethodResult result = new MethodResult();
            // viewName is cleared first so the out parameter is empty when the method returns
            // early on a missing client or an exception.
            viewName = string.Empty;
            try
            {
                // A missing database client gives false instead of an exception.
                if (this.IWCF_DBS == null)
                    return false;
                this.IWCF_DBS.RetrieveDefaultGuiViewFromDataBase(out viewName, Statics.UserCookie, ref result);
                // On failure, viewName keeps whatever the client wrote, so callers should trust it
                // only when true is returned.
                if (result.Success)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, new object[] { ex.ToString() }));
                return false;
            }
        }


        public bool RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData)
        {
            // Cleared before the call so an exception leaves guiViewData null alongside the false
            // result.
            guiViewData = null;
            MethodResult result = new MethodResult();
            try
            {
                this.IWCF_DBS.RetrieveGuiViewFromDataBase(viewName, out guiViewData, Statics.UserCookie, ref result);
                if (result.Success)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, new object[] { ex.ToString() }));
                return false;
            }
        }

        public bool DeleteGuiViewFromDataBase(string viewName)
        {
            MethodResult result = new MethodResult();
            try
            {
                // There is no null check on the client here; a NullReferenceException is caught
                // below and becomes false.
                this.IWCF_DBS.DeleteGuiViewFromDataBase(viewName, Statics.UserCookie, ref result);
                return result.Success;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, new object[] { ex.ToString() }));
            }
            return false;
        }

        #region DllInfo

        /// <summary>
        /// Uses the same reflection scan as the monitoring-info version, but it stores the DllInfo
        /// object that each constructor builds rather than the constructor itself. Every lookup for
        /// a key therefore returns one shared instance.
        /// </summary>
        private void RetrieveDllInfoConstructors()
        {
            List<Type> allDerivedTypesFrom = AssemblyScanner.GetAllDerivedTypesFrom(typeof(IGuiRegisteredInfo), false).ToList();

            foreach (Type telnetModelComponent in allDerivedTypesFrom)
            {
                foreach (var entry in ((IGuiRegisteredInfo)(Activator.CreateInstance(telnetModelComponent))).GetTypes())
                {
                    // The as cast yields null for products that are not DllInfo, and those entries
                    // are skipped.
                    DllInfo newDllInfo = entry.Value.Invoke(new object[0]) as DllInfo;
                    if (newDllInfo != null)
                    {
                        // The first key wins, as in RetrieveMonitoringInfoConstructors.
                        if (!dllInfos.ContainsKey(entry.Key))
                        {
                            dllInfos.Add(entry.Key, newDllInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, DllInfo> GetDllInfos()
        {
            return dllInfos;
        }
        /// <summary>
        /// When typeName is unknown, dllInfo is left as the caller passed it and false is returned.
        /// When it is found, the ref is overwritten and true is returned.
        /// </summary>
        public bool GetDllInfoForType(string typeName, ref DllInfo dllInfo)
        {
            if (dllInfos.ContainsKey(typeName))
            {
                dllInfo = dllInfos[typeName];
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Gets the measured nodes.
        /// </summary>
        /// <returns>IList of IElement</returns>
        public List<IElement> GetMeasuredNodes()
        {
            // Collects MeasuredNode children of MeasuredRoot, then Cast and ToList build a new
            // list typed as IElement.
            var children = MeasuredRoot.GetAllChildrenOfType<MeasuredNode>(true);
            var values = children.Cast<IElement>().ToList();
            return values;
        }

        #region Create and remove entry points

        /// <summary>
        /// Create a DCN root folder.
        /// </summary>
        /// <param name="name">Name of the root folder.</param>
        /// <param name="ip">IP of the root folder</param>
        /// <param name="gateway">Gateway of the root folder</param>
        /// <param name="rangeStart">Range start of the root folder</param>
        /// <param name="rangeMask">Range mask of the root folder</param>
        /// <param name="snmpCommunity">SNMP community of the root folder</param>
        /// <param name="snmpUser">SNMP user of the root folder</param>
        /// <param name="snmpAuthPassword">SNMP authentication password of the root folder</param>
        /// <param name="snmpPrivPassword">SNMP privacy password of the root folder</param>
        /// <param name="result">MethodResult</param>
        public void CreateDcnEntryPoint(
        String name, String ip, String gateway, String rangeStart, String rangeMask,
        String snmpCommunity, String snmpUser,
        String snmpAuthPassword, String snmpPrivPassword, ref MethodResult result)
        {
            // The worker receives every parameter plus the current user cookie. The method returns
            // at once, and the outcome arrives through BwDoneEvent rather than through result.
            BWImCreateEntryPoint bw = new BWImCreateEntryPoint(
                name, ip, gateway, rangeStart, rangeMask,
                snmpCommunity,
                snmpUser, snmpAuthPassword, snmpPrivPassword, Statics.UserCookie);

            // The handler is attached before RunWorkerAsync so the completion event cannot fire
            // unobserved.
            bw.BwDoneEvent += bwImCreateEntryPoint_BwDoneEvent;
            bw.RunWorkerAsync();
        }

        private void bwImCreateEntryPoint_BwDoneEvent(object sender, EventArgs e)
        {
            // Success is silent. Only a failed result reaches the user, as a message box.
            var resultEvent = e as BWResultEventArgs;

            if (!resultEvent.Result.Success)
            {
                // Modal box owned by the main window, showing every result message on its own line
                // under a translated title.
                DXMessageBox.Show(
                    Application.Current.MainWindow,
                    resultEvent.Result.ToMultiLineString(),
                    GuiTranslation.Translate("TitleActionFailed"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Create a DCN backup entry point.
        /// </summary>
        /// <param name="name">Name of the backup entry point.</param>
        /// <param name="ip">IP of the backup entry point</param>
        /// <param name="gateway">Gateway of the backup entry point</param>
        /// <param name="primaryEndPointName">the primary entry point of this backup entry point.</param>
        /// <param name="result">MethodResult</param>
        public void CreateDcnBackupEntryPoint(
        String name, String ip, String gateway, String primaryEndPointName, ref MethodResult result)
        {
            // Same asynchronous pattern as CreateDcnEntryPoint. The result parameter is not
            // written, and failures surface in the done handler.
            BWImCreateBackupEntryPoint bw = new BWImCreateBackupEntryPoint(name, ip, gateway, primaryEndPointName, Statics.UserCookie);
            bw.BwDoneEvent += bwImCreateBackupEntryPoint_BwDoneEvent;
            bw.RunWorkerAsync();
        }

        private void bwImCreateBackupEntryPoint_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs resultEvent = e as BWResultEventArgs;

            if (!resultEvent.Result.Success)
            {
                DXMessageBox.Show(
                    Application.Current.MainWindow,
                    resultEvent.Result.ToMultiLineString(),
                    GuiTranslation.Translate("TitleActionFailed"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Gets the DCN enty points.
        /// </summary>
        /// <param name="result">MethodResult</param>
        /// <returns>IList of IElement</returns>
        public Dictionary<String, IElement> GetDcnEntryPoints(ref MethodResult result)
        {
            // A new dictionary is built so callers cannot add or remove model entry points through
            // it. The element objects themselves are still shared.
            var entryPoints = new Dictionary<String, IElement>();

            foreach (var entry in dcnEntryPoints)
            {
                entryPoints.Add(entry.Key, entry.Value);
            }

            return entryPoints;
        }

        /// <summary>
        /// Add a DCN entry point to the list.
        /// </summary>
        /// <param name="entryPoint">the new entry point to add</param>
        /// <param name="result">MethodResult</param>
        public void AddToDcnEntryPoints(EntryPoint entryPoint, ref MethodResult result)
        {
            // Entry points are keyed by ElementAddressName. A second entry point with the same
            // name is not added, and generalExceptionInMethod is recorded in result instead.
            if (!dcnEntryPoints.ContainsKey(entryPoint.ElementAddressName))
            {
                dcnEntryPoints.Add(entryPoint.ElementAddressName, entryPoint);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod));
            }
        }

        /// <summary>
        /// Delete a DCN entry point from the list.
        /// </summary>
        /// <param name="entryPointName">the name of the entry point to delete.</param>
        /// <param name="result">MethodResult</param>
        public void RemoveFromDcnEntryPoints(String entryPointName, ref MethodResult result)
        {
            // Removing an unknown name does nothing, and result is left untouched.
            dcnEntryPoints.Remove(entryPointName);
        }
        #endregion

        #region Measured links

        /// <summary>
        /// Get the measured links.
        /// </summary>
        /// <param name="result">MethodResult</param>
        /// <returns>IList of IElement</returns>
        public List<IElement> GetMeasuredLinks(ref MethodResult result)
        {
            // ToList returns a copy, so changes to the returned list do not affect measuredLinks.
            return measuredLinks.ToList<IElement>();
        }

        /// <summary>
        /// Get the measured links for specific a address.
        /// </summary>
        /// <param name="addresses">The address to get the measured link for</param>
        /// <returns></returns>
        public List<IElement> GetMeasuredLinks(IEnumerable<LinkAddress> addresses)
        {
            // The link addresses are upcast to Address so they can be compared with
            // ElementAddress. Contains scans the whole list once per link, so the cost grows with
            // links × addresses.
            var addrs = addresses.ToList<Address>();
            var filteredMeasuredLinks =
                measuredLinks.ToList<IElement>().Where(link => addrs.Contains(link.ElementAddress)).ToList<IElement>();
            return filteredMeasuredLinks;
        }

        /// <summary>
        /// Get the measured link for specific a address.
        /// </summary>
        /// <param name="measuredLinkAddress">The address to get the measured link for</param>
        /// <returns></returns>
        public MeasuredLink GetMeasuredLink(LinkAddress measuredLinkAddress)
        {
            // Linear search by address equality. It returns the first match, or null when none is
            // found.
            foreach (MeasuredLink measuredLink in measuredLinks)
            {
                if (measuredLink.ElementAddress.Equals(measuredLinkAddress))
                {
                    return measuredLink;
                }
            }
            return null;
        }

        /// <summary>
        /// Add a measured link to the list.
        /// </summary>
        /// <param name="link">the link to add</param>
        /// <param name="result">MethodResult</param>
        public void AddToMeasuredLinks(MeasuredLink link, ref MethodResult result)
        {
            // Contains uses the link's equality, so adding the same link again is ignored without
            // touching result.
            if (!measuredLinks.Contains(link))
            {
                measuredLinks.Add(link);
            }
        }

        /// <summary>
        /// Delete a measured link from the list.
        /// </summary>
        /// <param name="measuredLinkToRemove">the link to delete.</param>
        /// <param name="result">MethodResult</param>
        public void RemoveFromMeasuredLinks(MeasuredLink measuredLinkToRemove, ref MethodResult result)
        {
            // The loop returns right after Remove, so the enumerator never advances over the
            // modified collection.
            foreach (MeasuredLink measuredLink in measuredLinks)
            {
                if (measuredLink == measuredLinkToRemove)
                {
                    // The link is disposed before it is removed, so the caller must not use it
                    // afterwards.
                    measuredLink.Dispose();
                    measuredLinks.Remove(measuredLink);
                    return;
                }
            }
        }

        public void RemoveAllMeasuredLinks(ref MethodResult result)
        {

        }


        /// <summary>
        /// Only links whose address is a LinkAddress are checked. A match on either endpoint
        /// counts, and the first such link is returned, or null.
        /// </summary>
        public MeasuredLink GetMeasuredLinkContainingEndpointAddress(Address endPointAddress)
        {
            foreach (MeasuredLink link in measuredLinks)
            {
                if (link.ElementAddress is LinkAddress)
                {
                    LinkAddress linkAddress = link.ElementAddress as LinkAddress;
                    if (linkAddress.FirstEndPoint.Equals(endPointAddress) || linkAddress.SecondEndPoint.Equals(endPointAddress))
                    {
                        return link;
                    }
                }
            }

            return null;
        }


        #endregion

        #region Configured links

        /// <summary>
        /// Get the configured links.
        /// </summary>
        /// <param name="result">MethodResult</param>
        /// <returns>IList of IElement</returns>
        public List<IElement> GetConfiguredLinks(ref MethodResult result)
        {
            // Copies the configured links into a new IElement list, detached from the model's
            // collection.
            return new List<IElement>(configuredLinks);
        }

        /// <summary>
        /// Get the configured links that has the specified node as a source or target node.
        /// </summary>
        /// <param name="node">the node. Source or target node.</param>
        /// <returns>IList of ConfiguredLink</returns>
        public List<ConfiguredLink> GetConfiguredLinks(IElement node)
        {
            // A link is included when the node equals either its source or its target, so a
            // self-loop appears only once.
            return configuredLinks.Where(l => l.SourceNode.Equals(node) || l.TargetNode.Equals(node)).ToList();
        }

        /// <summary>
        /// Get the configured link with specified link id.
        /// </summary>
        /// <param name="linkId"></param>
        /// <returns>ConfiguredLink</returns>
        public IElement GetConfiguredLinksById(long linkId)
        {
            // Linear search by ElementId. It returns the first link with that id, or null.
            foreach (ConfiguredLink link in configuredLinks)
            {
                if (link.ElementId == linkId)
                {
                    return link;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the Link for specific a address.
        /// </summary>
        /// <param name="configuredLinkAddress">The configured link address</param>
        public ConfiguredLink GetConfiguredLink(LinkAddress configuredLinkAddress)
        {
            // Returns the first configured link whose address equals the given one, or null.
            foreach (ConfiguredLink configuredLink in configuredLinks)
            {
                if (configuredLink.ElementAddress.Equals(configuredLinkAddress))
                {
                    return configuredLink;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetMeasuredLinkContainingEndpointAddress for configured links: either endpoint
        /// may match, and the first hit wins.
        /// </summary>
        public ConfiguredLink GetConfiguredLinkContainingEndpointAddress(Address endPointAddress)
        {
            foreach (ConfiguredLink link in configuredLinks)
            {
                if (link.ElementAddress is LinkAddress)
                {
                    LinkAddress linkAddress = link.ElementAddress as LinkAddress;
                    if (linkAddress.FirstEndPoint.Equals(endPointAddress) || linkAddress.SecondEndPoint.Equals(endPointAddress))
                    {
                        return link;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Add a configured link to the list.
        /// </summary>
        /// <param name="link">The link to add</param>
        /// <param name="result">MethodResult</param>
        public void AddToConfiguredLinks(ConfiguredLink link, ref MethodResult result)
        {
            // Duplicates by equality are ignored without any error in result.
            if (!configuredLinks.Contains(link))
            {
                configuredLinks.Add(link);
            }
        }

        /// <summary>
        /// Delete a configured link from the list.
        /// </summary>
        /// <param name="configuredLinkToRemove">The link to delete</param>
        /// <param name="result">MethodResult</param>
        public void RemoveFromConfiguredLinks(ConfiguredLink configuredLinkToRemove, ref MethodResult result)
        {
            // Unlike RemoveFromMeasuredLinks, the link is not disposed. The early return keeps the
            // enumeration valid after Remove.
            foreach (ConfiguredLink configuredLink in configuredLinks)
            {
                if (configuredLink == configuredLinkToRemove)
                {
                    configuredLinks.Remove(configuredLink);
                    return;
                }
            }
        }
        #endregion

        #region

        /// <summary>
        /// Static group keys. Each returns its own name without the _KEY suffix, except
        /// FXS8_STATUS_KEY, whose value keeps the suffix.
        /// </summary>
        public static String GROUP_DEF_GENERIC_KEY { get { return "GROUP_DEF_GENERIC"; } }
        public static String GROUP_DEF_STATUS_KEY { get { return "GROUP_DEF_STATUS"; } }
        public static String GROUP_DEF_SPECIFIC_KEY { get { return "GROUP_DEF_SPECIFIC"; } }
        public static String GROUP_DEF_INVISIBLE_KEY { get { return "GROUP_DEF_INVISIBLE"; } }

        public static String GROUP_IEEE1588_KEY { get { return "GROUP_IEEE1588"; } }
        public static String GROUP_IEEE1588PORTSETTINGS_KEY { get { return "GROUP_IEEE1588PORTSETTINGS"; } }
        public static String GROUP_E1PORTCONFIGURATION_KEY { get { return "GROUP_E1PORTCONFIGURATION"; } }
        public static String GROUP_SFP_SPECIFIC_KEY { get { return "GROUP_SFP_SPECIFIC"; } }
        public static String GROUP_SMART_SFP_SPECIFIC_KEY { get { return "GROUP_SMART_SFP_SPECIFIC"; } }
        public static String GROUP_XFP_SPECIFIC_KEY { get { return "GROUP_XFP_SPECIFIC"; } }
        public static String GROUP_POE_SPECIFIC_KEY { get { return "GROUP_POE_SPECIFIC"; } }
        public static String GROUP_POE_SETTINGS_KEY { get { return "GROUP_POE_SETTINGS"; } }
        public static String GROUP_POE_DIAGNOSTICS_KEY { get { return "GROUP_POE_DIAGNOSTICS"; } }
        public static String GROUP_MRP_SETTINGS_KEY { get { return "GROUP_MRP_SETTINGS"; } }
        public static String GROUP_EXPERT_KEY { get { return "GROUP_EXPERT"; } }
        public static String GROUP_DIGITAL_IO_KEY { get { return "GROUP_DIGITAL_IO"; } }
        public static String GROUP_TEST_LOOPBACK_KEY { get { return "GROUP_TEST_LOOPBACK"; } }
        public static String GROUP_DEF_SFP_KEY { get { return "GROUP_DEF_SFP"; } }
        public static String GROUP_DEF_TEMPERATURE_KEY { get { return "GROUP_DEF_TEMPERATURE"; } }
        public static String GROUP_DEF_HARDWARE_OPERATIONAL_ERRORS_KEY { get { return "GROUP_DEF_HARDWARE_OPERATIONAL_ERRORS"; } }
        public static String GROUP_DEF_REDUNDANCYPROPERTIES_KEY { get { return "GROUP_DEF_REDUNDANCYPROPERTIES"; } }

        public static String GROUP_STORM_CONTROL_KEY { get { return "GROUP_STORM_CONTROL"; } }

        public static String GROUP_DEF_CE_SERIAL_PORT_PROPS_KEY { get { return "GROUP_DEF_CE_SERIAL_PORT_PROPS"; } }
        public static String GROUP_DEF_SERIAL_ETHERNET_PORT_PROPS_KEY { get { return "GROUP_DEF_SERIAL_ETHERNET_PORT_PROPS"; } }
        public static String GROUP_DEF_SERIAL_ETHERNET_SETTINGS_KEY { get { return "GROUP_DEF_SERIAL_ETHERNET_SETTINGS"; } }
        public static String GROUP_DEF_CIRCUIT_EMULATION_PORT_PROPS_KEY { get { return "GROUP_DEF_CIRCUIT_EMULATION_PORT_PROPS"; } }
        public static String GROUP_DEF_CIRCUIT_EMULATION_KEY { get { return "GROUP_DEF_CIRCUIT_EMULATION"; } }
        public static String GROUP_DEF_GENERIC_PORT_PROPS_KEY { get { return "GROUP_DEF_GENERIC_PORT_PROPS"; } }
        public static String GROUP_DEF_2W4W_PORT_PROPS_KEY { get { return "GROUP_DEF_2W4W_PORT_PROPS"; } }
        public static String GROUP_DEF_CODIR_PORT_PROPS_KEY { get { return "GROUP_DEF_CODIR_PORT_PROPS"; } }

        public static String GROUP_DEF_INVISIBLE_STATEPROPS_KEY { get { return "GROUP_DEF_INVISIBLE_STATEPROPS"; } }
        public static String GROUP_DEF_2OLS_PORT_PROPS_KEY { get { return "GROUP_DEF_2OLS_PORT_PROPS"; } }
        public static String GROUP_DEF_2OLS_IFM_SPECIFIC_KEY { get { return "GROUP_DEF_2OLS_IFM_SPECIFIC"; } }
        public static String GROUP_DEF_2OLS_OPTICAL_PORT_PORT_PROPS_KEY { get { return "GROUP_DEF_2OLS_OPTICAL_PORT_PORT_PROPS"; } }
        public static String GROUP_DEF_2OLS_OPTICAL_PORT_PORT_STATUS_KEY { get { return "GROUP_DEF_2OLS_OPTICAL_PORT_PORT_STATUS"; } }
        public static String GROUP_DEF_2OLS_PORT_SPECIFIC_KEY { get { return "GROUP_DEF_2OLS_PORT_SPECIFIC"; } }

        public static String GROUP_DEF_CSM_DISPLAY_KEY { get { return "GROUP_DEF_CSM_DISPLAY"; } }

        public static String GROUP_STATES_KEY { get { return "GROUP_STATES"; } }
        public static String GROUP_POWEROVERETH_KEY { get { return "GROUP_POWEROVERETH"; } }

        public static String GROUP_MRPINFORMATION_KEY { get { return "GROUP_MRPINFORMATION"; } }
        public static String GROUP_POWEROVERETHDIAGNOSTICS_KEY { get { return "GROUP_POWEROVERETHDIAGNOSTICS"; } }
        public static String GROUP_POWEROVERETHSETTINGS_KEY { get { return "GROUP_POWEROVERETHSETTINGS"; } }
        public static String GROUP_VERSIONINFO_KEY { get { return "GROUP_VERSIONINFO"; } }

        public static String GROUP_DISPLAY_KEY { get { return "GROUP_DISPLAY"; } }
        public static String GROUP_REDUNDANCY_KEY { get { return "GROUP_REDUNDANCY"; } }

        public static String FXS8_STATUS_KEY { get { return "FXS8_STATUS_KEY"; } }

        public static String GROUP_CONNECTION_PARAMETERS_KEY { get { return "GROUP_CONNECTION_PARAMETERS"; } }
        public static String GROUP_USER_PARAMETERS_KEY { get { return "GROUP_USER_PARAMETERS"; } }
        
        #endregion

        /// <summary>
        /// Get-only auto-properties, so these flags can only be set when the model is constructed.
        /// </summary>
        public bool AppExpertMode { get; }

        public bool AppDebugEnabled { get; }

        public bool AppExportEnabled { get; }

        public string AppLanguage { get; set; }

        public IGuiWizardFactory GuiWizardFactory { get; }

        public GuiAssuranceFactory GuiAssuranceFactory { get; private set; }

        public GuiInventoryFactory GuiInventoryFactory { get; private set; }

        public NetworkElementFactory GuiNetworkElementFactory { get; private set; }

        public String UmUserName { get; set; }

        /// <summary>
        /// Read-only pass-through to Statics, so every model instance shares the same database
        /// client.
        /// </summary>
        public WCFDatabaseServerClient IWCF_DBS => Statics.IWCF_DBS;

        /// <summary>
        /// These setters write straight into Statics, so assigning a client here replaces it for
        /// every other user of Statics.
        /// </summary>
        public INC_WCF_Client IWCF_NC { get => Statics.IWCF_NC; set => Statics.IWCF_NC = value; }

        public IIM_WCF_Client IWCF_IM { get => Statics.IWCF_IM; set => Statics.IWCF_IM = value; }

        public ILM_WCF_Client IWCF_LM { get => Statics.IWCF_LM; set => Statics.IWCF_LM = value; }

        public WCFLogServerQueuedCallbackClient IWCF_LogServer { get => Statics.IWCF_LogServer; set => Statics.IWCF_LogServer = value; }

        public WCFAppSchedulerClient IWCF_SCH { get => Statics.IWCF_SCH; set => Statics.IWCF_SCH = value; }

        public WCFSNMPNorthboundClient IWCF_SN { get => Statics.IWCF_SN; set => Statics.IWCF_SN = value; }

        /// <summary>
        /// Hands out the shared Guid-keyed dictionary itself. Changes to its entries are visible
        /// through Statics.
        /// </summary>
        public Dictionary<Guid, WCFAlarmServerClient> IWCF_AlarmServers { get => Statics.IWCF_AlarmServers; set => Statics.IWCF_AlarmServers = value; }

        /// <summary>
        /// Read-only pass-throughs to the shared int-keyed client dictionaries in Statics.
        /// </summary>
        public Dictionary<int, IEM_WCF_Client> IWCF_EMs => Statics.IWCF_EMs;
        public Dictionary<int, INM_WCF_Client> IWCF_NMs => Statics.IWCF_NMs;

        #region Unit testing

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool UnitTesting { get; set; }


        #region Public proeprties
        /// <summary>
        /// Each access builds a new read-only wrapper over the live list, so it reflects later
        /// additions but cannot be used to change them.
        /// </summary>
        public IReadOnlyList<CounterData> CountersAddedToSnmpNorthbound => new ReadOnlyCollection<CounterData>(this.countersAddedToSnmpNorthbound);


        #endregion
        #endregion

    }
}
