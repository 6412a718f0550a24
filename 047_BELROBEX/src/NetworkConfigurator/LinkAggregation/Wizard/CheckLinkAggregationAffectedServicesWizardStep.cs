/*
 * Builds one warning that lists the services which will be recreated when the wizard creates a
 * link aggregation or changes its members. If nothing is found at the wizard's created-aggregation
 * address, the services on the selected ports are collected; otherwise the aggregation's own
 * services are collected, but only when the selected ports differ from its current members. A
 * non-empty list becomes a single remark, added only if it is not already in the remarks.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    internal class CheckLinkAggregationAffectedServicesWizardStep : WizardStepHandler<ILinkAggregationWizardDataHandler, LinkAggregation>
    {
        public CheckLinkAggregationAffectedServicesWizardStep(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(ILinkAggregationWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            List<IService> affectedServices = new List<IService>();
            LinkAggregation createdLink = FindElement<LinkAggregation>(wizardDataHandler.CreatedLinkAggregation);

            // Null means the aggregation does not exist yet, so this is the creation path.
            if (createdLink == null)
            {
                AddressableEqualityComparer<IService> equalityComparer = new AddressableEqualityComparer<IService> ();
                List<INCPort> insertedPorts = FindElements<INCPort>(wizardDataHandler.InsertedPorts, ref result);
                // Distinct with the address comparer names a service only once, even when it runs
                // on several selected ports.
                affectedServices.AddRange(insertedPorts.SelectMany(p => p.Services).Distinct(equalityComparer));
            }
            else
            {
                bool isLagChanged = false;
                List<INCPort> existingPorts = createdLink.AggregatedPorts;
                // A selected address that is not a member means a port is being added, and one is
                // enough, hence the break. Each matched member is removed from existingPorts, so
                // anything left over is a deselected member. Members A,B with selection A,C: C is
                // not found, so changed. Selection A: B is left, so changed. Selection B,A:
                // nothing is left, so no warning.
                foreach (Address address in wizardDataHandler.InsertedPorts)
                {
                    INCPort port = createdLink.FindPort(address);
                    if (port == null)
                    {
                        isLagChanged = true;
                        break;
                    }
                    existingPorts.Remove(port);
                }
                if (existingPorts.Any())
                {
                    isLagChanged = true;
                }
                if (isLagChanged)
                {
                    affectedServices.AddRange(createdLink.Services);
                }
            }

            if (affectedServices.Any())
            {
                // Service names are joined with ", " into the warning's parameter.
                NCMethodResult warning = new NCMethodResult(NCErrorCode.serviceWillBeRecreatedForLag, string.Join(", ", affectedServices.Select(s => s.ServiceName)));
                wizardDataHandler.Remarks.AddIfNotInList(warning);
            }
        }
    }
}
