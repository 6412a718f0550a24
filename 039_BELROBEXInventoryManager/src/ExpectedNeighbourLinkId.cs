using System;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Reuses NeighbourMeasuredValue, so a neighbour link id of 0 also removes the link.
    /// </summary>
    public class NeighbourLinkIdProperty : Indication<int>
    {
        public NeighbourLinkIdProperty(INetworkElementIM parent) : base
                        (
                            parent,
                            new NeighbourLinkId(),
                            new NeighbourLinkIdSNMP(),
                            new NeighbourMeasuredValue()
                        )
        {
        }
    }

    /// <summary>
    /// Property implementation class for the neighbour link id property
    /// </summary>
    public class NeighbourLinkId : IPropertyImplementationCommon<int>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }               
    }

    /// <summary>    
    /// This Property gets the Neighbour Link Id(which on is on the oposite side of the neighbor)
    /// </summary>
    public class NeighbourLinkIdSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 9 of the interfaces table.
            return DcnNetworkInterfacesTable.Oid + ".1.9.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.Gauge; }
    }

    /// <summary>
    /// Property implementation class for the expected neighbour link id property
    /// </summary>
    public class ExpectedNeighbourLinkId : IPropertyImplementationCommon<int>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.CachedWriteThrough; } 
    }

    /// <summary>    
    /// Expected link id of the remote end.
    /// </summary>    
    public class ExpectedNeighbourLinkIdSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 8 of the interfaces table.
            return DcnNetworkInterfacesTable.Oid + ".1.8.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.Gauge; }
    }
}
