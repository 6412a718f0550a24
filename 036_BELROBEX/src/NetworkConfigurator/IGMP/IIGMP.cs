/*
 * Describes an IGMP protocol: version, robustness, query timings, immediate leave, its service and
 * its bound virtual routers. Wizard handlers copy these values to and from the data handler, and
 * the helpers read them during preparations.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public interface IIGMP : INCProtocol, ICanBeMeasuredModel
    {
        int Version { get; set; }

        int Robustness { get; set; }

        int QueryMaxRespTime { get; set; }

        int LastMemberQueryInterval { get; set; }

        int QueryInterval { get; set; }

        bool ImmediateLeave { get; set; }

        IService Service { get; }

        void LoadSelectedVirtualRouters(List<BELROBEX.Common.Address> selectedVirtualRouters);

        List<IVirtualRouter> SelectedVirtualRouters { get; }
    }
}
