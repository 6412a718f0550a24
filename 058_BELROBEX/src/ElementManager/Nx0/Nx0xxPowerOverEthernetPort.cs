/*
 * Adds power over Ethernet properties to a physical port after Nx0xxPort has added its own. The
 * admin enable, maximum power and priority properties are stored in fields. This lets the same
 * objects be registered with the node's PoePowerBudgetValidation group at construction and
 * unregistered from it in UnRegister. Here the node is the direct parent. When the parent is not
 * an Nx0xx, or the group is missing, neither registration nor removal happens.
 */
using System.Linq;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxPowerOverEthernetPort : Nx0xxPort
    {
        private PethPsePortAdminEnable adminEnableProperty;
        private OssPoePsePortMaxPower maxPowerProperty;
        private PethPsePortPowerPriority portPriorityProperty;

        public Nx0xxPowerOverEthernetPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            var parentNode = parent as Nx0xx;
            if(parentNode != null)
            {
                AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib(parentNode, parentNode.GetHardwarePortNumber(data.Number).ToString());
            }
        }

        public void AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib(Nx0xx node, string portNumber)
        {

            // The three properties are created before AddProperty so that the same instances can
            // go to both the port and the group.
            adminEnableProperty = new PethPsePortAdminEnable(this, portNumber);
            maxPowerProperty = new OssPoePsePortMaxPower(this, portNumber);
            portPriorityProperty = new PethPsePortPowerPriority(this, portNumber);

            AddProperty(adminEnableProperty);
            AddProperty(new PethPsePortType(this, portNumber));
            AddProperty(new PethPsePortPowerClassifications(this, portNumber));
            AddProperty(maxPowerProperty);
            AddProperty(new OssPoePsePortConsumedPower(this, portNumber));
            AddProperty(new PethPsePortDetectionStatus(this, portNumber));
            AddProperty(portPriorityProperty);
            AddProperty(new PethPsePortMpsAbsentCounter(this, portNumber));
            AddProperty(new PethPsePortInvalidSignatureCounter(this, portNumber));
            AddProperty(new PethPsePortPowerDeniedCounter(this, portNumber));
            AddProperty(new PethPsePortOverLoadCounter(this, portNumber));
            AddProperty(new PethPsePortShortCounter(this, portNumber));

            var group = node.PropertyGroups.FirstOrDefault(c => c.GroupName == "PoePowerBudgetValidation");
            if (group != null)
            {
                group.RegisterProperty(adminEnableProperty);           
                group.RegisterProperty(maxPowerProperty);
                group.RegisterProperty(portPriorityProperty);
            }
        }

        /// <summary>
        /// Looks up the node and the group again instead of caching them. Removal therefore happens
        /// only if the parent is still an Nx0xx and still holds a group with that name.
        /// </summary>
        public override void UnRegister()
        {
            var node = Parent as Nx0xx;
            if (node != null)
            {
                var group = node.PropertyGroups.FirstOrDefault(c => c.GroupName == "PoePowerBudgetValidation");
                if (group != null)
                {
                    group.UnRegisterProperty(adminEnableProperty);
                    group.UnRegisterProperty(maxPowerProperty);
                    group.UnRegisterProperty(portPriorityProperty);
                }
            }
        }
    }
}
