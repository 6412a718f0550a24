/*
 * Decides which VLAN-wide IGMP settings the wizard displays, based on the snooping modes chosen
 * for the cards. If any card uses one of the three proxy modes, three settings are shown: maximum
 * response time and query interval as numeric text boxes, and operational version as a combo box.
 * Otherwise, or when no modes are set, an empty list is stored.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class GetIgmpSnoopingVlanWidePropertiesHandler : WizardStepHandler<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol>
    {
        public GetIgmpSnoopingVlanWidePropertiesHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }
        /// <summary>
        /// Constructs a new IGMPSnooping for the given service. The constructor's MethodResult
        /// stays in a local, so only the protocol instance reaches the caller.
        /// </summary>
        protected virtual IIgmpSnoopingProtocol GetProtocolWithDefaultProperties(IService service)
        {
            MethodResult methodResult = MethodResult.OK;
            return new BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping(NetworkConfigurator, service, ref methodResult);
        }

        public override void HandleThisStep(IIgmpSnoopingWizardDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {
            List<IGMPSnoopingVlanWideProperty> vlanWideProperties = new List<IGMPSnoopingVlanWideProperty>();

            // A null AllCardModes is handled like a mode set without any proxy mode, which leaves
            // the list empty.
            if (dataHandler.AllCardModes != null)
            {
                // Example: modes {Proxy, Snooping-only} or {ProxyReportingWithQuerier} yield all
                // three settings. Any set containing none of these three modes yields none.
                if (dataHandler.AllCardModes.Contains(IGMPSnoopingMode.Proxy) ||
                    dataHandler.AllCardModes.Contains(IGMPSnoopingMode.ProxyReportingWithoutQuerier) ||
                    dataHandler.AllCardModes.Contains(IGMPSnoopingMode.ProxyReportingWithQuerier))
                {
                    vlanWideProperties.Add(new IGMPSnoopingVlanWideProperty(IGMPSnoopingVlanWideProperties.MaxResponseTime,
                                                                            IPropertyImplementationGUI.EGuiType.NumericTextbox));
                    vlanWideProperties.Add(new IGMPSnoopingVlanWideProperty(IGMPSnoopingVlanWideProperties.QueryInterval,
                                                                            IPropertyImplementationGUI.EGuiType.NumericTextbox));
                    vlanWideProperties.Add(new IGMPSnoopingVlanWideProperty(IGMPSnoopingVlanWideProperties.OperationalVersion,
                                                                            IPropertyImplementationGUI.EGuiType.ComboBox));
                }
            }
            // Always assigned, so any earlier list is replaced, possibly with an empty one.
            dataHandler.VlanWidePropertiesToShow = vlanWideProperties;
        }

    }
}
