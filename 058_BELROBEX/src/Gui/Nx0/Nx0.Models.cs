using BELROBEX.Common.Model;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// The GUI's Nx0 models under the switches of the N50 and N70 families (Nx0.cs): the 24 and 48
    /// port switches and the kinds of their ports, as the element manager's switch has them. The
    /// switches take the MRP licence property, the 48 port ones (power over Ethernet front ports)
    /// the PoE budget properties too.
    /// </summary>
    public class Nx024C : Nx0xx
    {
        public Nx024C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            AddPropertiesAndTablesForMRPMib();
        }
    }

    public class Nx048C : Nx0xx
    {
        public Nx048C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            AddPropertiesAndTablesForMRPMib();
            AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib();
        }
    }

    public class Nx024CF : Nx0xx
    {
        public Nx024CF(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            AddPropertiesAndTablesForMRPMib();
        }
    }

    /// <summary>
    /// A front port.
    /// </summary>
    public class Nx0xxFEPort : Nx0xxPort
    {
        public Nx0xxFEPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    public class Nx0xxFEPowerOverEthernetPort : Nx0xxFEPort
    {
        public Nx0xxFEPowerOverEthernetPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    public class Nx0xxFEComboPort : Nx0xxFEPowerOverEthernetPort
    {
        public Nx0xxFEComboPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    /// <summary>
    /// A back-end (SLAN) port.
    /// </summary>
    public class Nx0xxBEPort : Nx0xxPort
    {
        public Nx0xxBEPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    /// <summary>
    /// A front port in a LAG.
    /// </summary>
    public class Nx0xxFELagPort : Nx0xxPort
    {
        public Nx0xxFELagPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    public class Nx0xxFEPowerOverEthernetLagPort : Nx0xxFELagPort
    {
        public Nx0xxFEPowerOverEthernetLagPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    public class Nx0xxFEComboLagPort : Nx0xxFEPowerOverEthernetLagPort
    {
        public Nx0xxFEComboLagPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }

    /// <summary>
    /// A virtual (loopback) port.
    /// </summary>
    public class Nx0xxVirtualPort : Nx0xxPort
    {
        public Nx0xxVirtualPort(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
        }
    }
}
