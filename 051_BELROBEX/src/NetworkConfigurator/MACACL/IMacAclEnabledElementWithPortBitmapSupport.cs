/*
 * Extends MAC ACL capable elements with load, unload and modify operations that take port-bitmap
 * helpers, each returning a Scenario.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /*
    * Extension to the IMacAclEnabledElement Interface
    */

   public interface IMacAclEnabledElementWithPortBitmapSupport : IMacAclEnabledElement
   {
      Scenario LoadMacACLWithPortBitmap(ACLCreateHelperWithPortBitmap helper);

      /// <summary>
      /// Takes the rules as a list, where the base RemoveAclRules takes a name-keyed dictionary.
      /// </summary>
      Scenario UnLoadMacACLWithPortBitmap(IService service, List<INCPort> enabledPorts, List<MACACLRule> rules);

      Scenario ModifyMacACLWithPortBitmap(ACLModifyHelperWithPortBitmap helper);
   }
}
