using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /// <summary>
   /// Element that can hold MAC ACL rules and hands out rule ids.
   /// </summary>
   public interface IMacAclEnabledElement : ILoadableElementNC
   {
      int GetDenyAllOffset();

      /// <summary>
      /// Removes the MACACL rules.
      /// </summary>
      /// <param name="service">The vlan.</param>
      /// <param name="enabledPorts">List with addresses of the ports to have the rules removed from.</param>
      /// <param name="rules">List of rules to remove.</param>
      Scenario RemoveAclRules(IService service, List<INCPort> enabledPorts, Dictionary<string, MACACLRule> rules);

      /// <summary>
      /// Gets the maximum number of MAC-addresses available for ACL use.
      /// </summary>
      /// <param name="vlanAddressToIgnore">The address to ignore, if this VLAN is a candidate</param>
      /// <param name="nbrOfPortsToApplyRule">The nbr of ports to apply rule.</param>
      /// <returns>Maximum number of addresses available for ACL use.</returns>
      int GetMaxNumberOfMACAddresses(Address vlanAddressToIgnore, int nbrOfPortsToApplyRule);

      /// <summary>
      /// Generates the scenario.
      /// </summary>
      /// <param name="macAclHelper">The mac acl helper.</param>
      Scenario GenerateScenario(MACACLModifyHelper macAclHelper);

      /// <summary>
      /// Counterpart of the modify overload, used when creating a list.
      /// </summary>
      Scenario GenerateScenario(MACACLCreateHelper macAclHelper);

      void ReserveMacAclRuleId(int id, ref MethodResult result);

      /// <summary>
      /// Returns the reserved id. Failures are reported through result.
      /// </summary>
      int ReserveLowestMacAclRuleId(ref MethodResult result);

      /// <summary>
      /// Releases an id taken by either reserve method. Failures are reported through result.
      /// </summary>
      void UnReserveMacAclRuleId(int id, ref MethodResult result);

      /// <summary>
      /// Gets the available rule ids.
      /// </summary>
      List<int> AvailableMacAclRuleIds { get; }

      /// <summary>
      /// Gets the maximum MAC acl rule id.
      /// </summary>
      int MaxMacAclRuleId { get; }

      /// <summary>
      /// Gets the minimum MAC Acl rule id.
      /// </summary>
      int MinMacAclRuleId { get; }

      bool SupportPortBitmap { get; }
   }
}
