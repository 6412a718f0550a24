using System;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Reads and writes a node's front port IP settings (routed DCN table: row 0 the front port,
    /// row 1 the redundant one) over the node's SNMP manager.
    /// </summary>
    public static class FrontPortIpSettingHelper
    {
        private const string ClearedAddress = "0.0.0.0";

        public static PortIpSettings RetrieveCurrentSettings(INodeMeasuredModel node, ref MethodResult result)
        {
            return new PortIpSettings
            {
                FrontPortIpAddress = Read(node, new FrontPortIPv4AddressSNMP(), ref result),
                FrontPortNetworkMask = Read(node, new FrontPortMaskSNMP(), ref result),
                TxCareIpAddress = Read(node, new NetworkIPv4AddressSNMP(), ref result),
                TxCareNetworkMask = Read(node, new NetworkMaskSNMP(), ref result),
                GatewayIpAddress = Read(node, new GatewayIPv4AddressSNMP(), ref result),
                RedFrontPortIpAddress = Read(node, new RedFrontPortIPv4AddressSNMP(), ref result),
                RedFrontPortNetworkMask = Read(node, new RedFrontPortMaskSNMP(), ref result),
                RedTxCareIpAddress = Read(node, new RedNetworkIPv4AddressSNMP(), ref result),
                RedTxCareNetworkMask = Read(node, new RedNetworkMaskSNMP(), ref result),
                RedGatewayIpAddress = Read(node, new RedGatewayIPv4AddressSNMP(), ref result)
            };
        }

        /// <summary>
        /// Writes the given settings; the default gateway is enabled when a gateway is given.
        /// </summary>
        public static void ConfigureNewSettings(INodeMeasuredModel node, PortIpSettings settings, ref MethodResult result)
        {
            Write(node, new FrontPortIPv4AddressSNMP(), settings.FrontPortIpAddress, ref result);
            Write(node, new FrontPortMaskSNMP(), settings.FrontPortNetworkMask, ref result);
            Write(node, new NetworkIPv4AddressSNMP(), settings.TxCareIpAddress, ref result);
            Write(node, new NetworkMaskSNMP(), settings.TxCareNetworkMask, ref result);
            Write(node, new GatewayIPv4AddressSNMP(), settings.GatewayIpAddress, ref result);
            Write(node, new EnableDefaultGWSNMP(), !string.IsNullOrEmpty(settings.GatewayIpAddress), ref result);
            Write(node, new RedFrontPortIPv4AddressSNMP(), settings.RedFrontPortIpAddress, ref result);
            Write(node, new RedFrontPortMaskSNMP(), settings.RedFrontPortNetworkMask, ref result);
            Write(node, new RedNetworkIPv4AddressSNMP(), settings.RedTxCareIpAddress, ref result);
            Write(node, new RedNetworkMaskSNMP(), settings.RedTxCareNetworkMask, ref result);
            Write(node, new RedGatewayIPv4AddressSNMP(), settings.RedGatewayIpAddress, ref result);
            Write(node, new RedEnableDefaultGWSNMP(), !string.IsNullOrEmpty(settings.RedGatewayIpAddress), ref result);
        }

        public static void ClearCurrentSettings(INodeMeasuredModel node, ref MethodResult result)
        {
            ConfigureNewSettings(node, new PortIpSettings
            {
                FrontPortIpAddress = ClearedAddress, FrontPortNetworkMask = ClearedAddress,
                TxCareIpAddress = ClearedAddress, TxCareNetworkMask = ClearedAddress,
                RedFrontPortIpAddress = ClearedAddress, RedFrontPortNetworkMask = ClearedAddress,
                RedTxCareIpAddress = ClearedAddress, RedTxCareNetworkMask = ClearedAddress
            }, ref result);
        }

        /// <summary>
        /// Reboots the node at once, so it takes the new settings.
        /// </summary>
        public static void RebootNode(INodeMeasuredModel node, ref MethodResult result)
        {
            node.RebootNode(TimeSpan.Zero, ref result);
        }

        private static string Read(INodeMeasuredModel node, IPropertyImplementationSNMP snmp, ref MethodResult result)
        {
            lock (node.SnmpManager)
            {
                node.SnmpManager.SetSecurityParameters(node.SecurityParameters);
                return node.SnmpManager.Read<string>(node.IpAddress, snmp.GetOid(), snmp.GetSNMPType(), ref result);
            }
        }

        private static void Write<T>(INodeMeasuredModel node, IPropertyImplementationSNMP snmp, T value, ref MethodResult result)
        {
            if (value == null || !result.Success)
            {
                return;
            }
            lock (node.SnmpManager)
            {
                node.SnmpManager.SetSecurityParameters(node.SecurityParameters);
                node.SnmpManager.Write(node.IpAddress, snmp.GetOid(), value, snmp.GetSNMPType(), ref result);
            }
        }
    }
}
