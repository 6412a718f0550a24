/*
 * Carries per-node state while a VRRP instance is created: the node address, the VRRP protocol
 * object, named table indexes, the VRF interfaces in use and the VRRP details. Only TableIndexes
 * is set by the constructors, and the other lists stay null until assigned.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.VRRP {
    /// <summary>
    /// DAO class for Network Configurator internal usage.
    /// </summary>
    public class VRRPCreateHelper : IVRRPHelper {

        public VRRPCreateHelper() {
            this.TableIndexes = new Dictionary<string, int>();
        }

        public bool IsLastVrrpInstance { get; set; }

        public Address NodeAddress { get; set; }

        public IVRRP Protocol { get; set; }

        public Dictionary<string, int> TableIndexes { get; set; }

        public List<string> UsedVRFInterfaces { get; set; }

        /// <summary>
        /// This reads through Protocol, so Protocol must be assigned before VrId is read.
        /// </summary>
        public int VrId {
            get {
                return this.Protocol.VRRPId;
            }
        }
        
        public List<VRRPDetail> VRRPDetails { get; set; }

        public VRRPCreateHelper(Address nodeAddress) {
            this.NodeAddress = nodeAddress;
            this.TableIndexes = new Dictionary<string, int>();    
        }
    }
}
