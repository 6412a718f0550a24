/*
 * A port contract that adds a MAC address capacity and a flag for MAC ACL eligibility.
 */
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   public interface IMACACLPort : INCPort
   {
      int GetMaxNumberOfMACAddresses();
      bool CanAddToMacAcl { get; }
   }
}
