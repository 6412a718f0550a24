using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{   
    /// <summary>
    ///  This Property contains the MPLS identifier
    /// </summary>
    public class MplsId : IPropertyImplementationCommon<int>
    {   
        /// <summary>
        /// Write-commissioning type, so this value is configured by the user rather than polled.
        /// </summary>
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }
   
}
