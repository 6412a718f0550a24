using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// The GUI's classes of the Nx0 switches (058), under the element types the element manager's
    /// switch gives its nodes and ports (as BELROBEX.Nx0.RegisteredTypes registers them in the
    /// servers).
    /// </summary>
    public class GuiRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();
            switch (destination)
            {
                case TypeDestination.GUINode:
                    types.Add("N5024C", typeof(N5024C));
                    types.Add("N5048C", typeof(N5048C));
                    types.Add("N5024CF", typeof(N5024CF));
                    types.Add("N7024C", typeof(N7024C));
                    types.Add("N7048C", typeof(N7048C));
                    types.Add("N7024CF", typeof(N7024CF));
                    break;
                case TypeDestination.GUIPort:
                    types.Add("N50xxFEPort", typeof(N50xxFEPort));
                    types.Add("N50xxFEPowerOverEthernetPort", typeof(N50xxFEPowerOverEthernetPort));
                    types.Add("N50xxFEComboPort", typeof(N50xxFEComboPort));
                    types.Add("N50xxFELagPort", typeof(N50xxFELagPort));
                    types.Add("N50xxFEPowerOverEthernetLagPort", typeof(N50xxFEPowerOverEthernetLagPort));
                    types.Add("N50xxFEComboLagPort", typeof(N50xxFEComboLagPort));
                    types.Add("N50xxBEPort", typeof(N50xxBEPort));
                    types.Add("N50xxLag", typeof(N50xxLag));
                    types.Add("N50xxVirtualPort", typeof(N50xxVirtualPort));
                    types.Add("N70xxFEPort", typeof(N70xxFEPort));
                    types.Add("N70xxFEPowerOverEthernetPort", typeof(N70xxFEPowerOverEthernetPort));
                    types.Add("N70xxFEComboPort", typeof(N70xxFEComboPort));
                    types.Add("N70xxFELagPort", typeof(N70xxFELagPort));
                    types.Add("N70xxFEPowerOverEthernetLagPort", typeof(N70xxFEPowerOverEthernetLagPort));
                    types.Add("N70xxFEComboLagPort", typeof(N70xxFEComboLagPort));
                    types.Add("N70xxBEPort", typeof(N70xxBEPort));
                    types.Add("N70xxLag", typeof(N70xxLag));
                    types.Add("N70xxVirtualPort", typeof(N70xxVirtualPort));
                    break;
            }
            return types;
        }
    }
}
