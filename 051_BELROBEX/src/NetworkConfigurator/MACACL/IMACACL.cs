using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   public interface IMACACL : INCProtocol
   {
      /// <summary>
      /// Returns all ACL rules that are connected to the protocol
      /// </summary>
      /// <returns>Dictionary of all rules in the protocol</returns>
      Dictionary<string, MACACLRule> GetAllowedAclRules(bool filterOnEnabledPorts = false);

      /// <summary>
      /// Per element, each rule maps to the ports carrying it. The wizard turns both into
      /// addresses.
      /// </summary>
      Dictionary<IElementNc, Dictionary<MACACLRule, List<INCPort>>> CombinedRules { get; }

      /// <summary>
      /// Sets the ACL rules that are allowed to be applied to the ports.
      /// </summary>
      /// <param name="allRules">The rules that are set to be configured for the ports.</param>
      void SetAllowedAclRules(Dictionary<string, MACACLRule> allRules, ref MethodResult result);

      void AddElementAndInitialize(IMacAclService virtualLan, ref MethodResult result);

      IMacAclService Service { get; }

      /// <summary>
      /// Keyed by port address. MACACLAvailable selects the ports the wizard offers.
      /// </summary>
      Dictionary<Address, MACACLPortDetailedProperty> PortDetailedProperties { get; set; }

      List<MACACLNode> MACACLNodes { get; }

      List<int> GetAllRuleNumbers(IElementNc element);

      int GetEnabledPortsCountForElement(IMacAclEnabledElement element);
      int GetAllowedRulesCountForElement(IMacAclEnabledElement element);
   }
}
