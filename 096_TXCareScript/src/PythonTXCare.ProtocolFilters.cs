/*
 * Predicates over pairs of a protocol address and its child addresses, each testing whether the
 * key's Name equals one protocol's ProtocolTypeName, plus a delegate type for export routines.
 * Every Matches method looks only at the key's name and ignores the address list, so a pair passes
 * whether its list is empty or not. Name is a string, and == on strings in C# compares ordinally,
 * so names that differ only in case do not match.
 */
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.CpuQos;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.SyncE;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.VLANRouting;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.UserManagement;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        private sealed partial class ProtocolFilters
        {
            /// <summary>
            /// The signature fits Func&lt;KeyValuePair&lt;Address, List&lt;Address&gt;&gt;,
            /// bool&gt;, so each of these can be passed straight to LINQ Where, First or Any over a
            /// dictionary of protocol addresses to their children.
            /// </summary>
            internal bool MatchesVrrpProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == VRRP.ProtocolTypeName;
            }

            internal bool MatchesOspfProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == OSPF.ProtocolTypeName;
            }

            internal bool MatchesPimProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == PIM.ProtocolTypeName;
            }

            internal bool MatchesIgmpSnoopingProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == IGMPSnooping.ProtocolTypeName;
            }

            /// <summary>
            /// Tests the same name as MatchesIgmpSnoopingProtocol, so the two return equal results
            /// for every input.
            /// </summary>
            internal bool MatchesIgmpSnoopingProtocolAlt(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == IGMPSnooping.ProtocolTypeName;
            }

            internal bool MatchesVirtualRouterProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == VirtualRouter.ProtocolTypeName;
            }

            internal bool MatchesMstpProtocol(KeyValuePair<Address, List<Address>> p)
            {
                return p.Key.Name == MSTP.ProtocolTypeName;
            }

            /// <summary>
            /// Gives 1 when the key names the voice-app default configuration protocol and 0
            /// otherwise; used as an OrderBy key, it puts such entries after all others.
            /// </summary>
            internal int GetVoiceAppProtocolIndex(KeyValuePair<Address, List<Address>> kvp)
            {
                if (kvp.Key.Name == VoiceAppDefaultConfig.ProtocolTypeName)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Declared in the outer class rather than inside ProtocolFilters, so any member of
        /// PythonTXCare can hold an export routine of this shape.
        /// </summary>
        delegate List<string> ExportFunction(Address protocolAddress, bool delete);


    }
}
