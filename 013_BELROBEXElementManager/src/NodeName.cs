using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The name of a node; CreateNode refuses names longer than MaximumLength (after trimming), as
    /// the client's create dialog does.
    /// </summary>
    public class NodeName : IPropertyImplementationCommon<string>
    {
        public const int MaximumLength = 128;

        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
