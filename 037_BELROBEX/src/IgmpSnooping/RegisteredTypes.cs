/*
 * Supplies the IGMP snooping types to register for a requested destination, keyed by each type's
 * Name. When the IgmpSnooping feature toggle is off, or the destination is none of the four
 * handled here, the returned dictionary is empty.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IgmpSnooping;
using BELROBEX;
using BELROBEX.Gui.IgmpSnoopingProtocol;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.WizardIgmpSnooping;
using IGMPSnooping = BELROBEX.Gui.IgmpSnoopingProtocol.IGMPSnooping;
using IGMPSnoopingType = BELROBEX.Gui.IgmpSnoopingProtocol.IGMPSnoopingType;


namespace IgmpSnooping
{
    /// <summary>
    /// RegisterTypes class is used to register types at dll loading
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> noTypes = new Dictionary<string, Type>();


            // The toggle is checked on every call, so the result follows its state at the time of
            // that call.
            if (BELROBEX.TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<FeatureIgmpSnooping>())
            {
                // Each destination adds exactly one type, so a non-empty result always holds a
                // single entry.
                switch (destination)
                {
                    case TypeDestination.NetworkConfiguratorWizard:
                        noTypes.Add(typeof(IgmpSnoopingWizard).Name, typeof(IgmpSnoopingWizard));
                        break;
                    case TypeDestination.GuiWizard:
                        noTypes.Add(typeof(GuiIgmpSnoopingWizard).Name, typeof(GuiIgmpSnoopingWizard));
                        break;

                    case TypeDestination.GUIProtocol:
                        // IGMPSnooping and IGMPSnoopingType resolve through the using aliases to
                        // the classes in BELROBEX.Gui.IgmpSnoopingProtocol, so those are the types
                        // registered here.
                        noTypes.Add(typeof(IGMPSnooping).Name, typeof(IGMPSnooping));
                        break;
                    case TypeDestination.GUIProtocolType:
                        noTypes.Add(typeof(IGMPSnoopingType).Name, typeof(IGMPSnoopingType));
                        break;
                }
            }

            return noTypes;
        }
    }
}
