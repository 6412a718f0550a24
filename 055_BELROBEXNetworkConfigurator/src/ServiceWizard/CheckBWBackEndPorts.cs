/*
 * Moves a card's selected back-end port when it cannot carry the service's AC bandwidth. For each
 * card with a QoS setting, it finds the inserted port on that card and checks that port's
 * available bandwidth. If it is short, the setting and selection move to the first of the card's
 * ports, in ascending available-bandwidth order, that has enough. If none has enough,
 * L3ServiceTooMuchBWNeeded is recorded for the card. After a move, the card's ports that are too
 * small are dropped from the bandwidth dictionary and from AvailablePorts. The bandwidth data
 * comes from GetBackEndPortsBandwidthWizardStep, and each card needs an inserted port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    internal class CheckBWBackEndPorts<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
         where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public CheckBWBackEndPorts(INetworkConfigurator nc)
           : base(nc)
        {
        }
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var castedWizardDataHandler = wizardDataHandler as DatahandlerServiceWizardEthernet;

            if (castedWizardDataHandler == null || !castedWizardDataHandler.NeedsBackEndPorts)
                return;

            var requiredBw = 0;
            foreach (
                var card in
                    (castedWizardDataHandler.AvailableBackendPortsPerCard))
            {
                Address selectedBackEndPortAddr;
                var newSettings =
                    castedWizardDataHandler.PortQosSettings.FirstOrDefault(p => p.PortAddress.ParentAddress.Equals(card.Key));

                if (newSettings == null)
                    continue;

                // The requirement is taken per card from that card's setting, not summed across
                // cards.
                requiredBw = newSettings.AcBandwidth;
                var availableBackEndPorts =
                         castedWizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth.Where
                             (k => card.Value.Contains(k.Key))
                             .OrderBy(k => k.Value.Item2).ToDictionary(c => c.Key, c => c.Value);

                // First throws if none of the card's ports is in InsertedPorts.
                selectedBackEndPortAddr =
                       castedWizardDataHandler.InsertedPorts.Intersect(availableBackEndPorts.Keys).First();

                // Keeps the current port only when its available bandwidth strictly exceeds the
                // requirement.
                if (castedWizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth[selectedBackEndPortAddr].Item2 - requiredBw > 0)
                    continue;

                // Because the ports are in ascending order, SkipWhile yields the smallest port
                // whose available bandwidth is at least the requirement. For example, with 100
                // required and ports at 40, 100 and 250, it yields the port at 100.
                var firstPortWithAvailableBandwidth =
                    availableBackEndPorts.SkipWhile(
                                o => (o.Value.Item2 - requiredBw) < 0)
                                .FirstOrDefault();

                // FirstOrDefault returns a default pair, with a null key and value, when every
                // port is too small.
                if (firstPortWithAvailableBandwidth.Equals(default(KeyValuePair<Address, Tuple<double, int>>)))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.L3ServiceTooMuchBWNeeded, card.Key));
                }
                else
                {
                    //remove old port
                    
                    var oldSetting = castedWizardDataHandler.PortQosSettings.First(s => s.PortAddress.Equals(selectedBackEndPortAddr));
                    // The same setting object is removed, given the new port address, and added
                    // back, so its other QoS values move with it.
                    castedWizardDataHandler.PortQosSettings.Remove(oldSetting);
                    castedWizardDataHandler.RemoveSelectedPorts(selectedBackEndPortAddr);

                    oldSetting.PortAddress = firstPortWithAvailableBandwidth.Key;
                    castedWizardDataHandler.PortQosSettings.Add(oldSetting);
                    castedWizardDataHandler.AddSelectedPorts(firstPortWithAvailableBandwidth.Key);

                    // Copies are filtered instead of the originals, because removing entries from
                    // the dictionary during the foreach below would throw.
                    var newAvailablePortsToInsert = new System.Collections.Generic.Dictionary<Address, Tuple<double, int>>();
                    //add availablebandwidths
                    newAvailablePortsToInsert.AddRange(castedWizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth);

                    var newAvailableInsertedPorts = new System.Collections.Generic.List<Address>();
                    newAvailableInsertedPorts.AddRange(castedWizardDataHandler.AvailablePorts);
                    //remove insufficient ports
                    foreach (
                            var port in castedWizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth
                                            .Where(p => p.Key.ParentAddress.Equals(card.Key)))
                    {
                        // Only ports on this card with less available bandwidth than required are
                        // removed from both copies.
                        if (port.Value.Item2 - requiredBw >= 0)
                            continue;

                        newAvailablePortsToInsert.Remove(port.Key);
                        newAvailableInsertedPorts.Remove(port.Key);
                    }

                    castedWizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth = newAvailablePortsToInsert;
                    castedWizardDataHandler.AvailablePorts = newAvailableInsertedPorts;
                }
            }
        }


    }
}
