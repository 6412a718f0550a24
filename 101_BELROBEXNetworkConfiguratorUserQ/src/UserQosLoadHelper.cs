/*
 * Groups ports by change kind: added and modified ports map each port to its user QoS property,
 * while deleted ports are only listed.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class UserQosLoadHelper
    {
        /// <summary>
        /// Starts all three collections empty, so a new instance has no null collection until a
        /// public setter replaces one.
        /// </summary>
        public UserQosLoadHelper() 
        {
            AddedPorts = new Dictionary<INCPort, UserQosPortProperty>();
            ModifiedPorts = new Dictionary<INCPort, UserQosPortProperty>();
            DeletedPorts = new List<INCPort>();
        }
        
        public Dictionary<INCPort, UserQosPortProperty> AddedPorts { get; set; }
        public Dictionary<INCPort, UserQosPortProperty> ModifiedPorts { get; set; }
        public List<INCPort> DeletedPorts { get; set; }
    }
}
