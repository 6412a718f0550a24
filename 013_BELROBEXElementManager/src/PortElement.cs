using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A port of a node or card. The device classes derive from it and add the port's properties.
    /// </summary>
    public class Port : Element
    {
        public Port(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, parent, data)
        {
            AddProperty(new DatabaseProperty<bool>(this, new HasConfiguredLink()));
        }
    }

    /// <summary>
    /// Whether a configured link ends at the port, kept in the database: the network configurator
    /// sets it when it creates the link and clears it when it deletes it.
    /// </summary>
    public class HasConfiguredLink : IPropertyImplementationCommon<bool>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override bool GetDefaultValue()
        {
            return false;
        }
    }
}
