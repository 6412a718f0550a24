/*
 * Recomputes bandwidth figures for every QoS-configurable back-end port on every node, once the
 * wizard data has been deserialized into the service. For each port it records the bandwidth
 * profile of every service using it, including the created service. It then sums the CIR of only
 * the other services to get the used percentage and the remaining bandwidth. Later steps read
 * these two data-handler dictionaries to choose and check back-end ports.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class GetBackEndPortsBandwidthWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep
                    <TDatahandlerType, TServiceType>
         where TPortType : INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public GetBackEndPortsBandwidthWizardStep(INetworkConfigurator nc)
           : base(nc)
        {
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            this.CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Init,
                ref result);

            if (this.CreatedService == null || !result.Success || !this.CreatedService.NeedsBackendPorts)
                return;
            // Cleared first because the Add below throws on a key that already exists when the
            // step runs again. The second dictionary is written through its indexer, so it is
            // overwritten per port instead.
            wizardDataHandler.BackEndPortsBandwidthPerService.Clear();

            foreach (INode node in NetworkConfigurator.NodeList)
            {
                foreach (IBackendPort backEndPort in node.PortList.Where(p => p.QosConfigurable && p.IsBackEndPort))
                {
                    int bandwidthUsage = 0;

                    wizardDataHandler.BackEndPortsBandwidthPerService.Add(backEndPort.Address,
                        new Dictionary<Address, BandwidthProfile>());
                    foreach (IService usingService in backEndPort.Services)
                    {
                        // Each service's profile is read at the QoS port it uses for this back-end
                        // port.
                        INCPort qosPortToUse = usingService.GetQosPortToUse(backEndPort);
                        BandwidthProfile oldPortBandwidthProfile = usingService.GetPortBandwidthProfile(qosPortToUse);
                        wizardDataHandler.BackEndPortsBandwidthPerService[backEndPort.Address].Add(usingService.Address,
                            oldPortBandwidthProfile);
                        // The created service's own CIR is left out, so the figures show what is
                        // free for it.
                        if (!usingService.Address.Equals(CreatedService.Address))
                        {
                            bandwidthUsage += oldPortBandwidthProfile.Cir;
                        }
                    }

                    // The double cast avoids integer division. For example, MaxBandWidth 1000 with
                    // other CIRs 300 and 200 gives 50.0 percent and 500 available. A MaxBandWidth
                    // of zero gives infinity, or NaN when usage is also zero. Available bandwidth
                    // goes negative when the CIRs exceed the maximum.
                    var percentageUsed = (double)bandwidthUsage/backEndPort.MaxBandWidth*100;
                    var availableBandwidth = backEndPort.MaxBandWidth - bandwidthUsage;
                    wizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth[backEndPort.Address] =
                        new Tuple<double, int>(percentageUsed, availableBandwidth);
                }
            }
        }
    }
}
