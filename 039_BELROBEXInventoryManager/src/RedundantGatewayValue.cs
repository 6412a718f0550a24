namespace BELROBEX.InventoryManager
{
    using Common;

    public class RedundantGatewayValue : ConfiguredValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Route table is touched only after the base set succeeds and reports a change. Whether
            // the entry point was routed is read before the set, as a cleared gateway may leave it
            // unrouted while its old host route is still to be removed.
            EntryPoint entryPoint = (EntryPoint)OwningPropertyIM.ParentElement;
            bool wasRouted = entryPoint.IsRouted;
            bool valueSet = base.Set(nullableValue, ref result);
            if (valueSet)
            {
                if (!string.IsNullOrEmpty(entryPoint.RedundantIpAddress))
                {
                    if (wasRouted || entryPoint.IsRouted)
                    {
                        // Like the configured gateway, the redundant address is checked for
                        // empty before deleting its route.
                        entryPoint.RouteTableHelper.DeleteRoute(entryPoint.RedundantIpAddress, "255.255.255.255");
                        if (!string.IsNullOrEmpty(nullableValue.Value))
                        {
                            entryPoint.RouteTableHelper.AddRoute(entryPoint.RedundantIpAddress, "255.255.255.255", nullableValue.Value, true);
                        }
                    }
                }
            }

            return valueSet;
        }
    }
}
