/*
 * Orders IP addresses byte by byte, and the first differing byte decides; Zip stops at the shorter
 * array, and no difference gives 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BELROBEX
{
   namespace InventoryManager
   {
      public class IPAddressComparer : IComparer<IPAddress>
      {
            public int Compare(IPAddress x, IPAddress y)
            {
                var addressX = x.GetAddressBytes();
                var addressY = y.GetAddressBytes();

                return addressX.Zip(addressY, (a, b) => a.CompareTo(b)).FirstOrDefault(c => c != 0);
            }
      }
   }
}
