namespace BELROBEX.InventoryManager
{
    using Common;

    public class RedundantIpAddressValue : ConfiguredValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Captured before the base set replaces the cache, because the old address's route is
            // the one to delete.
            string oldValue = CachedValue;
            bool valueSet = base.Set(nullableValue, ref result);
            if (valueSet)
            {
                PropertyIdentifier p = OwningPropertyIM.GetPropertyIdentifier();
                GenericPropertyData<string> changedData = new GenericPropertyData<string>()
                {
                    PropertyId = p,
                    Value = nullableValue.Value,
                    AlarmState = OwningPropertyIM.GetAlarmState()
                };
                EntryPoint entryPoint = (EntryPoint)OwningPropertyIM.ParentElement;
                IM.NotificationHandlerLinksAndEntrypoints.EntryPointPropertyChange(entryPoint.GetElementAddress(), changedData);
                // Routing is checked after the set, so only the entry point's current routed state
                // decides.
                if (entryPoint.IsRouted)
                {
                    entryPoint.RouteTableHelper.DeleteRoute(oldValue, "255.255.255.255");
                    if (!string.IsNullOrEmpty(nullableValue.Value))
                    {
                        // A single-host route via the redundant gateway; an empty new address
                        // leaves only the deletion.
                        entryPoint.RouteTableHelper.AddRoute(nullableValue.Value, "255.255.255.255", entryPoint.RedundantGateway, true);
                    }
                }
            }

            return valueSet;
        }
    }
}
