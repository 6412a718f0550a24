/*
 * Plain holder that pairs an element address with a service, a VLAN number, a string-keyed rule
 * dictionary and a list of enabled ports.
 */
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using System.Collections.Generic;
using System;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MACACL
{
    public class MACACLCreateHelper
    {
        public IService Service { get; set; }
        public Address ElementAddress { get; set; }
        public int VlanID { get; set; }
        public Dictionary<String, MACACLRule> AllRules { get; set; }
        public List<INCPort> EnabledPorts { get; set; }

        /// <summary>
        /// Only the address is set here; the rule dictionary and port list start empty so callers
        /// can add to them at once, while Service and VlanID keep their defaults until assigned.
        /// </summary>
        public MACACLCreateHelper( Address elementAddress )
        {
            this.ElementAddress = elementAddress;
            this.EnabledPorts = new List<INCPort>();
            this.AllRules = new Dictionary<String, MACACLRule>();
        }
    }
}
