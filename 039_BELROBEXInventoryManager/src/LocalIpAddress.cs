using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This Property returns the Local IP Address value read via agent
    /// </summary>
    public class LocalIpAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.CachedWriteThrough; }
    }

    /// <summary>
    /// SNMP access for the local IP address property.
    /// </summary>
    public class LocalIpAddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 3 of the interfaces table; the trailing dot leaves room for the row index to
            // be appended.
            return DcnNetworkInterfacesTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }

    /// <summary>
    /// Measured value for the local IP address; besides publishing it, it registers the node's IP
    /// translation so links can be resolved.
    /// </summary>
    public class LocalIpAddressValue : MeasuredValueIM<string>
    {
        /// <summary>
        /// This method is called when the platform agent answers to the SNMP request.
        /// Publishes the measured and the configured value and registers the ip address of the node.
        /// </summary>
        /// <param name="nullableValue">The polled value</param>
        /// <returns>boolean</returns>
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // The cache is updated before anything is published, so the notifications below carry
            // the newly polled value.
            CachedValue.Value = nullableValue.Value;
            CachedValue.ValueNotValid = nullableValue.ValueNotValid;

            // The property's parent is assumed to be an INetworkElement whose grandparent is the
            // node; other parents would throw a null reference here.
            INetworkElement parentElement = OwningPropertyIM.Parent as INetworkElement;

            // send the measured value
            GenericPropertyData<string> measuredData = new GenericPropertyData<string>();
            measuredData.PropertyId = OwningPropertyIM.GetPropertyIdentifier();
            measuredData.Value = CachedValue.Value;
            measuredData.ValueNotValid = CachedValue.ValueNotValid;
            measuredData.AlarmState = OwningPropertyIM.GetAlarmState();
            NotificationHandlerMeasuredPropertyChanges.MeasuredPropertyChange(parentElement.GetElementAddress(), measuredData);

            // send the configured one because this might have an effect on the links
            PropertyData propertyData = parentElement.GetProperty(typeof(LocalIp).Name).GetPropertyData(Selection.Configured, ref result);
            notificationHandlerConfiguredPropertyChanges.ConfiguredPropertyChange(parentElement.GetElementAddress(), propertyData);

            string ipAddress = new GeneratedIpAddress(measuredData.Value).ToReadableString();
            if (ipAddress != "" && ipAddress != "0.0.0.0")
            {
                NodeMeasuredModel node = parentElement.Parent.Parent as NodeMeasuredModel;
                InventoryManager.IM.RegisterNodeIpTranslation(ipAddress, node.GetElementAddress(), node);
            }

            return true;
        }

        /// <summary>
        /// The configured-change handler has its own subscriptions and must follow every
        /// subscription change, or clients would miss configured notifications.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            base.ChangeSubscription(profile, type);
            notificationHandlerConfiguredPropertyChanges.ChangeSubscription(profile, type);
        }

        private IMNotificationHandlerConfiguredPropertyChanges notificationHandlerConfiguredPropertyChanges = new IMNotificationHandlerConfiguredPropertyChanges();
    }
}
