/*
 * Binds routed DCN settings to SNMP. Each class returns an OID made of RoutedDcnTable.Oid, ".1.",
 * a column number and a final index, plus the SNMP type used to encode that value.
 */
using System;

namespace BELROBEX
{
   namespace InventoryManager
   {
      /// <summary>
      /// Column 5 serves both NetworkMaskSNMP (index 0) and RedNetworkMaskSNMP (index 1); columns 6
      /// and 7 follow the same pattern, with the Red-prefixed class always ending in .1 and the
      /// other in .0.
      /// </summary>
      public class NetworkMaskSNMP : Common.IPropertyImplementationSNMP
      {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.5.0";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
      }

      public class GatewayIPv4AddressSNMP : Common.IPropertyImplementationSNMP
      {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.6.0";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
      }


      /// <summary>
      /// This column and its index 1 counterpart, RedEnableDefaultGWSNMP, are the only ones typed
      /// TruthValue; every other class returns IpAddress.
      /// </summary>
      public class EnableDefaultGWSNMP : Common.IPropertyImplementationSNMP
      {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.7.0";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.TruthValue;
            }
      }

      /// <summary>
      /// Columns 2, 3 and 4 appear only with index 1, through the Red-prefixed classes; no class
      /// here reads them at index 0.
      /// </summary>
      public class RedFrontPortIPv4AddressSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.2.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
        }


        public class RedFrontPortMaskSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.3.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
        }

        public class RedNetworkIPv4AddressSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.4.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
        }

        public class RedNetworkMaskSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.5.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
        }

        public class RedGatewayIPv4AddressSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.6.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.IpAddress;
            }
        }

        public class RedEnableDefaultGWSNMP : Common.IPropertyImplementationSNMP
        {
            public override string GetOid()
            {
                return RoutedDcnTable.Oid + ".1.7.1";
            }

            public override Common.SNMPType GetSNMPType()
            {
                return Common.SNMPType.TruthValue;
            }
        }
   }
}
