using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The number of a node: 1 to 8999 (CreateNode also lets 9001 and -1 through).
    /// </summary>
    public class NodeNumber : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }

        public override int GetMinimum()
        {
            return 1;
        }

        public override int GetMaximum()
        {
            return 8999;
        }

        public override int GetStepSize()
        {
            return 1;
        }
    }
}
