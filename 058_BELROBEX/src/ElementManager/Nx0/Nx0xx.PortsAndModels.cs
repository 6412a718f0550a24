using BELROBEX.Common;
using BELROBEX.Common.Model;
using NC = BELROBEX.NetworkConfigurator.Nx0;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The rest of the Nx0 switch of the element manager: its ports (front ports, then the SLAN
    /// ports, the LAGs and the virtual ports, numbered and named as the network configurator's
    /// switch numbers and names them), created with the node, and whether its agent answers.
    /// </summary>
    public abstract partial class Nx0xx
    {
        /// <summary>
        /// The family's element types begin with it: "N50xx" or "N70xx".
        /// </summary>
        protected abstract string TypePrefix { get; }

        protected abstract int FrontPortCount { get; }

        protected abstract int SlanPortCount { get; }

        protected abstract int Lag0Index { get; }

        protected abstract int MaxLag { get; }

        protected abstract int VirtualPort0Index { get; }

        /// <summary>
        /// The name of a front or SLAN port ("GE3", "SLAN2").
        /// </summary>
        protected abstract string PortNameForPortNumber(int portNumber);

        /// <summary>
        /// The kind of the front ports: plain (FEPort), power over Ethernet
        /// (FEPowerOverEthernetPort) or combo (FEComboPort).
        /// </summary>
        protected virtual string FrontPortKind
        {
            get { return "FEPort"; }
        }

        /// <summary>
        /// A front port in a LAG is of the LAG kind of its front port type ("FELagPort", ...).
        /// </summary>
        public override void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result)
        {
            portId = portNumber;
            portType = string.Empty;
            portName = string.Empty;
            if (portNumber >= 1 && portNumber <= FrontPortCount)
            {
                portType = TypePrefix + (isLagPort ? FrontPortKind.Replace("Port", "LagPort") : FrontPortKind);
                portName = PortNameForPortNumber(portNumber);
            }
            else if (portNumber > FrontPortCount && portNumber <= FrontPortCount + SlanPortCount)
            {
                portType = TypePrefix + "BEPort";
                portName = PortNameForPortNumber(portNumber);
            }
            else if (portNumber >= Lag0Index && portNumber < Lag0Index + MaxLag)
            {
                portType = TypePrefix + "Lag";
                portName = NC.Nx0xx.PortNameForLag(portNumber);
            }
            else if (portNumber >= VirtualPort0Index && portNumber < VirtualPort0Index + DEFINES.L3VIRTUALPORTMAX)
            {
                portType = TypePrefix + "VirtualPort";
                portName = NC.Nx0xx.PortNameForVirtualPort(portNumber);
            }
            else
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, portNumber));
            }
        }

        /// <summary>
        /// A new switch gets its front and SLAN ports.
        /// </summary>
        public override void CreateChildren(ref MethodResult result)
        {
            for (int portNumber = 1; portNumber <= FrontPortCount + SlanPortCount && result.Success; portNumber++)
            {
                int portId;
                string portType, portName;
                GetPortTypeAndName(portNumber, false, out portId, out portType, out portName, ref result);
                if (result.Success)
                {
                    Port port = AddPort(portId, portType, portNumber, portName, ref result);
                    if (result.Success)
                    {
                        AddToChildren(port, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// A port taken out of a LAG comes back on the switch with its database row.
        /// </summary>
        public override Port AddLagPort(int portId, string type, int portNumber, string portName, int databaseId, ref MethodResult result)
        {
            return Nx0xxLag.MovePort(this, type, portNumber, portName, databaseId, ref result);
        }

        public override LicenseType GetPoELicenseType()
        {
            return FrontPortKind == "FEPowerOverEthernetPort" ? (FrontPortCount > 24 ? LicenseType.PoE48 : LicenseType.PoE24) : LicenseType.None;
        }

        /// <summary>
        /// Asks the switch's agent for its up time (sysUpTime, SNMPv2-MIB); the result tells
        /// whether it answers.
        /// </summary>
        private void Ping(ref MethodResult result)
        {
            GetSnmpManager().Read<long>(GetIpAddress(), "1.3.6.1.2.1.1.3.0", SNMPType.TimeTicks, ref result);
        }
    }

    /// <summary>
    /// The N50 switches of the element manager.
    /// </summary>
    public abstract class N50xx : Nx0xx
    {
        /// <summary>
        /// The element type of the N50 switches' virtual ports.
        /// </summary>
        public static readonly string VirtualPortName = "N50xxVirtualPort";

        protected N50xx(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override string TypePrefix
        {
            get { return "N50xx"; }
        }

        protected override int SlanPortCount
        {
            get { return NC.Nx0xx.N50_NUM_SLAN_PORTS; }
        }

        protected override int Lag0Index
        {
            get { return NC.Nx0xx.N50_LAG0INDEX; }
        }

        protected override int MaxLag
        {
            get { return NC.Nx0xx.N50_MAX_LAG; }
        }

        protected override int VirtualPort0Index
        {
            get { return NC.Nx0xx.N50_VIRTUALPORT0INDEX; }
        }
    }

    /// <summary>
    /// 24 copper front ports.
    /// </summary>
    public class N5024C : N50xx
    {
        public N5024C(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N5024C.N5024C_NUM_FRONT_PORTS; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N5024C.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N5024C.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// 48 power over Ethernet front ports.
    /// </summary>
    public class N5048C : N50xx
    {
        public N5048C(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N5048C.N5048C_NUM_FRONT_POE_PORTS; }
        }

        protected override string FrontPortKind
        {
            get { return "FEPowerOverEthernetPort"; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N5048C.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N5048C.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// 24 combo front ports (copper or an optical module).
    /// </summary>
    public class N5024CF : N50xx
    {
        public N5024CF(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N5024CF.N5024CF_NUM_FRONT_PORTS; }
        }

        protected override string FrontPortKind
        {
            get { return "FEComboPort"; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N5024CF.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N5024CF.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// The N70 switches of the element manager.
    /// </summary>
    public abstract class N70xx : Nx0xx
    {
        /// <summary>
        /// The element type of the N70 switches' virtual ports.
        /// </summary>
        public static readonly string VirtualPortName = "N70xxVirtualPort";

        protected N70xx(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override string TypePrefix
        {
            get { return "N70xx"; }
        }

        protected override int SlanPortCount
        {
            get { return NC.Nx0xx.N70_NUM_SLAN_PORTS; }
        }

        protected override int Lag0Index
        {
            get { return NC.Nx0xx.N70_LAG0INDEX; }
        }

        protected override int MaxLag
        {
            get { return NC.Nx0xx.N70_MAX_LAG; }
        }

        protected override int VirtualPort0Index
        {
            get { return NC.Nx0xx.N70_VIRTUALPORT0INDEX; }
        }
    }

    /// <summary>
    /// 24 copper front ports.
    /// </summary>
    public class N7024C : N70xx
    {
        public N7024C(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N7024C.N7024C_NUM_FRONT_PORTS; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N7024C.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N7024C.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// 48 power over Ethernet front ports.
    /// </summary>
    public class N7048C : N70xx
    {
        public N7048C(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N7048C.N7048C_NUM_FRONT_POE_PORTS; }
        }

        protected override string FrontPortKind
        {
            get { return "FEPowerOverEthernetPort"; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N7048C.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N7048C.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// 24 combo front ports (copper or an optical module).
    /// </summary>
    public class N7024CF : N70xx
    {
        public N7024CF(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        protected override int FrontPortCount
        {
            get { return NC.N7024CF.N7024CF_NUM_FRONT_PORTS; }
        }

        protected override string FrontPortKind
        {
            get { return "FEComboPort"; }
        }

        internal override int GetHardwarePortNumber(int portNumber)
        {
            return NC.N7024CF.GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
        }

        protected override string PortNameForPortNumber(int portNumber)
        {
            return NC.N7024CF.PortNameForPortNumber(portNumber);
        }
    }

    /// <summary>
    /// A LAG of an Nx0 switch: its ports are the switch's front ports aggregated into it (the LAG
    /// kinds of the front ports). It is controlled as one interface (its row in the port tables is
    /// its port number).
    /// </summary>
    public class Nx0xxLag : Lag
    {
        public Nx0xxLag(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            if (parent is Nx0xx)
            {
                string lagNumber = data.Number.ToString();
                AddProperty(new MelremexLagCtrlMode(this, lagNumber));
                AddProperty(new MelremexLagCtrlDuplex(this, lagNumber));
                AddProperty(new MelremexLagCtrlSpeed(this, lagNumber));
                AddProperty(new MelremexLagCtrlFlowControl(this, lagNumber));
                AddProperty(new IfMainAdminStatus(this, lagNumber));
                AddProperty(new IfMainOperStatus(this, lagNumber));
                AddProperty(new ToggleMainAdminStatus(this, lagNumber));
            }
        }

        public override void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result)
        {
            ((Nx0xx)Parent).GetPortTypeAndName(portNumber, isLagPort, out portId, out portType, out portName, ref result);
        }

        /// <summary>
        /// A port aggregated into the LAG keeps its database row, which now hangs under the LAG.
        /// </summary>
        public override Port AddLagPort(int portId, string type, int portNumber, string portName, int databaseId, ref MethodResult result)
        {
            return MovePort(this, type, portNumber, portName, databaseId, ref result);
        }

        /// <summary>
        /// The port leaves the LAG; its row has moved to the port that replaces it on the switch.
        /// </summary>
        public override void RemoveLagPort(Address address, ref MethodResult result)
        {
            Port port = GetElement<Port>(address, ref result);
            if (result.Success && port != null)
            {
                RemoveFromChildren(port, ref result);
            }
        }

        /// <summary>
        /// The port of the given type and number under the new parent, on the database row it had
        /// under its old parent.
        /// </summary>
        internal static Port MovePort(Element parent, string type, int portNumber, string portName, int databaseId, ref MethodResult result)
        {
            var data = new NetworkElementData(Address.CreateAddress(null, portNumber, portName, portNumber, AddressType.PortAddress), type) { DatabaseId = databaseId };
            var port = CreateElement(parent.EM, data, parent, ref result) as Port;
            if (result.Success && port != null)
            {
                parent.EM.Database.UpdatenetworkElementNetworkElementLink(parent.EM.TransactionId, databaseId, parent.DatabaseId, ref result);
                if (result.Success)
                {
                    parent.EM.Database.UpdateNetworkElementNetworkElementType(parent.EM.TransactionId, databaseId, type, ref result);
                }
            }
            return port;
        }
    }
}
