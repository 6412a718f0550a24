using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// An information property whose value follows other properties: registered as a dependent
    /// property of a dependency group, it passes the group's changes on to its custom value.
    /// </summary>
    public class DependentInformation<T> : Information<T>, IDependentProperty
    {
        public DependentInformation(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, ICustomConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon, configuredValue)
        {
        }

        public IPropertyGroup SourceGroup { get; set; }

        public bool IsConfigurationOnlyDependentProperty
        {
            get { return false; }
        }

        public void NotifySourceDataChanged(Selection selection, PropertyData[] data)
        {
            (ConfiguredValue as ICustomConfiguredValue<T>).NotifySourceDataChanged(data);
        }

        public void NotifySourceDataChanged(Selection selection, PropertyData data, SetTo setTo)
        {
            NotifySourceDataChanged(selection, new[] { data });
        }
    }
}
