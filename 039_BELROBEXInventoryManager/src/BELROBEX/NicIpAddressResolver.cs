using BELROBEX.Common.Util;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BELROBEX
{
   namespace InventoryManager
   {
      /// <summary>
      /// Lists the IPv4 addresses of Ethernet adapters only. Wireless, loopback and other interface
      /// types are skipped.
      /// </summary>
      public class NicIpAddressResolver : INicIpAddressResolver
      {
            /// <summary>
            /// Gets all network cards with ipv4 address
            /// </summary>
            /// <returns> IEnumerable of nics and corresponding ip addresses.</returns>
            public IEnumerable<KeyValuePair<NetworkInterface, MaskedIpAddress>> GetNicIpAddresses()
            {
                foreach (NetworkInterface network in NetworkInterface.GetAllNetworkInterfaces())
                {
                    //NIC must be a Ethernet network
                    if (network.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        foreach (var address in network.GetIPProperties().UnicastAddresses)
                        {
                            //Only ip addresses of type ipv4
                            if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // Lazily yielded, so adapters are enumerated again each time the
                                // result is iterated. One adapter can yield several pairs.
                                yield return
                                    new KeyValuePair<NetworkInterface, MaskedIpAddress>(network,
                                        new MaskedIpAddress(address.Address, address.IPv4Mask));
                            }
                        }
                    }
                }
            }
      }
   }
}
