/*
 * Defines the physical port of an Nx0xx node and fills it with managed properties at construction.
 * The constructor casts the direct parent to Nx0xx and maps data.Number to a hardware port number
 * with GetHardwarePortNumber. It passes the string form of that number to each group method in
 * turn. Each method creates one property object per value for this port and adds it through
 * AddProperty. If the parent is not an Nx0xx, nothing is added here. Nx0xxPowerOverEthernetPort
 * derives from this class and adds its own properties after these.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxPort : Port
    {
        public Nx0xxPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            // Physical ports sit directly under the node. LAG ports differ: their node is found
            // one level higher.
            var parentNode = parent as Nx0xx;
            if (parentNode != null)
            {
                // GetHardwarePortNumber is called again for each group with the same data.Number,
                // so every group is keyed by one string. With a result of 3, all properties below
                // are built with "3".
                AddPropertiesAndTablesForARICENTCFAMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTISSMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTMSTMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForMISTDBRIDGEMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForIFMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                // The VLAN port type is added here, outside the group methods, so calling those
                // public methods on their own does not add it.
                AddProperty(new Dot1qFutureVlanPortType(this, parentNode.GetHardwarePortNumber(data.Number).ToString()));
            }
        }

        public void AddPropertiesAndTablesForARICENTCFAMIBMib(string portNumber)
        {

            AddProperty(new IfMainType(this, portNumber));
            // IfMainMtu is present for physical ports but not in the LAG port's set.
            AddProperty(new IfMainMtu(this, portNumber));
            AddProperty(new IfMainAdminStatus(this, portNumber));
            AddProperty(new IfMainOperStatus(this, portNumber));
            AddProperty(new IfMainRowStatus(this, portNumber));
            AddProperty(new ToggleMainAdminStatus(this, portNumber));
        }

        public void AddPropertiesAndTablesForARICENTISSMIBMib(string portNumber)
        {

            AddProperty(new MelremexPortCtrlMode(this, portNumber));
            AddProperty(new MelremexPortCtrlDuplex(this, portNumber));
            AddProperty(new MelremexPortCtrlSpeed(this, portNumber));
            AddProperty(new MelremexPortCtrlFlowControl(this, portNumber));
            AddProperty(new MelremexPortHOLBlockPrevention(this, portNumber));
            AddProperty(new MelremexExtRateCtrlLimitValueLevel(this, portNumber));
            AddProperty(new MelremexExtRateCtrlDLFLimitEnable(this, portNumber));
            AddProperty(new MelremexExtRateCtrlBCASTLimitEnable(this, portNumber));
            AddProperty(new MelremexExtRateCtrlMCASTLimitEnable(this, portNumber));
            AddProperty(new MelremexExtRateCtrlDLFLimitValue(this, portNumber));
            AddProperty(new MelremexExtRateCtrlBCASTLimitValue(this, portNumber));
            AddProperty(new MelremexExtRateCtrlMCASTLimitValue(this, portNumber));
            AddProperty(new MelremexExtRateCtrlPortRateLimit(this, portNumber));
            AddProperty(new MelremexExtRateCtrlPortBurstSize(this, portNumber));
        }

        public void AddPropertiesAndTablesForARICENTMSTMIBMib(string portNumber)
        {

            AddProperty(new FsMstCistPortPathCost(this, portNumber));
            AddProperty(new FsMstCistPortPriority(this, portNumber));
            AddProperty(new FsMstCistPortAdminP2P(this, portNumber));
            AddProperty(new FsMstCistPortAdminEdgeStatus(this, portNumber));
            AddProperty(new FsMstCistPortState(this, portNumber));
            AddProperty(new FsMstCistForcePortState(this, portNumber));
            // The current and restricted role values and the BPDU receive and transmit values are
            // the four spanning tree entries that physical ports carry beyond the LAG port's six.
            AddProperty(new FsMstCistCurrentPortRole(this, portNumber));
            AddProperty(new FsMstCistPortRestrictedRole(this, portNumber));
            AddProperty(new FsMstCistPortEnableBPDURx(this, portNumber));
            AddProperty(new FsMstCistPortEnableBPDUTx(this, portNumber));
        }

        public void AddPropertiesAndTablesForARICENTIGMPSnoopingMIB(string portNumber)
        {
        }

        public void AddPropertiesAndTablesForIFMIBMib(string portNumber)
        {

            AddProperty(new IfInOctets(this, portNumber));
            AddProperty(new IfInUcastPkts(this, portNumber));
            AddProperty(new IfInDiscards(this, portNumber));
            AddProperty(new IfInErrors(this, portNumber));
            AddProperty(new IfInUnknownProtos(this, portNumber));
            AddProperty(new IfOutOctets(this, portNumber));
            AddProperty(new IfOutUcastPkts(this, portNumber));
            AddProperty(new IfOutDiscards(this, portNumber));
            AddProperty(new IfOutErrors(this, portNumber));
        }

        public void AddPropertiesAndTablesForMISTDBRIDGEMIBMib(string portNumber)
        {

            AddProperty(new FsDot1qPvid(this, portNumber));
            AddProperty(new FsDot1qPortAcceptableFrameTypes(this, portNumber));
            // Default user priority is the one bridge value that LAG ports do not get.
            AddProperty(new FsDot1dPortDefaultUserPriority(this, portNumber));
        }
    }

}
