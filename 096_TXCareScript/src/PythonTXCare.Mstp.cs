using System;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.STP;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Loads an existing MSTP region into a new wizard handler for modification. The result is
        /// reported only when the wizard step succeeds; failures from the step are left in result
        /// without a report.
        /// </summary>
        public static void ModifyMstpRegion(IWCFNetworkConfigurator networkConfigurator, String region, ref MethodResult result)
        {
            try
            {
                // StartScript overwrites result, so any value the caller passed in is discarded;
                // every later check reads the fresh result.
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // A new handler replaces any wizard already in progress, so earlier unsaved
                    // wizard settings are not carried into this call.
                    var mstpHandler = CreateDataHandlerOfType<MstpDataHandler>("MstpWizard");
                    mstpHandler.WizardStep = MstpDataHandler.WizardSteps.RetrieveRegionInstance;
                    mstpHandler.RegionName = region;
                    // The handler's step and region name must be set before this call, because
                    // TakeWizardStep sends the current Context.WizardData to the service and
                    // returns the updated state.
                    Context.WizardData = networkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    // The handler is reloaded from the returned wizard data so its fields reflect
                    // what the service produced for the ModifyParameters step.
                    mstpHandler.LoadWizardData(Context.WizardData);
                    // CreatedProtocol is captured here and written back below after the step
                    // changes, so switching to ExecuteCommand does not lose the protocol address.
                    var createdProtocol = mstpHandler.CreatedProtocol;
                    if (result.Success)
                    {
                        mstpHandler.WizardStep = MstpDataHandler.WizardSteps.ModifyRegion;
                        mstpHandler.CreatedProtocol = createdProtocol;
                        // The report includes the region name as given, not the name the service
                        // returned.
                        Report("ModifyMstpRegion", new String[] { region }, result);
                    }
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets region name and region revision for MSTP.
        /// </summary>
        /// <param name="regionName">Name of MSTP region.</param>
        /// <param name="regionRevision">Number of MSTP region revision.</param>
        /// <example>
        /// $$TX
        /// SetMstpRegion("TestRegion", "5")
        /// $$End
        /// </example>
        public static void SetMstpRegion(String regionName, String regionRevision)
        {
            // Parsing happens inside the try, so a non-numeric revision such as "5a" is reported
            // through Context.ReportError rather than thrown into the script.
            try
            {
                var result = MethodResult.OK;
                SetMstpRegion(regionName, int.Parse(regionRevision), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets region name and region revision for MSTP.
        /// </summary>
        /// <param name="regionName">Name of MSTP region.</param>
        /// <param name="regionRevision">Number of MSTP region revision.</param>
        /// <param name="result">Result of executing the action.</param>
        public static void SetMstpRegion(String regionName, int regionRevision, ref MethodResult result)
        {
            // Updates the active MSTP handler; it does not create one, so a wizard must already be
            // loaded by ModifyMstpRegion or RetrieveMstpInstance.
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    var mstpHandler = GetDataHandlerOfType<MstpDataHandler>();
                    // RegionName is filled only when empty, so an existing region keeps its
                    // current name as the key while NewRegionName carries the requested name. For
                    // example, after loading "A", calling with "B" leaves RegionName "A" and sets
                    // NewRegionName "B".
                    if (string.IsNullOrEmpty(mstpHandler.RegionName))
                    {
                        mstpHandler.RegionName = regionName;
                    }
                    mstpHandler.NewRegionName = regionName;
                    mstpHandler.RegionRevision = regionRevision;
                    Report("SetMstpRegion", new String[] { regionName, regionRevision.ToString() }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets instance ID for MSTP.
        /// </summary>
        /// <param name="instanceId">Numerial ID for MSTP instance.</param>
        /// <example>
        /// $$TX
        /// SetMstpInstanceId("2")
        /// $$End
        /// </example>
        public static void SetMstpInstanceId(String instanceId)
        {
            // A non-numeric instance ID fails in int.Parse and is reported here rather than
            // reaching the handler.
            try
            {
                var result = MethodResult.OK;
                SetMstpInstanceId(int.Parse(instanceId), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets instance ID for MSTP.
        /// </summary>
        /// <param name="instanceId">Numerial ID for MSTP instance.</param>
        /// <param name="result">Result of executing the action.</param>
        public static void SetMstpInstanceId(int instanceId, ref MethodResult result)
        {
            // Sets the instance ID on the active MSTP handler and keeps the CIST flag consistent
            // with it.
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    var mstpHandler = GetDataHandlerOfType<MstpDataHandler>();
                    mstpHandler.InstanceId = instanceId;
                    // CIST is derived from the ID, so instance 0 always marks the CIST and any
                    // other ID clears it; setting CIST separately would be overwritten by the next
                    // call here.
                    mstpHandler.CIST = mstpHandler.InstanceId == 0;
                    Report("SetMstpInstanceId", new String[] { instanceId.ToString() }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Adds service to given MSTP protocol.<br/>
        /// The protocol must be existing.
        /// </summary>
        /// <param name="address">Address of service(MSTP protocol address).</param>
        public static void AddService(String address)
        {
            try
            {
                // The overload is called with out, so no initial result is needed; its outcome is
                // discarded because it reports on its own.
                AddService(address, out var result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Adds service to given MSTP protocol.<br/>
        /// The protocol must be existing.
        /// </summary>
        /// <param name="address">Address of service(MSTP protocol address).</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void AddService(String address, out MethodResult result)
        {
            // Dispatches on the type of the wizard currently loaded. The same script command adds
            // a VLAN to an RSTP or VRF wizard, or a service to an MSTP wizard.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var wizardType = Context.WizardData.WizardType;
                if (wizardType == RstpWizard.WizardType)
                {
                    GetDataHandlerOfType<RstpWizardDataHandler>().AddVirtualLan(GetAddress(address));
                }
                else if (wizardType == BELROBEX.NetworkConfigurator.VRFWizard.VRFWizard.WizardType)
                {
                    GetDataHandlerOfType<BELROBEX.NetworkConfigurator.VRFWizard.VrfDataHandler>().InsertVirtualLan(GetAddress(address));
                }
                else if (wizardType == MstpWizard.WizardType)
                {
                    // Only the MSTP branch passes result, so only here can the handler change the
                    // reported outcome; the RSTP and VRF calls leave result as StartScript set it.
                    GetDataHandlerOfType<MstpDataHandler>().AddService(GetAddress(address), ref result);
                }
                // The report runs even when the wizard type matches none of the three branches, so
                // the script shows success although nothing was added.
                Report("AddService", new String[] { address }, result);
            }
        }

        /// <summary>
        /// Adds Vlan service to MSTP protocol.
        /// Protocol should be retrieved first.
        /// </summary>
        /// <param name="vlanServiceAddress">Address of service(MSTP protocol address).</param>
        public static void AddVlanService(String vlanServiceAddress)
        {
            try
            {
                var result = MethodResult.OK;
                AddVlanService(GetAddress(vlanServiceAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Adds Vlan service to MSTP protocol.
        /// Protocol should be retrieved first.
        /// </summary>
        /// <param name="vlanServiceAddress">Address of service(MSTP protocol address).</param>
        /// <param name="result">Result of executing the command.</param>
        internal static void AddVlanService(Address vlanServiceAddress, ref MethodResult result)
        {
            // StartScriptRef takes result by reference, unlike StartScript's out, so the caller's
            // initial value can take part in the success check.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().AddVlanService(vlanServiceAddress, ref result);
                // The cast to object forces the virtual ToString of the address for the report
                // text.
                Report("AddMstpVlanService", new string[] { ((object)vlanServiceAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Removes Vlan service from MSTP protocol.
        /// Protocol should be retrieved first.
        /// </summary>
        /// <param name="vlanServiceAddress">Address of service(MSTP protocol address).</param>
        public static void RemoveVlanService(String vlanServiceAddress)
        {
            try
            {
                // GetAddress runs before the overload and inside the try, so an address string
                // that fails to parse is reported as an error without starting the script.
                var result = MethodResult.OK;
                RemoveVlanService(GetAddress(vlanServiceAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Removes Vlan service from MSTP protocol.
        /// Protocol should be retrieved first.
        /// </summary>
        /// <param name="vlanServiceAddress">Address of service(MSTP protocol address).</param>
        /// <param name="result">Result of executing the command.</param>
        internal static void RemoveVlanService(Address vlanServiceAddress, ref MethodResult result)
        {
            // Removes a VLAN service from the active MSTP handler; the handler's own outcome is
            // written into result before reporting.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().RemoveVlanService(vlanServiceAddress, ref result);
                Report("RemoveMstpVlanService", new string[] { ((object)vlanServiceAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Adds interface module into MSTP protocol.
        /// </summary>
        /// <param name="cardAddress">
        /// Address of interface module(Card address).
        /// MSTP instance should be retrieved first
        /// </param>
        /// <example>
        /// $$TX
        /// AddMstpInterfaceModule("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P")
        /// $$End
        /// </example>
        public static void AddMstpInterfaceModule(String cardAddress)
        {
            try
            {
                var result = MethodResult.OK;
                AddMstpInterfaceModule(GetAddress(cardAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Adds interface module into MSTP protocol.
        /// </summary>
        /// <param name="cardAddress">
        /// Address of interface module(Card address).
        /// MSTP instance should be retrieved first
        /// </param>
        /// <param name="result">Result of executing the action.</param>
        internal static void AddMstpInterfaceModule(Address cardAddress, ref MethodResult result)
        {
            // Adds a card to the active MSTP handler; the handler may set result to failure, and
            // that value is what gets reported.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().AddInterfaceModule(cardAddress, ref result);
                Report("AddMstpInterfaceModule", new string[] { ((object)cardAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Removes interface module from MSTP protocol.
        /// </summary>
        /// <param name="cardAddress">
        /// Address of interface module(Card address).
        /// MSTP instance should be retrieved first
        /// </param>
        /// <example>
        /// $$TX
        /// RemoveMstpInterfaceModule("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P")
        /// $$End
        /// </example>
        public static void RemoveMstpInterfaceModule(String cardAddress)
        {
            try
            {
                var result = MethodResult.OK;
                RemoveMstpInterfaceModule(GetAddress(cardAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Removes interface module from MSTP protocol.
        /// </summary>
        /// <param name="cardAddress">
        /// Address of interface module(Card address).
        /// MSTP instance should be retrieved first
        /// </param>
        /// <param name="result">Result of executing the action.</param>
        internal static void RemoveMstpInterfaceModule(Address cardAddress, ref MethodResult result)
        {
            // Removes a card from the active MSTP handler; the handler may set result to failure,
            // and that value is what gets reported.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().RemoveInterfaceModule(cardAddress, ref result);
                Report("RemoveMstpInterfaceModule", new String[] { ((object)cardAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Inserts port which does not handle BPDU into protocol.
        /// </summary>
        /// <param name="portAddress">Port address on which BPDU should not be handled.</param>
        /// <example>
        /// $$TX
        /// AddL2CPPort("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW026-1/Port=8")
        /// $$End
        /// </example>
        public static void AddL2CPPort(String portAddress)
        {
            try
            {
                var result = MethodResult.OK;
                AddL2CPPort(GetAddress(portAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Inserts port which does not handle BPDU into protocol.
        /// </summary>
        /// <param name="portAddress">Port address on which BPDU should not be handled.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void AddL2CPPort(Address portAddress, ref MethodResult result)
        {
            // Adds an L2CP port through the active MSTP handler, which can record a failure in
            // result before it is reported.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().AddL2CPPort(portAddress, ref result);
                Report("AddL2CPPort", new String[] { ((object)portAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Removes port which does not handle BPDU from protocol.
        /// </summary>
        /// <param name="portAddress">Port address on which BPDU should not be handled.</param>
        /// <example>
        /// $$TX
        /// RemoveL2CPPort("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW026-1/Port=8")
        /// $$End
        /// </example>
        public static void RemoveL2CPPort(String portAddress)
        {
            try
            {
                var result = MethodResult.OK;
                RemoveL2CPPort(GetAddress(portAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Removes port which does not handle BPDU from protocol.
        /// </summary>
        /// <param name="portAddress">Port address on which BPDU should not be handled.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void RemoveL2CPPort(Address portAddress, ref MethodResult result)
        {
            // Removes an L2CP port through the active MSTP handler, which can record a failure in
            // result before it is reported.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().RemoveL2CPPort(portAddress, ref result);
                Report("RemoveL2CPPort", new String[] { ((object)portAddress).ToString() }, result);
            }
        }

        /// <summary>
        /// Sets priority for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set priority.</param>
        /// <param name="value">Port priority value.</param>
        /// <example>
        /// $$TX
        /// SetPortPriority("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "80")
        /// $$End
        /// </example>
        public static void SetPortPriority(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetPortPriority(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets priority for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set priority.</param>
        /// <param name="value">Port priority value.</param>
        public static void SetPortPriority(Address address, String value, ref MethodResult result)
        {
            // The priority is passed to the handler without a range check; a value that is not an
            // integer string throws from Convert.ToInt32 up to the public wrapper.
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Convert.ToInt32 on a null string returns 0 rather than throwing, so a null value
                // would set priority 0.
                GetDataHandlerOfType<MstpDataHandler>().SetPortPriority(address, Convert.ToInt32(value));
                Report("SetPortPriority", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets link type for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set link type.</param>
        /// <param name="value">Link type - possible values are <c>SharedLan, P2P, WirelessMesh</c></param>
        /// <example>
        /// $$TX
        /// SetLinkType("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "P2P")
        /// $$End
        /// </example>
        public static void SetLinkType(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetLinkType(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets link type for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set link type.</param>
        /// <param name="value">Link type - possible values are <c>SharedLan, P2P, WirelessMesh</c></param>
        public static void SetLinkType(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Enum.Parse is case-sensitive by default here, so "p2p" throws while "P2P"
                // succeeds; a numeric string such as "1" is also accepted and maps to the enum's
                // underlying value.
                GetDataHandlerOfType<MstpDataHandler>().SetLinkType(address, (MstpLinkType)Enum.Parse(typeof(MstpLinkType), value));
                Report("SetLinkType", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets port fast for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set port fast.</param>
        /// <param name="value">Port fast boolean - possible values are <c>True, False</c></param>
        /// <example>
        /// $$TX
        /// SetPortFast("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "True")
        /// $$End
        /// </example>
        public static void SetPortFast(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetPortFast(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets port fast for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set port fast.</param>
        /// <param name="value">Port fast boolean - possible values are <c>True, False</c></param>
        public static void SetPortFast(Address address, String value, ref MethodResult result)
        {
            // This method uses StartScript with out, unlike its siblings, so the incoming result
            // value is ignored.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, with surrounding
                // whitespace allowed; "1" or "yes" throws a FormatException.
                GetDataHandlerOfType<MstpDataHandler>().SetPortFast(address, Convert.ToBoolean(value));
                Report("SetPortFast", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets Root guard for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set Root guard.</param>
        /// <param name="value">Root guard boolean - possible values are <c>True, False</c></param>
        /// <example>
        /// $$TX
        /// SetRootGuard("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "True")
        /// $$End
        /// </example>
        public static void SetRootGuard(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetRootGuard(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets Root guard for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set Root guard.</param>
        /// <param name="value">Root guard boolean - possible values are <c>True, False</c></param>
        public static void SetRootGuard(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The string must parse as a boolean, "True" or "False" in any case; other text
                // throws and is reported by the public wrapper.
                GetDataHandlerOfType<MstpDataHandler>().SetRootGuard(address, Convert.ToBoolean(value));
                Report("SetRootGuard", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets BPDU guard for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU guard.</param>
        /// <param name="value">BPDU guard boolean - possible values are <c>True, False</c></param>
        /// <example>
        /// $$TX
        /// SetBpduGuard("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "True")
        /// $$End
        /// </example>
        public static void SetBpduGuard(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetBpduGuard(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets BPDU guard for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU guard.</param>
        /// <param name="value">BPDU guard boolean - possible values are <c>True, False</c></param>
        public static void SetBpduGuard(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The string must parse as a boolean, "True" or "False" in any case; other text
                // throws and is reported by the public wrapper.
                GetDataHandlerOfType<MstpDataHandler>().SetBpduGuard(address, Convert.ToBoolean(value));
                Report("SetBpduGuard", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets BPDU transmit for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU transmit.</param>
        /// <param name="value">BPDU transmit boolean - possible values are <c>True, False</c></param>
        /// <example>
        /// $$TX
        /// SetBpduTransmit("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "True")
        /// $$End
        /// </example>
        public static void SetBpduTransmit(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetBpduTransmit(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets BPDU transmit for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU transmit.</param>
        /// <param name="value">BPDU transmit boolean - possible values are <c>True, False</c></param>
        public static void SetBpduTransmit(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The string must parse as a boolean, "True" or "False" in any case; other text
                // throws and is reported by the public wrapper.
                GetDataHandlerOfType<MstpDataHandler>().SetBpduTransmit(address, Convert.ToBoolean(value));
                Report("SetBpduTransmit", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets BPDU receive for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU receive.</param>
        /// <param name="value">BPDU receive boolean - possible values are <c>True, False</c></param>
        /// <example>
        /// $$TX
        /// SetBpduReceive("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "True")
        /// $$End
        /// </example>
        public static void SetBpduReceive(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetBpduReceive(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets BPDU receive for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set BPDU receive.</param>
        /// <param name="value">BPDU receive boolean - possible values are <c>True, False</c></param>
        public static void SetBpduReceive(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The string must parse as a boolean, "True" or "False" in any case; other text
                // throws and is reported by the public wrapper.
                GetDataHandlerOfType<MstpDataHandler>().SetBpduReceive(address, Convert.ToBoolean(value));
                Report("SetBpduReceive", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets hello time for a port.
        /// <para>
        /// Hello time should be <c>200</c> except for R8141 with Backbone Bridging(PBT).
        /// In the case of R8141 with Backbone Bridging(PBT) it should be <c>100</c>.
        /// </para>
        /// </summary>
        /// <param name="address">Address of port for which to set Hello time.</param>
        /// <param name="value">Port Hello time value - possible values are <c>100 and 200</c></param>
        /// <example>
        /// $$TX
        /// SetPortHelloTime("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "200")
        /// $$End
        /// </example>
        public static void SetPortHelloTime(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetPortHelloTime(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets hello time for a port.
        /// <para>
        /// Hello time should be <c>200</c> except for R8141 with Backbone Bridging(PBT).
        /// In the case of R8141 with Backbone Bridging(PBT) it should be <c>100</c>.
        /// </para>
        /// </summary>
        /// <param name="address">Address of port for which to set Hello time.</param>
        /// <param name="value">Port Hello time value - possible values are <c>100 and 200</c></param>
        public static void SetPortHelloTime(Address address, String value, ref MethodResult result)
        {
            // The check is an exact string comparison made before the script starts, so " 200" or
            // "0200" is rejected even though it would parse as a valid number. On rejection,
            // result is left unchanged.
            if (value != "100" && value != "200")
            {
                Report("SetPortHelloTime", "Failed! \n Value must be 100 or 200");
                return;
            }

            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().SetPortHelloTime(address, Convert.ToInt32(value));
                Report("SetPortHelloTime", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets path cost for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set path cost.</param>
        /// <param name="value">Port path cost value.</param>
        /// <example>
        /// $$TX
        /// SetPathCost("/Subnet=NomadicRouterNetwork_A/Node=ER-6-HW011-2/Card=E1T1_NM-91-EN202-32-64P/Port=1", "123")
        /// $$End
        /// </example>
        public static void SetPathCost(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                SetPathCost(GetAddress(address), value, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets path cost for a port.
        /// </summary>
        /// <param name="address">Address of port for which to set path cost.</param>
        /// <param name="value">Port path cost value.</param>
        public static void SetPathCost(Address address, String value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                // A non-numeric path cost throws from Convert.ToInt32 and is reported by the
                // public wrapper; the value is otherwise passed to the handler unchecked.
                GetDataHandlerOfType<MstpDataHandler>().SetPathCost(address, Convert.ToInt32(value));
                Report("SetPathCost", new String[] { ((object)address).ToString(), value }, result);
            }
        }

        /// <summary>
        /// Sets bridge priority for an MSTP instance.
        /// </summary>
        /// <param name="address">Address of MSTP instance.</param>
        /// <param name="value">Bridge priority value.</param>
        /// <example>
        /// $$TX
        /// SetBridgePriority("10.1.2.3/15/1", "128")
        /// $$End
        /// </example>
        public static void SetBridgePriority(String address, String value)
        {
            try
            {
                var result = MethodResult.OK;
                // Conversion happens in the wrapper, so a non-numeric value is reported as an
                // exception before the range check below runs.
                SetBridgePriority(GetAddress(address), Convert.ToInt32(value), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets bridge priority for an MSTP instance.
        /// </summary>
        /// <param name="address">Address of MSTP instance.</param>
        /// <param name="priority">Bridge priority value.</param>
        public static void SetBridgePriority(Address address, int priority, ref MethodResult result)
        {
            // Valid priorities are the 16 multiples of 4096 from 0 to 61440, that is 15 × 4096.
            // For example, 32768 passes, while 128 fails because 128 % 4096 is 128.
            if (priority < 0 || priority > 61440 || priority % 4096 != 0)
            {
                Report("SetBridgePriority", "Failed! \n Value must be between 0 and 61440 in increments of 4096.");
                return;
            }

            Context.StartScriptRef(ref result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<MstpDataHandler>().SetBridgePriority(address, priority);
                Report("SetBridgePriority", new String[] { ((object)address).ToString(), priority.ToString() }, result);
            }
        }

        /// <summary>
        /// Retrieves address of MSTP instance.
        /// </summary>
        /// <param name="address">Address of Mstp Instance.</param>
        /// <param name="result">Result of executing the action.</param>
        public static MstpDataHandler RetrieveMstpInstance(Address address, ref MethodResult result)
        {
            // Creates a fresh MSTP handler set to LoadInstance and asks the service for that
            // instance. The returned handler is not reloaded from the new WizardData, so callers
            // read state through Context.WizardData instead.
            var mstpHandler = CreateDataHandlerOfType<MstpDataHandler>("MstpWizard");
            mstpHandler.WizardStep = MstpDataHandler.WizardSteps.RetrieveMstpInstance;
            mstpHandler.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            return mstpHandler;
        }

        /// <summary>
        /// Prints Mstp instance.
        /// </summary>
        /// <param name="address">Address of Mstp Instance.</param>
        /// <example>
        /// $$TX
        /// PrintMstpInstance("10.1.2.3/15/1")
        /// $$End
        /// </example>
        public static void PrintMstpInstance(String address)
        {
            try
            {
                Context.StartScript(out var result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The handler returned by RetrieveMstpInstance is not used; printing reads the
                    // refreshed Context.WizardData.
                    RetrieveMstpInstance(GetAddress(address), ref result);
                    Report("PrintMstpInstance", new String[] { address }, result);
                    // The instance is printed even when the retrieve step failed, after the
                    // failure has been reported.
                    ReportMstpInstance(Context.WizardData);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        private static void ReportMstpInstance(WCFWizardData wizardData)
        {
            // Reads from the supplied wizard data rather than the active context, so the printout
            // reflects exactly the snapshot passed in.
            var mstpHandler = GetDataHandlerOfType<MstpDataHandler>(wizardData);
            Console.WriteLine("Name: " + mstpHandler.Name);
            Console.WriteLine("CIST: " + mstpHandler.CIST);
            Console.WriteLine("Instance ID: " + mstpHandler.InstanceId);
            Console.WriteLine("Region: {0} (revision: {1})", mstpHandler.RegionName, mstpHandler.RegionRevision);
            Console.WriteLine("Selected services: " + mstpHandler.SelectedServices.ToCommaSeparatedString());
            Console.WriteLine("Selected interface modules: " + mstpHandler.SelectedInterfaceModules.ToCommaSeparatedString());
            Console.WriteLine("Selected L2CP ports: " + mstpHandler.SelectedL2CPPorts.ToCommaSeparatedString());
            // This line prints the VLAN services list under the same "Selected services" label
            // used above for SelectedServices.
            Console.WriteLine("Selected services: " + mstpHandler.SelectedVlanServices.ToCommaSeparatedString());
            Console.WriteLine("Port properties:");
            foreach (var kvp in mstpHandler.PortPropertiesDictionary)
            {
                Console.WriteLine(kvp.Key);
                Console.WriteLine("  Path cost: " + kvp.Value.PathCost);
                Console.WriteLine("  Port priority: " + kvp.Value.PortPriority);
                Console.WriteLine("  Port fast: " + kvp.Value.PortFast);
                Console.WriteLine("  Link type: " + kvp.Value.LinkType);
                Console.WriteLine("  Root guard: " + kvp.Value.RootGuard);
                Console.WriteLine("  BPDU guard: " + kvp.Value.BpduGuard);
                Console.WriteLine("  BPDU transmit: " + kvp.Value.BpduTransmit);
                Console.WriteLine("  BPDU receive: " + kvp.Value.BpduReceive);
                Console.WriteLine("  Hello time: " + kvp.Value.HelloTime);
            }
            Console.WriteLine("Bridge priorities:");
            foreach (var kvp in mstpHandler.BridgePrioritiesDictionary)
            {
                Console.WriteLine("{0}: {1}", kvp.Key, kvp.Value);
            }
            Console.WriteLine();
        }
    }
}
