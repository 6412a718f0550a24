/*
 * Keeps a string state value in its cache and, on a real change with a state-change handler
 * present on the parent element, publishes the value and alarm state through the entry-point
 * property-change notice.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class ActiveDcnIpAddressValue : StatePropertyValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // The new value is cached in every case; true comes back only when it differed from
            // the old one.
            bool valueChanged = !CachedValue.Equals(nullableValue);
            CachedValue = nullableValue;
            // A missing handler on the parent element suppresses the notice but not the cache
            // update.
            if (valueChanged && (OwningPropertyIM.ParentElement.NotificationHandlerStateChanges != null))
            {
                PropertyIdentifier p = OwningPropertyIM.GetPropertyIdentifier();
                GenericPropertyData<string> changedData = new GenericPropertyData<string>()
                {
                    PropertyId = p,
                    Value = nullableValue.Value,
                    AlarmState = OwningPropertyIM.GetAlarmState()
                };
                IM.NotificationHandlerLinksAndEntrypoints.EntryPointPropertyChange(OwningPropertyIM.ParentElement.GetElementAddress(), changedData);
            }

            return valueChanged;
        }
    }
}
