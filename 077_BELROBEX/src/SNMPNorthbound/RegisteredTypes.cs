/*
 * Maps the key "SNMPNorthboundAddon" to the add-on type only when GUI add-on types are requested;
 * any other destination gets an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.SNMPNorthbound
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var conf = new Dictionary<string, Type>();

            if (destination == TypeDestination.GuiAddon)
            {
                conf.Add("SNMPNorthboundAddon", typeof(GUI.SNMPNorthbound.SNMPNorthboundAddon));
            }

            return conf;
        }
    }
}
