/*
 * Property driven by a source property group, notified either with a batch of data or with one
 * value and its target square.
 */
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public interface IDependentProperty
    {
        IPropertyGroup SourceGroup { get; set; }
        void NotifySourceDataChanged(Selection selection, PropertyData[] data);
        void NotifySourceDataChanged(Selection selection, PropertyData data, SetTo setTo);

        bool IsConfigurationOnlyDependentProperty { get; }
    }
}
