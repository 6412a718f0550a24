using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This Property returns the Neighbour IP Address value read via agent
    /// </summary>
    public class NeighbourIpAddress : IPropertyImplementationCommon<string>
    {        
        public override PropertyType GetPropertyType() { return PropertyType.CachedWriteThrough; }        
    }
    
    /// <summary>
    /// SNMP access for the neighbour IP address property.
    /// </summary>
    public class NeighbourIpAddressSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Gets the oid.
        /// </summary>
        public override string GetOid()
        {
            // Column 7 of the interfaces table.
            return DcnNetworkInterfacesTable.Oid + ".1.7.";
        }
        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }
    /// <summary>
    /// Measured value for the neighbour IP; it also republishes the configured NeighbourIp, which
    /// is derived from the end point.
    /// </summary>
    public class NeighbourIpAddressValue : MeasuredValueIM<string>
    {
        /// <summary>
        /// This method is called when the platform agent answers to the SNMP request. 
        /// It is here that you should transform the polled value into something usefull by your low level communication.
        /// </summary>
        /// <param name="nullableValue">The result of the SnmpWalk</param>
        /// <returns>boolean</returns>
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Set measured value
            base.Set(nullableValue, ref result);

            // send the configured one because this might have an effect on the links
            PropertyData propertyData = (OwningPropertyIM.Parent as INetworkElement).GetProperty(typeof(NeighbourIp).Name).GetPropertyData(Selection.Configured, ref result);
            // Sent after base.Set so the configured value published here already reflects the new
            // measurement.
            notificationHandlerConfiguredPropertyChanges.ConfiguredPropertyChange((OwningPropertyIM.Parent as INetworkElement).GetElementAddress(), propertyData);

            return true;
        }

        /// <summary>
        /// Keeps the configured-change handler's subscriptions in step with the base handler.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            base.ChangeSubscription(profile, type);
            notificationHandlerConfiguredPropertyChanges.ChangeSubscription(profile, type);
        }

        private IMNotificationHandlerConfiguredPropertyChanges notificationHandlerConfiguredPropertyChanges = new IMNotificationHandlerConfiguredPropertyChanges();
    }

       
   

}
