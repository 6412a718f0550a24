/*
 * Adds power over Ethernet properties to a LAG port on top of everything Nx0xxLagPort creates.
 * Three of these properties are kept in fields so the same instances can be registered with the
 * node's PoePowerBudgetValidation property group when the port is built. UnRegister later removes
 * those same instances from the group. Both steps locate the node through the parent's parent and
 * find the group by name, and each step skips its work when either lookup fails.
 */
using System.Linq;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxPowerOverEthernetLagPort : Nx0xxLagPort
    {
        /// <summary>
        /// Only AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib assigns these fields. They must
        /// hold the exact instances registered with the group, because UnRegister passes the same
        /// references back.
        /// </summary>
        private PethPsePortAdminEnable adminEnableProperty;
        private OssPoePsePortMaxPower maxPowerProperty;
        private PethPsePortPowerPriority portPriorityProperty;

        public Nx0xxPowerOverEthernetLagPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            var parentNode = parent.Parent as Nx0xx;
            if (parentNode != null)
            {
                AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib(parentNode, parentNode.GetHardwarePortNumber(data.Number).ToString());
            }
        }

        public void AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib(Nx0xx node, string portNumber)
        {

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

            // The group is matched by its exact name. FirstOrDefault returns null when the node
            // has no such group; the properties are then still added to the port but are not
            // registered for budget validation.
            var group = node.PropertyGroups.FirstOrDefault(c => c.GroupName == "PoePowerBudgetValidation");
            if (group != null)
            {
                group.RegisterProperty(adminEnableProperty);
                group.RegisterProperty(maxPowerProperty);
                group.RegisterProperty(portPriorityProperty);
            }
        }

        public override void UnRegister()
        {
            var node = Parent.Parent as Nx0xx;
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
