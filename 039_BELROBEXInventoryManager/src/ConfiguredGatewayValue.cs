namespace BELROBEX.InventoryManager
{
    using Common;

    public class ConfiguredGatewayValue : ConfiguredValueIM<string>
    {
        public override bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Route changes follow only a successful base set; a failed or unchanged set leaves
            // the route table alone. Whether the entry point was routed is read before the set, as a
            // cleared gateway leaves it unrouted while its old host route is still to be removed.
            EntryPoint entryPoint = (EntryPoint)OwningPropertyIM.ParentElement;
            bool wasRouted = entryPoint.IsRouted;
            bool valueSet = base.Set(nullableValue, ref result);
            if (valueSet)
            {
                if (wasRouted || entryPoint.IsRouted)
                {
                    if (!string.IsNullOrEmpty(entryPoint.ConfiguredIpAddress))
                    {
                        // The old host route is removed before the new one is added so the
                        // configured address has a single route; an empty gateway only removes it.
                        entryPoint.RouteTableHelper.DeleteRoute(entryPoint.ConfiguredIpAddress, "255.255.255.255");
                        if (!string.IsNullOrEmpty(nullableValue.Value))
                        {
                            entryPoint.RouteTableHelper.AddRoute(entryPoint.ConfiguredIpAddress, "255.255.255.255", nullableValue.Value, true);
                        }
                    }
                }
            }

            return valueSet;
        }
    }
}
