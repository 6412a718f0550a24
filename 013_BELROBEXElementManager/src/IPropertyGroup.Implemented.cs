/*
 * Declares a named group of properties. Properties register and unregister with it, it validates a
 * set of values mapped to SetTo targets for one address, and it offers several calls that notify
 * dependent properties.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public interface IPropertyGroup
    {
        void NotifyDependentProperties(Selection selection, params PropertyData[] data);
        void NotifyConfigurationOnlyDependentProperties(Selection selection, params PropertyData[] data);
        void NotifyDependentProperties(Selection selection, PropertyData data, SetTo setTo);
        void Validate(Address address, Dictionary<PropertyData, SetTo> data, ref MethodResult result);
        void RegisterProperty(IPropertyEM property);
        void UnRegisterProperty(IPropertyEM property);
        string GroupName { get; }
        List<IPropertyEM> IncludedProperties { get; }
        void NotifyOnlyDependentCommitProperties(IPropertyEM sourceProperty);
    }
}
