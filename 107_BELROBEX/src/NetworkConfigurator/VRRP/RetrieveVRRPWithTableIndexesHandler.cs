/*
 * Performs the same retrieval as RetrieveVRRPHandler. It also computes a string-keyed map of VRRP
 * table indexes for each involved card that implements IVRRPEnabledElement. Each map is stored in
 * TableIndexes under the card's address, with every index shifted by that card's Vlan0Offset.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    public class RetrieveVRRPWithTableIndexesHandler : VRRPWizardStepHandler
    {
        public RetrieveVRRPWithTableIndexesHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(
            IVRRPDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            if (Protocol == null)
            {
                Protocol = FindElement<VRRP>(wizardDataHandler.CreatedProtocol);
            }

            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(
                    NCErrorCode.elementNotFound,
                    wizardDataHandler.CreatedProtocol));

                return;
            }

            VRRPDataHandlerHelper.LoadVRFAndConnectedInterfaceData(
                wizardDataHandler,
                NetworkConfigurator,
                wizardDataHandler.CreatedProtocol);

            VRRPDataHandlerHelper.LoadAvailableVRRPIds(wizardDataHandler, this.NetworkConfigurator);
            SerializeProtocolToDataHandler(wizardDataHandler);
            wizardDataHandler.CreatedProtocol = this.Protocol.Address;
            wizardDataHandler.NodesBeforeChanges =
                this.Protocol.GetAllInvolvedNodes().ToAddressList();

            // Cards that don't implement IVRRPEnabledElement are filtered out because
            // SetTableIndexes takes one.
            foreach (ICard c in this.Protocol.GetAllInvolvedCards().Where(c => c is IVRRPEnabledElement))
            {
                var indexes = new Dictionary<string, int>();
                // SetTableIndexes fills the fresh dictionary for this card from the VRRP details
                // that were just serialized into the data handler.
                this.Protocol.SetTableIndexes(
                    indexes,
                    wizardDataHandler.VRRPDetails,
                    c as IVRRPEnabledElement);

                // Shifts every index by the card's Vlan0Offset, so with an offset of 100 an index
                // of 3 becomes 103. ToDictionary builds a new map and leaves the one filled by
                // SetTableIndexes unchanged.
                indexes = indexes.ToDictionary(
                    p => p.Key,
                    p => p.Value + (c as IVRFEnabledElement).Vlan0Offset);

                wizardDataHandler.TableIndexes.AddIfNotExists(c.Address, indexes);
            }
        }
    }
}
