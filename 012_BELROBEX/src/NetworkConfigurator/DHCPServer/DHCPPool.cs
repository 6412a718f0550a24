/*
 * Holds one DHCP address pool as a serializable data contract and checks it: its start and end
 * address, lease time, utilization threshold, DNS, NetBIOS and gateway settings, excluded ranges
 * and options. Pools are identified by StartIPAddress alone, which Equals, GetHashCode,
 * GetSamePoolFromList and InList all match on. HasSameContent, HasSameRanges and HasSameOptions
 * compare the remaining settings field by field. Validate runs a fixed sequence of checks that
 * stops at the first failure, then hands off to CheckNetworkSettings and to each excluded range
 * and option, which write their verdict into the same result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
	/// <summary>
	/// Only the [DataMember] properties are serialized. The data contract serializer does not run
	/// constructors, so the defaults set in the constructors below apply only to pools created in
	/// code.
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
  public class DHCPPool
  {
    public DHCPPool(string name, string startIPAddress, string endIPAddress, int leaseTime, int utilizationThreshold, string dnsServer, string netBiosNameServer, NetBiosNodeTypes netBiosNodeType, string defaultGateway)
    {
      this.Name = name ?? string.Empty;
      this.StartIPAddress = startIPAddress;
      this.EndIPAddress = endIPAddress.Split('/')[0];
      this.LeaseTime = leaseTime;
      this.PortNumber = -1;
      this.UtilizationThreshold = utilizationThreshold;
      this.DnsServer = dnsServer.Split('/')[0];
      this.NetBiosNameServer = netBiosNameServer.Split('/')[0];
      this.NetBiosNodeType = netBiosNodeType;
      this.DefaultGateway = defaultGateway.Split('/')[0];
      this.ExcludedRanges = new List<DHCPExcludedRange>();
      this.Options = new List<DHCPOption>();
    }

    /// <summary>
    /// Stores both addresses unchanged and fills every other setting with the same defaults as the
    /// parameterless constructor: lease 3600, threshold 75, empty DNS, NetBIOS and gateway, and
    /// node type None.
    /// </summary>
    public DHCPPool(string startIPAddress, string endIPAddress)
    {
      this.StartIPAddress = startIPAddress;
      this.EndIPAddress = endIPAddress;
      this.Name = string.Empty;
      this.PortNumber = -1;
      this.LeaseTime = 3600;
      this.UtilizationThreshold = 75;
      this.DnsServer = string.Empty;
      this.NetBiosNameServer = string.Empty;
      this.NetBiosNodeType = NetBiosNodeTypes.None;
      this.DefaultGateway = string.Empty;
      this.ExcludedRanges = new List<DHCPExcludedRange>();
      this.Options = new List<DHCPOption>();
    }

    public DHCPPool()
    {
      this.StartIPAddress = "0.0.0.0";
      this.EndIPAddress = "0.0.0.0";
      this.Name = string.Empty;
      this.PortNumber = -1;
      this.LeaseTime = 3600;
      this.UtilizationThreshold = 75;
      this.DnsServer = string.Empty;
      this.NetBiosNameServer = string.Empty;
      this.NetBiosNodeType = NetBiosNodeTypes.None;
      this.DefaultGateway = string.Empty;
      this.ExcludedRanges = new List<DHCPExcludedRange>();
      this.Options = new List<DHCPOption>();
    }

    #region Property

    [DataMember]
    public string StartIPAddress { get; set; }

    [DataMember]
    public string EndIPAddress { get; set; }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int PortNumber { get; set; }

    [DataMember]
    public int LeaseTime { get; set; }

    [DataMember]
    public int UtilizationThreshold { get; set; }

    [DataMember]
    public string DnsServer { get; set; }

    [DataMember]
    public string NetBiosNameServer { get; set; }

    [DataMember]
    public NetBiosNodeTypes NetBiosNodeType { get; set; }

    [DataMember]
    public string DefaultGateway { get; set; }

    [DataMember]
    public List<DHCPExcludedRange> ExcludedRanges { get; set; }

    [DataMember]
    public List<DHCPOption> Options { get; set; }

    #endregion

    #region public methods

    /// <summary>
    /// Returns the first pool whose StartIPAddress is the same string under ordinal, case-sensitive
    /// comparison, or null when none matches. All other fields are ignored.
    /// </summary>
    public DHCPPool GetSamePoolFromList(List<DHCPPool> dhcpPools)
    {
      foreach (DHCPPool pool in dhcpPools)
      {
        if (pool.StartIPAddress.Equals(this.StartIPAddress))
        {
          return pool;
        }
      }

      return null;
    }

    #endregion

    /// <summary>
    /// Hash and equality both rest on StartIPAddress alone. As a result, List.Contains, Except and
    /// dictionary lookups treat two pools with the same start address as one pool, even when their
    /// other settings differ.
    /// </summary>
    public override int GetHashCode()
    {
      return this.StartIPAddress.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      DHCPPool pool = obj as DHCPPool;
      if (pool == null)
      {
        return false;
      }

      return this.StartIPAddress.Equals(pool.StartIPAddress);
    }

    /// <summary>
    /// The counts must match first. Then each of this pool's ranges must find a counterpart in the
    /// other pool through GetSameRangeFromList, and that counterpart must have an equal
    /// EndIPAddress.
    /// </summary>
    public bool HasSameRanges(DHCPPool pool)
    {
      if (this.ExcludedRanges.Count != pool.ExcludedRanges.Count)
      {
        return false;
      }

      foreach (DHCPExcludedRange range in this.ExcludedRanges)
      {
        DHCPExcludedRange tmpRange = range.GetSameRangeFromList(pool.ExcludedRanges);
        if (tmpRange == null)
        {
          return false;
        }
        if (tmpRange.EndIPAddress != range.EndIPAddress)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Except uses the options' own equality and yields distinct elements, so only the count check
    /// catches lists of different length. For example, [A, A, B] against [A, B, B] has equal counts
    /// and empty differences, so it counts as the same.
    /// </summary>
    public bool HasSameOptions(DHCPPool pool)
    {
      if (this.Options.Count != pool.Options.Count)
      {
        return false;
      }

      var r1 = this.Options.Except(pool.Options);
      var r2 = pool.Options.Except(this.Options);

      if (r2.Any() || r1.Any())
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Name and PortNumber are not compared, so pools that differ only in those count as equal
    /// here. The string fields use ordinal Equals and must be non-null on this pool.
    /// </summary>
    public bool HasSameContent(DHCPPool pool)
    {
      if (this.DefaultGateway.Equals(pool.DefaultGateway) 
        && this.DnsServer.Equals(pool.DnsServer) 
        && this.StartIPAddress.Equals(pool.StartIPAddress)
        && this.EndIPAddress.Equals(pool.EndIPAddress)
        && this.LeaseTime.Equals(pool.LeaseTime) 
        && this.NetBiosNameServer.Equals(pool.NetBiosNameServer) 
        && this.NetBiosNodeType.Equals(pool.NetBiosNodeType) 
        && this.UtilizationThreshold.Equals(pool.UtilizationThreshold) 
        && this.HasSameRanges(pool) 
        && this.HasSameOptions(pool))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Uses the same start-address match as GetSamePoolFromList and reports only whether any pool
    /// matched.
    /// </summary>
    public bool InList(List<DHCPPool> dhcpPools)
    {
      foreach (DHCPPool pool in dhcpPools)
      {
        if (pool.StartIPAddress.Equals(this.StartIPAddress))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Resets result to OK and returns at the first failing check. The order is: non-empty start,
    /// end and gateway; start address parse plus broadcast and network checks; end address;
    /// gateway; lease time; threshold; CheckNetworkSettings; then every excluded range and option.
    /// </summary>
    public void Validate(out MethodResult result)
    {
      result = MethodResult.OK;

      if (this.StartIPAddress.IsEmptyIPAddress())
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerStartIPAddressCanNotBeEmpty));
        return;
      }

      if (this.EndIPAddress.IsEmptyIPAddress())
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerEndIPAddressCanNotBeEmpty));
        return;
      }

      if (this.DefaultGateway.IsEmptyIPAddress())
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerDefaultRouterCanNotBeEmpty));
        return;
      }

      // The start address is parsed as written, so its prefix (for example "/24") sets ip.Suffix,
      // which the end address and gateway borrow below.
      IPAddressHelper ip = IPAddressHelper.FromString(this.StartIPAddress, ref result);

      // wrong IP address
      if (ip == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidStartIPAddress, this.StartIPAddress));
        return;
      }

      if (ip.IsBroadcastAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerStartIPAddressIsABroadcastAddress, this.StartIPAddress, this.EndIPAddress));
        return;
      }

      if (ip.IsNetworkAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerStartIPAddressIsANetworkAddress, this.StartIPAddress, this.EndIPAddress));
        return;
      }

      IPAddressHelper eip;
      if (this.EndIPAddress.Contains("/"))
      {
        eip = IPAddressHelper.FromString(this.EndIPAddress, ref result);
      }
      else
      {
        eip = IPAddressHelper.FromString(this.EndIPAddress + "/" + ip.Suffix, ref result);
      }

      // wrong IP address
      if (eip == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidEndIPAddress, this.EndIPAddress));
        return;
      }

      if (eip.IsBroadcastAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerEndIPAddressIsABroadcastAddress, this.StartIPAddress, this.EndIPAddress));
        return;
      }

      if (eip.IsNetworkAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerEndIPAddressIsANetworkAddress, this.StartIPAddress, this.EndIPAddress));
        return;
      }

      IPAddressHelper gip;
      if (this.EndIPAddress.Contains("/"))
      {
        gip = IPAddressHelper.FromString(this.DefaultGateway, ref result);
      }
      else
      {
        gip = IPAddressHelper.FromString(this.DefaultGateway + "/" + ip.Suffix, ref result);
      }

      if (gip == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidDefaultGateway, this.DefaultGateway));
      }

      if (gip != null && gip.IsBroadcastAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerDefaultRouterIsABroadcastAddress, this.StartIPAddress, this.DefaultGateway));
        return;
      }

      if (gip != null && gip.IsNetworkAdress)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerDefaultRouterIsANetworkAddress, this.StartIPAddress, this.DefaultGateway));
        return;
      }


      // Accepted lease times run from 60 to 78926340 inclusive. The error carries both bounds so
      // the message can show the allowed range.
      if (this.LeaseTime < 60 || this.LeaseTime > 78926340)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidLeaseTime, 60, 78926340));
        return;
      }

      // Accepted thresholds run from 0 to 100 inclusive; the error again carries both bounds.
      if (this.UtilizationThreshold <0 || this.UtilizationThreshold > 100)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidUtilizationThreshold, 0, 100));
        return;
      }

        // Checks how the addresses relate to each other; they run only after every single-field
        // check above has passed.
        CheckNetworkSettings(ref result);
        if (!result.Success)
        {
            return;
        }
        foreach (DHCPExcludedRange range in this.ExcludedRanges)
        {
            // Each range and option overwrites result through its out parameter, so the first one
            // that fails ends validation with its own result. A pool with no ranges and no options
            // keeps the result from CheckNetworkSettings.
            range.IsValidForPool(this, out result);
            if (!result.Success)
            {
                return;
            }
        }

        foreach (var option in this.Options)
        {
            option.IsValidForPool(this, out result);
            if (!result.Success)
            {
                return;
            }
        }
    }

        private void CheckNetworkSettings(ref MethodResult result)
        {
            IPAddressHelper ipStart = IPAddressHelper.FromString(this.StartIPAddress, ref result);
            if (!result.Success)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidStartIPAddress, this.StartIPAddress));
                return;
            }
            // The end address is parsed without a prefix; only its IP is used, tested against the
            // start's network.
            IPAddressHelper ipEnd = IPAddressHelper.FromStringNoSuffix(this.EndIPAddress, ref result);
            if (!result.Success)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidEndIPAddress, this.StartIPAddress));
                return;
            }
            if (ipStart.SubnetMask.ToString() == "0.0.0.0")
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidSubnetMask, ipStart.SubnetMask));
                return;

            }
            if (!ipStart.NetworkContainsIPAddress(ipEnd.IP))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerEndIPAddressNotInSameNetworkAsStartIPAddress));
                return;
            }
            //endip nicht größer als startip
            if (!ipStart.IsSmallerIp(ipEnd.IP))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerStartIPAddressMustBeSmallerThanEndIPAddress));
                return;
            }

            IPAddressHelper gip = IPAddressHelper.FromStringNoSuffix(this.DefaultGateway, ref result);

            if (!result.Success)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidDefaultGateway, this.DefaultGateway));
                return;
            }

            // DNS and NetBIOS servers are optional: each one is checked only when it is not an
            // empty address.
            if (!this.DnsServer.IsEmptyIPAddress() &&  !this.DnsServer.IsValidIPAddress(false))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidDNSServer, this.DnsServer));
                return;
            }

            if (!this.NetBiosNameServer.IsEmptyIPAddress())
            {
                IPAddressHelper nServer = IPAddressHelper.FromStringNoSuffix(this.NetBiosNameServer, ref result);
                if (!result.Success)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidNetBiosNameServer));
                    return;
                }
            }
        }

            /// <summary>
            /// Nested in DHCPPool. The values are distinct single bits (0, 1, 2, 4, 8), and
            /// [EnumMember] lets the data contract serializer write each one by name.
            /// </summary>
            [DataContract]
	  public enum NetBiosNodeTypes
    {
      [EnumMember]
      None = 0x0,
      [EnumMember]
      BNode = 0x1,
      [EnumMember]
      PNode = 0x2,
      [EnumMember]
      MNode = 0x4,
      [EnumMember]
      HNode = 0x8,
    }
  }
}
