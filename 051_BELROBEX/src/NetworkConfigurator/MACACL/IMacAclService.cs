using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /// <summary>
   /// Service that supports MAC ACL
   /// </summary>
   public interface IMacAclService : IService
   {
      /// <summary>
      /// Takes the node so the VLAN id is resolved for that node.
      /// </summary>
      int GetVlanIdForNode(INode node);
   }
}
