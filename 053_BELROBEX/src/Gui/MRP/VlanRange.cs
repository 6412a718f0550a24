namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// The VLAN ids a port-based ring may use, as the configurator's ring protection VLAN check
    /// accepts them (2 to 4000).
    /// </summary>
    public enum VlanRange
    {
        VlanMinClient = 2,
        VlanMaxClient = 4000
    }

    /// <summary>
    /// The value the configurator gives an available service that is not VLAN based (a port-based
    /// service); a VLAN-based service is given its default VLAN.
    /// </summary>
    public enum VlanBasedType
    {
        VlanPortBased = 0
    }
}
