/*
 * ServiceWizardEthernet closes the generic Ethernet wizard base over the concrete port, data
 * handler and service types. GetFreeVIDsWizardStep finds the VLAN IDs not used on any node of the
 * selected ports. It publishes that list as AvailableVids and proposes the lowest one as
 * DefaultVlan.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class ServiceWizardEthernet : ServiceWizardEthernetBase<INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, Ethernet>
    {
        public ServiceWizardEthernet(INetworkConfigurator owner) :
            base(owner)
        {
        }
    }

    public class GetFreeVIDsWizardStep<TDatahandlerType, TServiceType> : WizardStepHandler<TDatahandlerType, TServiceType> where TDatahandlerType : class, IDatahandlerServiceWizardEthernet where TServiceType : class, IService
    {
        readonly private int _minVlanId;
        /// <summary>
        /// FindHandler passes no minimum, so the search starts at VLAN ID 2.
        /// </summary>
        public GetFreeVIDsWizardStep(INetworkConfigurator nc, int minVlanId = 2)
            : base(nc)
        {
            _minVlanId = minVlanId;
        }

        public List<int> GetAvailableVlanIds(List<INCPort> ports)
        {
            List<int> result = new List<int>();

            // Candidates run from the minimum up to VLan.MAXVID inclusive and are kept in
            // ascending order. Only IDs that VLan.IsValidVid accepts are added.
            for (int i = _minVlanId; i <= VLan.MAXVID; i++)
            {
                if (VLan.IsValidVid(i))
                {
                    result.Add(i);
                }
            }

            // Collect each node once, so each node's VLANs are removed from the candidates only
            // one time, even when several selected ports share a node.
            List<INode> nodes = new List<INode>();
            foreach (INCPort port in ports)
            {
                if (!nodes.Contains(port.Node))
                {
                    nodes.Add(port.Node);
                }
            }

            foreach (INode node in nodes)
            {
                foreach (VLan vlan in node.VLans)
                {
                    // Removing an ID that is not in the list does nothing. For example, if nodes
                    // use VIDs 2 and 5, the result begins 3, 4, 6.
                    result.Remove(vlan.VID);
                }
            }

            return result;
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            List<INCPort> list = FindElements<INCPort>(wizardDataHandler.SelectedPorts, ref result);
            List<int> freeVids = GetAvailableVlanIds(list);
            wizardDataHandler.AvailableVids = freeVids;
            // With an empty list, DefaultVlan keeps whatever value it had before. Otherwise it
            // becomes the lowest free ID, for example 3 in the case above.
            if (freeVids.Count > 0)
            {
                wizardDataHandler.DefaultVlan = freeVids[0];
            }
        }
    }
}
