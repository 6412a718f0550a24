using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    // The interface card manager's version properties that the software report (069) reads by name
    // from an interface card's measured values (CcCurrentVersion and the Sys... properties are the
    // controller card's).

    /// <summary>
    /// Software version currently running on the interface card.
    /// </summary>
    public class IfcCurrentVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }

    /// <summary>
    /// Software version kept as spare (backup) on the interface card.
    /// </summary>
    public class IfcSpareVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }

    /// <summary>
    /// Hardware edition of the interface card.
    /// </summary>
    public class IfcMgrHwEdition : IPropertyImplementationCommon<uint>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }

    /// <summary>
    /// Boot loader version of the interface card.
    /// </summary>
    public class IfcMgrBootLoaderVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }

    /// <summary>
    /// Voltage monitor settings version of the interface card.
    /// </summary>
    public class IfcMgrVoltageMonitorSettingsVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }
}
