using BELROBEX.Common;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /// <summary>
   /// Step that reads an existing MACACL back into the wizard data. It uses Protocol if set,
   /// otherwise the protocol at CreatedProtocol.
   /// </summary>
   public class RetreiveAclHandler : MACACLWizardStepHandler
   {
      public RetreiveAclHandler(INetworkConfigurator nc) : base(nc) { }

      public override void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
      {
         //Protocol might not be set if we call from ACLWizard and not from macACLWizard(because the protocol i created in the wizard GetAllowedRulesAndNodes).
         //So if we don't have a protocol fetch it based on the address in the datahandler.
         if (Protocol == null)
            Protocol = FindElement<MACACL>(wizardDataHandler.CreatedProtocol);

         //Need this check here in case we call from ACLWizard.
         if (Protocol == null)
         {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
            return;
         }

         // Must run first because it fills MACACLPorts, which the port lookup below reads.
         SerializeProtocolToDataHandler(wizardDataHandler);

         // Lookup failures are added to result, but the step still fills the port lists and
         // CreatedProtocol.
         List<INCPort> ports = FindElements<INCPort>(wizardDataHandler.MACACLPorts.Values.Where(v => v.MACACLAvailable).Select(v => v.Address).ToList(), ref result);
         wizardDataHandler.CSMPorts = ports.Where(p => !p.IsSwitchPort).ToAddressList();
         wizardDataHandler.SwitchPorts = ports.Where(p => p.IsSwitchPort).ToAddressList();
         // Set from the protocol actually used, including when it came from an earlier step.
         wizardDataHandler.CreatedProtocol = Protocol.Address;
      }
   }
}
