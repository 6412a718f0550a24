/*
 * Property group that invalidates the measured values of its members whenever its validation
 * property changes, passing whether the new value is in the allowed set. Unlike
 * DisablePollingGroup, it leaves polling untouched and reacts only to a notification that carries
 * exactly one entry.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class InvalidatePropertiesGroup<T> : PropertyGroup
    {
        private PropertyEM<T> validationProperty;
        private ICollection<T> validValues;

        public InvalidatePropertiesGroup(PropertyEM<T> validationProperty, ICollection<T> validValues, string groupName)
        {
            this.validationProperty = validationProperty;
            this.validValues = validValues;

            GroupName = groupName;

            if (!validationProperty.Groups.Contains(this))
            {
                validationProperty.Groups.Add(this);
            }
        }

        public override void NotifyDependentProperties(Selection selection,
                                                  params PropertyData[] data)
        {
            NotifyDependentProperties(data);
        }

        private void NotifyDependentProperties(PropertyData[] data)
        {
            
            // Batches with more than one entry are ignored even if they include the validation
            // property, and the name comparison is ordinal and case-sensitive, unlike in
            // DisablePollingGroup.
            if (data.Length == 1 && data[0].PropertyName == validationProperty.Name)
            {
                var propertyData = data[0] as GenericPropertyData<T>;
                if (propertyData == null)
                {
                    return;
                }
                // First data is the validationProperty
                // as this is the trigger.
                var isValuePresent = validValues.Contains(propertyData.Value);

                // Example: with valid values {"on"}, a new value "off" calls
                // InvalidateMeasuredValue(false) on every member.
                foreach (var property in IncludedProperties)
                {
                    property.InvalidateMeasuredValue(isValuePresent);
                }
            }
        }

        public override void NotifyConfigurationOnlyDependentProperties(Selection selection, params PropertyData[] data)
        {
            NotifyDependentProperties(data);
        }
    }
}
