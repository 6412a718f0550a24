/*
 * Caches a string state value and, when it differs from the cached one and the parent element has
 * a state-change handler, sends the new value with its alarm state to the shared entry-point
 * property-change notice.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class ActiveDcnGatewayValue : StatePropertyValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // The cache is overwritten even when nothing changed; the return value only reports
            // whether it differed.
            bool valueChanged = !CachedValue.Equals(nullableValue);
            CachedValue = nullableValue;
            // The null check on the element's handler gates only the notice, which goes through
            // IM's shared handler rather than that element's.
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
