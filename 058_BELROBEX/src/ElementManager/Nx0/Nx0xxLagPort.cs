/*
 * Defines a link aggregation port whose properties are created at construction and bound to a
 * hardware port number. The constructor finds the Nx0xx node one level above its parent and
 * converts data.Number through GetHardwarePortNumber into a string. It hands that string to each
 * group method, which wraps it in one property object per managed value and adds that object with
 * AddProperty. Compared with Nx0xxPort, these groups omit IfMainMtu,
 * FsDot1dPortDefaultUserPriority and four of the spanning tree values, and they add the
 * MelremexLagPortCtrl values. Subclasses extend this set after this constructor returns.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxLagPort : Port
    {
        public Nx0xxLagPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            // A LAG port's parent is not the node itself, so the cast is applied to parent.Parent.
            // A null parent throws when Parent is read. A parent with no Nx0xx above it leaves the
            // port with none of the groups below.
            var parentNode = parent.Parent as Nx0xx;
            if (parentNode != null)
            {
                // Every group receives the same string. For example, if GetHardwarePortNumber
                // returns 12 for this data.Number, each property below is created with "12".
                AddPropertiesAndTablesForARICENTCFAMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTISSMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForARICENTMSTMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForMISTDBRIDGEMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddPropertiesAndTablesForIFMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
                AddProperty(new Dot1qFutureVlanPortType(this, parentNode.GetHardwarePortNumber(data.Number).ToString()));
            }

        }

        public void AddPropertiesAndTablesForARICENTCFAMIBMib(string portNumber)
        {

            AddProperty(new IfMainType(this, portNumber));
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
            // These four LAG-specific control values are added alongside the ordinary port control
            // values, so a LAG port carries both sets.
            AddProperty(new MelremexLagPortCtrlMode(this, portNumber));
            AddProperty(new MelremexLagPortCtrlDuplex(this, portNumber));
            AddProperty(new MelremexLagPortCtrlSpeed(this, portNumber));
            AddProperty(new MelremexLagPortCtrlFlowControl(this, portNumber));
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

        /// <summary>
        /// Only six spanning tree values are added for a LAG port. The role and BPDU values present
        /// on physical ports are not included.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTMSTMIBMib(string portNumber)
        {

            AddProperty(new FsMstCistPortPathCost(this, portNumber));
            AddProperty(new FsMstCistPortPriority(this, portNumber));
            AddProperty(new FsMstCistPortAdminP2P(this, portNumber));
            AddProperty(new FsMstCistPortAdminEdgeStatus(this, portNumber));
            AddProperty(new FsMstCistPortState(this, portNumber));
            AddProperty(new FsMstCistForcePortState(this, portNumber));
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
        }
    }

}
