using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.TxcareFeatureToggles;
using EM = BELROBEX.ElementManager.Nx0;
using NC = BELROBEX.NetworkConfigurator.Nx0;

namespace BELROBEX.Nx0
{
    /// <summary>
    /// The element types of the Nx0 switches (058) in the element manager and the network
    /// configurator (found by RegisteredTypeCollection.LoadAssemblies): the N50 and N70 models and
    /// their ports, named "N50xx..." and "N70xx..." by kind (front port, its power over Ethernet
    /// and combo variants, each also as a LAG member; back-end port; LAG; virtual port), as the
    /// element manager's switch names them (Nx0xx.GetPortTypeAndName). The configurator registers
    /// the node types in the configuration database's element types. The GUI's classes are
    /// registered by GuiRegisteredTypes.
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();
            switch (destination)
            {
                case TypeDestination.ElementManagerNode:
                    types.Add("N5024C", typeof(EM.N5024C));
                    types.Add("N5048C", typeof(EM.N5048C));
                    types.Add("N5024CF", typeof(EM.N5024CF));
                    types.Add("N7024C", typeof(EM.N7024C));
                    types.Add("N7048C", typeof(EM.N7048C));
                    types.Add("N7024CF", typeof(EM.N7024CF));
                    break;
                case TypeDestination.ElementManagerPort:
                    foreach (string family in new[] { "N50xx", "N70xx" })
                    {
                        types.Add(family + "FEPort", typeof(EM.Nx0xxPort));
                        types.Add(family + "FEPowerOverEthernetPort", typeof(EM.Nx0xxPowerOverEthernetPort));
                        types.Add(family + "FEComboPort", typeof(EM.Nx0xxComboPort));
                        types.Add(family + "FELagPort", typeof(EM.Nx0xxLagPort));
                        types.Add(family + "FEPowerOverEthernetLagPort", typeof(EM.Nx0xxPowerOverEthernetLagPort));
                        types.Add(family + "FEComboLagPort", typeof(EM.Nx0xxComboLagPort));
                        types.Add(family + "BEPort", typeof(EM.Nx0xxSLANPort));
                        types.Add(family + "Lag", typeof(EM.Nx0xxLag));
                        types.Add(family + "VirtualPort", typeof(EM.Nx0xxVirtualPort));
                    }
                    break;
                case TypeDestination.NetworkConfiguratorNode:
                    types.Add("N5024C", typeof(NC.N5024C));
                    types.Add("N5048C", typeof(NC.N5048C));
                    types.Add("N5024CF", typeof(NC.N5024CF));
                    types.Add("N7024C", typeof(NC.N7024C));
                    types.Add("N7048C", typeof(NC.N7048C));
                    types.Add("N7024CF", typeof(NC.N7024CF));
                    break;
                case TypeDestination.NetworkConfiguratorPort:
                    foreach (string family in new[] { "N50xx", "N70xx" })
                    {
                        types.Add(family + "FEPort", typeof(NC.Nx0xxFrontEndPort));
                        types.Add(family + "FEPowerOverEthernetPort", typeof(NC.Nx0xxFrontEndPowerOverEthernetPort));
                        types.Add(family + "FEComboPort", typeof(NC.Nx0xxComboFrontEndPort));
                        types.Add(family + "FELagPort", typeof(NC.Nx0xxFrontEndPort));
                        types.Add(family + "FEPowerOverEthernetLagPort", typeof(NC.Nx0xxFrontEndPowerOverEthernetPort));
                        types.Add(family + "FEComboLagPort", typeof(NC.Nx0xxComboFrontEndPort));
                        types.Add(family + "BEPort", typeof(NC.Nx0xxSLanPort));
                        types.Add(family + "VirtualPort", typeof(NC.Nx0xxVirtualPort));
                        // A LAG of the switch is the configurator's link aggregation, while that
                        // feature is on (as 047 registers its own).
                        if (TxcareFeatureToggle.IsFeatureEnabled<NetworkConfigurator.LinkAggregation.FeatureLinkAggregation>())
                        {
                            types.Add(family + "Lag", typeof(NetworkConfigurator.LinkAggregation.LinkAggregation));
                        }
                    }
                    break;
            }
            return types;
        }
    }
}
