/*
 * Holds the integer poll state in a cache and, when a new value differs and the parent element has
 * a state-change handler, sends the value with its alarm state to the entry-point property-change
 * notice.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class PollStateValue : StatePropertyValueIM<int>
    {
        public override bool Set(NullableValue<int> nullableValue, ref MethodResult result)
        {
            // The new value replaces the cached one regardless; the result is true only when they
            // differed.
            bool valueChanged = !CachedValue.Equals(nullableValue);
            CachedValue = nullableValue;
            // Without a handler on the parent element the change is cached silently.
            if (valueChanged && (OwningPropertyIM.ParentElement.NotificationHandlerStateChanges != null))
            {
                PropertyIdentifier p = OwningPropertyIM.GetPropertyIdentifier();
                GenericPropertyData<int> changedData = new GenericPropertyData<int>()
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
