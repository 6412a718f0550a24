using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A group whose trigger properties (registered as members) pass their changed data on to
    /// the dependent properties registered with it.
    /// </summary>
    public class DependencyGroup : PropertyGroup
    {
        private readonly List<IDependentProperty> dependentProperties = new List<IDependentProperty>();

        public DependencyGroup(string name)
        {
            GroupName = name;
        }

        public void RegisterDependentProperty(IDependentProperty property)
        {
            if (!dependentProperties.Contains(property))
            {
                dependentProperties.Add(property);
            }
            property.SourceGroup = this;
        }

        public override void NotifyDependentProperties(Selection selection, params PropertyData[] data)
        {
            foreach (var property in dependentProperties.Where(p => !p.IsConfigurationOnlyDependentProperty).ToList())
            {
                property.NotifySourceDataChanged(selection, data);
            }
        }

        public override void NotifyConfigurationOnlyDependentProperties(Selection selection, params PropertyData[] data)
        {
            foreach (var property in dependentProperties.Where(p => p.IsConfigurationOnlyDependentProperty).ToList())
            {
                property.NotifySourceDataChanged(selection, data);
            }
        }

        public override void NotifyDependentProperties(Selection selection, PropertyData data, SetTo setTo)
        {
            foreach (var property in dependentProperties.Where(p => !p.IsConfigurationOnlyDependentProperty).ToList())
            {
                property.NotifySourceDataChanged(selection, data, setTo);
            }
        }
    }
}
