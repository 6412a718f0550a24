/*
 * Writes a string setting to the database first and touches the cache only when that write
 * succeeds. A successful write with a value that differs from the cached one marks the value as
 * set in the database and triggers a property-change notice carrying the alarm state. The returned
 * flag reports that difference, not the success of the write.
 */
namespace BELROBEX.InventoryManager
{
    using Common;
    using Common.Model;

    public class BackupEntryPointNameValue : ConfiguredValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // The parent must be an INetworkElement, since the as-cast would otherwise give null
            // and reading DatabaseId from it throws; write failures are reported through result.
            PropertyHandler.Write(-1, OwningPropertyIM.Name, nullableValue.Value, !nullableValue.ValueNotValid, (OwningPropertyIM.Parent as INetworkElement).DatabaseId, OwningPropertyIM.GetPropertyIdentifier().RowIndex, ref result);
            bool valueSet = false;
            // On failure the cache and SetInDatabase keep their old values and false is returned.
            if (result.Success)
            {
                SetInDatabase = true;
                // Compares with the static string Equals, so a null value is compared safely after
                // the write succeeded.
                valueSet = !string.Equals(nullableValue.Value, CachedValue);
                CachedValue = nullableValue.Value;
                // Unlike the state values, this notice is not gated by a check on the element's
                // state-change handler.
                if (valueSet)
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
            }

            return valueSet;
        }
    }
}
