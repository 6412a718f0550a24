/*
 * Carries MAC ACL wizard state between steps: available VLANs, the selected VLAN, rules, nodes,
 * ports split into CSM and switch lists, combined rules and the created protocol's address.
 * MACACLWizardStep names the steps.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Wizard
{
   public interface IMACACLDataHandler : IWizardDataHandler
   {
      Dictionary<string, MACACLRule> MACACLRules { get; set; }
      /// <summary>
      /// The outer key is a node's address, and the inner map gives the port addresses each rule
      /// applies to.
      /// </summary>
      Dictionary<Address, Dictionary<MACACLRule, List<Address>>> CombinedRules { get; set; }
      List<MACACLNode> MACACLNodes { get; set; }
      bool ModifyMode { get; }
      string Name { get; set; }

      MACACLWizardStep WizardStep { get; set; }
      Address SelectedVLAN { get; set; }
      List<Address> CSMPorts { get; set; }
      List<Address> SwitchPorts { get; set; }
      Dictionary<Address, AvailableVLan> AvailableVLans { get; set; }
      Dictionary<Address, MACACLPortDetailedProperty> MACACLPorts { get; set; }
      Address CreatedProtocol { get; set; }

      int GetNbrOfEnabledPortForNode(Address address);
   }

   public enum MACACLWizardStep
   {
      GetAvailableVLANsStep,
      GetNodesAndPorts,
      CreateAcl,
      RetreiveAcl,
      UpdateMaxNbrMACAddressesToUse,
      CheckLimits
   }
}
