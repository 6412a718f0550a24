/*
 * Abstract base for MAC ACL wizard steps that share a Protocol. InitializeAclProtocol builds a
 * MACACL for the data handler's selected VLAN. SerializeProtocolToDataHandler copies the
 * protocol's VLAN, rules, nodes, ports, name and combined rules back into the data handler as
 * addresses. Serialization does nothing while Protocol is null, so Protocol must first be
 * assigned, either by initialization or by a subclass. Subclasses supply HandleThisStep.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   public abstract class MACACLWizardStepHandler : WizardStepHandler<IMACACLDataHandler, IMACACL>, IMACACLWizardStepHandler
   {
      public abstract override void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

      public MACACLWizardStepHandler(INetworkConfigurator nc) : base(nc) { }

      #region IMACACLWizardStepHandler Members

      protected virtual IMACACL InitializeAclProtocol(IMACACLDataHandler dataHandler, ref MethodResult result)
      {
         var vlan = FindElement<IMacAclService>(dataHandler.SelectedVLAN);

         if (vlan == null)
         {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, dataHandler.SelectedVLAN));
         }
         else
         {
            Protocol = new MACACL(NetworkConfigurator, vlan.ServiceName, vlan, ref result);
         }
         // If the VLAN is not found, the error is recorded and whatever Protocol already held is
         // returned, which may be null.
         return Protocol;
      }

      protected void SerializeProtocolToDataHandler(IMACACLDataHandler dataHandler)
      {
         if (Protocol != null)
         {
            dataHandler.SelectedVLAN = Protocol.Service.Address;
            dataHandler.MACACLRules = Protocol.GetAllowedAclRules();
            dataHandler.MACACLNodes = Protocol.MACACLNodes;
            dataHandler.MACACLPorts = Protocol.PortDetailedProperties;
            dataHandler.Name = Protocol.Name;

            var combinedRules = new Dictionary<Address, Dictionary<MACACLRule, List<Address>>>();
            foreach (var pair in Protocol.CombinedRules)
            {
               var nodeCombinedRules = new Dictionary<MACACLRule, List<Address>>();
               foreach (var rulePair in pair.Value)
               {
                  List<Address> portAddresses = rulePair.Value.ToAddressList();
                  nodeCombinedRules.AddIfNotExists(rulePair.Key, portAddresses);
               }
               // Node elements are turned into their addresses to fit the data handler's
               // Address-keyed CombinedRules.
               combinedRules.AddIfNotExists((pair.Key).Address, nodeCombinedRules);
            }

            dataHandler.CombinedRules = combinedRules;
         }
      }

      /// <summary>
      /// The explicit interface implementation exposes the Protocol kept by this class as read-only
      /// through IMACACLWizardStepHandler.
      /// </summary>
      IMACACL IMACACLWizardStepHandler.Protocol
      {
         get { return Protocol; }
      }

      #endregion
   }
}
