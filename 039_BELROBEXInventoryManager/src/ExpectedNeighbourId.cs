/*
 * Defines the neighbour-id indication property and its expected counterpart, both read over SNMP
 * as Gauge columns of the DCN network interfaces table. NeighbourIdProperty puts together the
 * indication type, the SNMP column .1.6 and NeighbourMeasuredValue. NeighbourMeasuredValue removes
 * the endpoint's link when a valid Invalid value arrives, then stores the value.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class NeighbourIdProperty : Indication<int>
    {
        public NeighbourIdProperty(INetworkElementIM parent) : base
                        (
                            parent,
                            new NeighbourId(),
                            new NeighbourIdSNMP(),
                            new NeighbourMeasuredValue()                            
                        )
        {
        }
    }

    public class NeighbourMeasuredValue : MeasuredValueIM<int>
    {
        public override bool Set(NullableValue<int> nullableValue, ref MethodResult result)
        {
            MethodResult r = MethodResult.OK;
            // Because && binds tighter than ||, this reads as (current value is not Invalid and
            // the read succeeded) or (the read reported unknownException). Example: current 4, new
            // 0 removes the link; current 0, new 0 does not try again.
            if (Get(ref r) != (int)NeighbourState.Values.Invalid && r.Success || r.Contains(ErrorCode.ErrorDomain.Common, (int)EMErrorCode.unknownException))
            {
                // Remove link
                if (!nullableValue.ValueNotValid && nullableValue.Value == (int)NeighbourState.Values.Invalid)
                {
                    // The owning element must implement ILinkEndPoint, since this cast throws
                    // otherwise.
                    ILinkEndPoint ep = (ILinkEndPoint)OwningPropertyIM.Parent;

                    LinkAddress delink = ep.MyLink;
                    // The removal is logged only when RemoveLink reports success.
                    if (ep.RemoveLink(delink))
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, String.Format("Removed link {0}, because NeighbourState changed to {1} on LinkEndpoint {2}.", delink, (NeighbourState.Values)nullableValue.Value, ep.GetElementAddress()));
                }
            }
            // The base store runs on every path, whether or not a link was removed.
            return base.Set(nullableValue, ref result);
        }
    }

    /// <summary>
    /// Property implementation class for the neighbour identifier property
    /// </summary>
    public class NeighbourId : IPropertyImplementationCommon<int>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.Indication; } 
    }

    /// <summary>    
    /// This Property gets the Node Id to connect to
    /// </summary>
    public class NeighbourIdSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // The trailing dot lets the appended suffix start a new sub-identifier.
            return DcnNetworkInterfacesTable.Oid + ".1.6.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.Gauge; }
    }

    /// <summary>
    /// Property implementation class for the expected neighbour identifier property
    /// </summary>
    public class ExpectedNeighbourId : IPropertyImplementationCommon<int>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.CachedWriteThrough; }         
    }

    public class ExpectedNeighbourIdSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // The expected id sits in column .1.5, next to the measured id's .1.6.
            return DcnNetworkInterfacesTable.Oid + ".1.5.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.Gauge; }
    }

}
