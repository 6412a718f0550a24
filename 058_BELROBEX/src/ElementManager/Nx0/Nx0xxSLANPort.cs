/*
 * Defines a port type, derived directly from Port, whose constructor adds the same property groups
 * as Nx0xxPort when the direct parent is an Nx0xx node. The hardware port number comes from
 * data.Number through GetHardwarePortNumber and is turned into a string. That string goes to each
 * group method, which builds one property object per value and adds it with AddProperty. This
 * class does not derive from Nx0xxPort, so the power over Ethernet and combo subclasses do not
 * apply to it. A change to one class's lists also does not reach the other.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxSLANPort : Port
    {
        public Nx0xxSLANPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            // If the parent is not an Nx0xx, the port receives none of the groups below, and no
            // error is raised.
            var parentNode = parent as Nx0xx;
            if (parentNode != null)
            {
                // Each call maps the same data.Number, so all groups share one key. With a
                // hardware number of 7, every property is constructed with "7".
                AddPropertiesAndTablesForARICENTCFAMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTISSMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTMSTMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForMISTDBRIDGEMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForIFMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                // The VLAN port type sits outside the group methods, so calling those methods
                // alone does not add it.
                AddProperty(new Dot1qFutureVlanPortType(this, parentNode.GetHardwarePortNumber(data.Number).ToString()));
            }
        }

        public void AddPropertiesAndTablesForARICENTCFAMIBMib(string portNumber)
        {

            AddProperty(new IfMainType(this, portNumber));
            // The interface group here includes IfMainMtu, matching physical ports rather than LAG
            // ports.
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
            // The restricted role is added before the current role, the reverse of Nx0xxPort's
            // order. Otherwise the ten spanning tree values are the same.
            AddProperty(new FsMstCistPortRestrictedRole(this, portNumber));
            AddProperty(new FsMstCistCurrentPortRole(this, portNumber));
            AddProperty(new FsMstCistPortEnableBPDURx(this, portNumber));
            AddProperty(new FsMstCistPortEnableBPDUTx(this, portNumber));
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
            // Default user priority brings this bridge group to three values, as on Nx0xxPort.
            AddProperty(new FsDot1dPortDefaultUserPriority(this, portNumber));
        }
    }

}
