/*
 * Two simple value classes serve IGMP snooping VLAN settings: one pairs a VLAN address with a
 * selectable flag and a remark, the other pairs a VLAN-wide property name with the GUI type used
 * to edit its value. Each also offers a parameterless constructor, so it can be created empty and
 * filled through its property setters.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using Common;

    public class AvailableVLan
    {
        public AvailableVLan()
        {
        }

        public AvailableVLan(Address address, bool selectable, string remark)
        {
            this.Address = address;
            this.Selectable = selectable;
            this.Remark = remark;
        }

        public Address Address { get; set; }

        public bool Selectable { get; set; }

        public string Remark { get; set; }
    }

    public class IGMPSnoopingVlanWideProperty
    {
        public IGMPSnoopingVlanWideProperty()
        {
        }

        public IGMPSnoopingVlanWideProperty(IGMPSnoopingVlanWideProperties name, IPropertyImplementationGUI.EGuiType valueType)
        {
            this.Name = name;
            this.ValueType = valueType;
        }

        public IGMPSnoopingVlanWideProperties Name { get; set; }

        public IPropertyImplementationGUI.EGuiType ValueType { get; set; }
    }
}
