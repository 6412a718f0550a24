/*
 * Loads an existing IGMP snooping protocol into the wizard data for editing. It uses Protocol if
 * it is already set, otherwise it looks the protocol up by CreatedProtocol. If that fails, it
 * reports element-not-found with the address. Cards whose dependent element carries more than one
 * protocol are flagged with ShowRemark. The protocol is then serialized into the data handler, and
 * its address and the type handler's forward mode are copied back.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class RetreiveIGMPSnoopingHandler : IGMPSnoopingWizardStepHandler
    {
        public RetreiveIGMPSnoopingHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IIgmpSnoopingWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (Protocol == null)
            {
                Protocol = (IIgmpSnoopingProtocol)FindElement<BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping>(wizardDataHandler.CreatedProtocol);
            }
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[] { wizardDataHandler.CreatedProtocol }));
                return;
            }

            Dictionary<Address, IGMPSnoopingCardProperty> cardList = Protocol.CardProperties;

            foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> kvp in cardList)
            {
                // Example: a card carrying IGMP snooping plus one other protocol has a count of 2,
                // so its remark is shown. The flag is set on the property object held by the
                // protocol's own dictionary.
                if ((Protocol as INCProtocol).GetProtocolDependentElement(kvp.Value.Address, ref result, true).ProtocolList.Count > 1)
                {
                    kvp.Value.ShowRemark = true;
                }
            }

            // Resets result to OK, dropping anything GetProtocolDependentElement added during the
            // loop.
            result = MethodResult.OK;
            SerializeProtocolToDataHandler(wizardDataHandler, cardList);

            wizardDataHandler.CreatedProtocol = Protocol.Address;

            if (NetworkConfigurator != null)
            {
                // Null if the protocol's type handler is not an IGMPSnoopingType, and then the
                // wizard's forward mode is left unchanged.
                IGMPSnoopingType igmpSnoopingTypeHandler = (Protocol as INCProtocol).ProtocolTypeHandler as IGMPSnoopingType;
                if (igmpSnoopingTypeHandler != null)
                {
                    wizardDataHandler.MulticastForwardMode = igmpSnoopingTypeHandler.MulticastForwardMode;
                }
            }
        }
    }
}
