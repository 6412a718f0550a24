/*
 * Works out which DHCP pools and excluded ranges must be loaded, modified or unloaded so the
 * measured configuration (MeasuredModel) matches the desired one (Protocol). DoPreparations fills
 * dictionaries keyed by pool StartIPAddress and sets ProtocolPropertiesModified and
 * NumberOfPoolsToDelete. Callers must set Protocol and PdesToLoad first, and also MeasuredModel
 * when PdesToLoad is empty, then read the dictionaries afterwards.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
  public class DHCPServerModifyHelper
  {
    #region properties

    public IDHCPServer MeasuredModel { get; set; }

    public Address NodeAddress { get; set; }

    public ICollection<IProtocolDependentElement> PdesToLoad { get; set; }

    public ICollection<PDEModificationInfo> PdesToModify { get; set; }

    /// <summary>
    /// Keyed by StartIPAddress, the same field DHCPPool uses for equality. The range dictionaries
    /// use the same key and hold one list per pool.
    /// </summary>
    public Dictionary<string, DHCPPool> PoolsToLoad
    {
      get { return this.poolsToLoad; }
    }

    public IDHCPServer Protocol { get; set; }

    public Dictionary<string, DHCPPool> PoolsToModify
    {
      get { return this.poolsToModify; }
    }

    public Dictionary<string, DHCPPool> PoolsToUnLoad
    {
      get { return this.poolsToUnLoad; }
    }

    public Dictionary<string, List<DHCPExcludedRange>> RangesToModify
    {
      get { return this.rangesToModify; }
    }

    public Dictionary<string, List<DHCPExcludedRange>> RangesToUnLoad
    {
      get { return this.rangesToUnLoad; }
    }

    public Dictionary<string, List<DHCPExcludedRange>> RangesToLoad
    {
      get { return this.rangesToLoad; }
    }

    public bool ProtocolPropertiesModified
    {
      get { return this.protocolPropertiesModified; }
    }

    public int NumberOfPoolsToDelete { get; set; }

    #endregion

    #region private methods

    /// <summary>
    /// Dictionary.Add throws if the start address is already present, so a pool can be queued only
    /// once per list. The dictionaries are never cleared, so a second DoPreparations call on the
    /// same instance throws the same way.
    /// </summary>
    private void AddPoolToLoadList(DHCPPool pool)
    {
      this.PoolsToLoad.Add(pool.StartIPAddress, pool);
    }

    private void AddPoolToUnLoadList(DHCPPool pool)
    {
      this.PoolsToUnLoad.Add(pool.StartIPAddress, pool);
    }

    private void AddPoolToModifyList(DHCPPool pool)
    {
      this.PoolsToModify.Add(pool.StartIPAddress, pool);
    }

    /// <summary>
    /// Creates the pool's list on first use and then appends; ranges are not deduplicated.
    /// </summary>
    private void AddRangeToList(DHCPPool pool, DHCPExcludedRange range, Dictionary<string, List<DHCPExcludedRange>> listToAddRange)
    {
      if (!listToAddRange.ContainsKey(pool.StartIPAddress))
      {
        listToAddRange.Add(pool.StartIPAddress, new List<DHCPExcludedRange>());
      }

      listToAddRange[pool.StartIPAddress].Add(range);
    }

    private void AddRangeToLoadList(DHCPPool pool, DHCPExcludedRange range)
    {
      this.AddRangeToList(pool, range, this.rangesToLoad);
    }

    private void AddRangeToModifyList(DHCPPool pool, DHCPExcludedRange range)
    {
      this.AddRangeToList(pool, range, this.rangesToModify);
    }

    private void AddRangeToUnLoadList(DHCPPool pool, DHCPExcludedRange range)
    {
      this.AddRangeToList(pool, range, this.rangesToUnLoad);
    }

    private void AddPoolAndRangesToUnLoadList(DHCPPool pool)
    {
      this.AddPoolToUnLoadList(pool);
      foreach (DHCPExcludedRange range in pool.ExcludedRanges)
      {
        this.AddRangeToUnLoadList(pool, range);
      }
    }

    private void AddPoolAndRangesToLoadList(DHCPPool pool)
    {
      this.AddPoolToLoadList(pool);
      foreach (DHCPExcludedRange range in pool.ExcludedRanges)
      {
        this.AddRangeToLoadList(pool, range);
      }
    }

    #endregion

    #region private variables

    private readonly Dictionary<string, DHCPPool> poolsToLoad = new Dictionary<string, DHCPPool>();

    private readonly Dictionary<string, DHCPPool> poolsToModify = new Dictionary<string, DHCPPool>();

    private readonly Dictionary<string, DHCPPool> poolsToUnLoad = new Dictionary<string, DHCPPool>();
    private readonly Dictionary<string, List<DHCPExcludedRange>> rangesToLoad = new Dictionary<string, List<DHCPExcludedRange>>();

    private readonly Dictionary<string, List<DHCPExcludedRange>> rangesToModify = new Dictionary<string, List<DHCPExcludedRange>>();

    private readonly Dictionary<string, List<DHCPExcludedRange>> rangesToUnLoad = new Dictionary<string, List<DHCPExcludedRange>>();

    private bool protocolPropertiesModified;

    #endregion

    /// <summary>
    /// When PdesToLoad is non-empty, every desired pool is queued for loading with all its ranges
    /// and the flag is set; otherwise desired and measured pools are diffed by start address.
    /// Example: desired A and B, measured B with another lease time plus C; A goes to PoolsToLoad,
    /// B to PoolsToModify, and C with its ranges to PoolsToUnLoad.
    /// </summary>
    public void DoPreparations()
    {
      // check number of pools currently saved so that we can delete / overwrite all pools
      if (MeasuredModel != null)
      {
        // The count is taken regardless of what the later branches decide. Protocol-level settings
        // are compared through the IDHCPServer's HasSameContent.
        NumberOfPoolsToDelete = MeasuredModel.DhcpPools.Count;
        if (!Protocol.HasSameContent(MeasuredModel))
        {
          this.protocolPropertiesModified = true;
        }
      }

      if (PdesToLoad.Count > 0)
      {
        foreach (DHCPPool pool in Protocol.DhcpPools)
        {
          AddPoolAndRangesToLoadList(pool);
          this.protocolPropertiesModified = true;
        }
      }
      else
      {
        foreach (DHCPPool pool in Protocol.DhcpPools)
        {
          // not in measurement
          if (!pool.InList(MeasuredModel.DhcpPools))
          {
            AddPoolAndRangesToLoadList(pool);
          }
          else
          {
            DHCPPool measuredPool = pool.GetSamePoolFromList(MeasuredModel.DhcpPools);
            // HasSameContent ignores Name and PortNumber, so a pool that differs only there is not
            // queued for modification.
            if (!measuredPool.HasSameContent(pool))
            {
              AddPoolToModifyList(pool);
              // Range changes are worked out only when the ranges differ. New ranges are loaded,
              // matching ones with a changed end address are modified, and measured ranges that
              // are no longer wanted are unloaded.
              if (!measuredPool.HasSameRanges(pool))
              {
                foreach (var range in pool.ExcludedRanges)
                {
                  if (!measuredPool.ExcludedRanges.Contains(range))
                  {
                    AddRangeToLoadList(pool, range);
                  }
                  else if(!range.GetSameRangeFromList(measuredPool.ExcludedRanges).EndIPAddress.Equals(range.EndIPAddress))
                  {
                    AddRangeToModifyList(pool, range);
                  }
                }

                foreach (var range in measuredPool.ExcludedRanges)
                {
                  if (!pool.ExcludedRanges.Contains(range))
                  {
                    AddRangeToUnLoadList(measuredPool, range);
                  }
                }
              }
            }
          }
        }

        // Second pass over the measured pools: any pool with no desired pool of the same start
        // address is unloaded together with all its ranges.
        foreach (DHCPPool pool in MeasuredModel.DhcpPools)
        {
          if (pool.GetSamePoolFromList(Protocol.DhcpPools) == null)
          {
            AddPoolAndRangesToUnLoadList(pool);
          }
        }
      }
    }
  }
}
