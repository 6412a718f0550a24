using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The time in milliseconds between two polls of a node, kept in the database; until it is
    /// configured it is the node's CycleIntervalDefaultValue.
    /// </summary>
    public class CycleInterval : IPropertyImplementationCommon<int>
    {
        private readonly INode node;

        public CycleInterval(INode node)
        {
            this.node = node;
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override int GetDefaultValue()
        {
            // The base constructor asks for the default before the node is known.
            return node?.CycleIntervalDefaultValue ?? 0;
        }
    }
}
