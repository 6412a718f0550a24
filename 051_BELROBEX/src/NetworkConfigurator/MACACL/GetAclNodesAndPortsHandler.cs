using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /// <summary>
   /// Wizard step that builds a temporary MACACL on the selected VLAN only to read its nodes,
   /// allowed rules and ports into the data handler. The protocol is detached again before
   /// returning.
   /// </summary>
   public class GetAclNodesAndPortsHandler : WizardStepHandler<IMACACLDataHandler, IMACACL>
   {
      public GetAclNodesAndPortsHandler(INetworkConfigurator nc)
         : base(nc) { }

      public override void HandleThisStep(IMACACLDataHandler dataHandler, Cookie cookie, ref MethodResult result)
      {
         // A missing selection is reported as there being no VLANs, not as a bad address.
         if (dataHandler.SelectedVLAN == null)
         {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.NoVLANSelected));
            return;
         }

         Address a = dataHandler.SelectedVLAN;

         var vlan = FindElement<IMacAclService>(a);

         // Also null when the address resolves to an element that is not an IMacAclService.
         if (vlan == null)
         {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, a));
            return;
         }

         // Errors from building the protocol go into this local result, so the caller sees only
         // MACAclGetProtocolFailed.
         var res = MethodResult.OK;

         var wizardProtocol = GetProtocolWithDefaults(vlan, ref res);

         if (!res.Success)
         {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotLoadAclDefaults));
            return;
         }

         dataHandler.MACACLNodes = wizardProtocol.MACACLNodes;
         dataHandler.MACACLRules = wizardProtocol.GetAllowedAclRules();
         var macAclPorts = wizardProtocol.PortDetailedProperties;
         dataHandler.MACACLPorts = macAclPorts;

         // Only ports marked MACACLAvailable are looked up. Non-switch ports go to CSMPorts and
         // switch ports go to SwitchPorts.
         List<INCPort> ports = FindElements<INCPort>(macAclPorts.Values.Where(v => v.MACACLAvailable).Select(v => v.Address).ToList(), ref res);
         dataHandler.CSMPorts = ports.Where(p => !p.IsSwitchPort).ToAddressList();
         dataHandler.SwitchPorts = ports.Where(p => p.IsSwitchPort).ToAddressList();

         //Since we aren't going to apply the protocol yet, any network elements that are added to the protocol should not have
         //the protocol applied to them.  Traverse the list of network elements in the protocol and if the network element knows 
         //that the protocol has been applied to it, remove it.
         foreach (var de in wizardProtocol.DependentElements)
         {
            foreach (var ne in de.NetworkElements)
            {
               // Each element forgets the protocol before the dependent element drops it.
               ne.DisableProtocol(wizardProtocol);
            }
            de.RemoveProtocol(wizardProtocol);
         }
         //in addition we also need to remove the protocol form the vlan itself.
         vlan.DisableProtocol(wizardProtocol);
      }

      /// <summary>
      /// Virtual so a subclass can supply the protocol instance.
      /// </summary>
      protected virtual IMACACL GetProtocolWithDefaults(IMacAclService virtualLan, ref MethodResult res)
      {
         return new MACACL(NetworkConfigurator, "test", virtualLan, ref res);
      }
   }
}
