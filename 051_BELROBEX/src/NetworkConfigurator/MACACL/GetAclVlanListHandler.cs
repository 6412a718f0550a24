/*
 * Builds the wizard's list of VLANs that can take a new MAC ACL: every service that supports MAC
 * ACL, does not already have "MACACL" enabled and has at least one qualifying port is recorded by
 * its address and handed to the data handler.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   public class GetAclVlanListHandler : WizardStepHandler<IMACACLDataHandler, IMACACL>
   {
      public GetAclVlanListHandler(INetworkConfigurator nc)
         : base(nc) { }

      public override void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
      {
         List<IService> serviceList = NetworkConfigurator.ServiceList;
         var availableVlans = new Dictionary<Address, AvailableVLan>();

         if (serviceList != null)
         {
            foreach (var virtualLan in serviceList)
            {
               if (!virtualLan.IsProtocolEnabled("MACACL") && virtualLan is IMacAclService)
               {
                  //Need IMACACLPort.
                  bool foundIMacAclPort = false;
                  foreach (var p in virtualLan.InsertedPorts)
                  {
                     // A port qualifies unless it is a switch port on a parent service, so on a
                     // non-parent service switch ports count too.
                     if (!p.IsSwitchPort || !virtualLan.IsParentService)
                     {
                        if (p is IMACACLPort)
                        {
                           foundIMacAclPort = true;
                           break;
                        }
                     }
                  }
                  if (foundIMacAclPort)
                  {
                     //Vlan available;
                     var avl = new AvailableVLan(virtualLan.Address, true, "");
                     availableVlans.Add(virtualLan.Address, avl);
                  }
               }
            }
         }

         // Assigned even when the service list is null, so the handler then gets an empty
         // dictionary.
         wizardDataHandler.AvailableVLans = availableVlans;

      }
   }
}
