/*
 * Property group that switches its member properties in or out of network polling according to the
 * value of one validation property. The constructor adds the group to that property's Groups list.
 * The general and configuration-only notification paths run the same check and ignore the
 * selection. An allowed value puts members back into polling; any other value marks them excluded,
 * which makes Setting.UpdateMeasuredValue skip them.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class DisablePollingGroup<T> : PropertyGroup
    {
        protected PropertyEM<T> validationProperty;
        protected ICollection<T> validValues;

        public DisablePollingGroup(PropertyEM<T> validationProperty, ICollection<T> validValues, string groupName)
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
            // The name match ignores case. SingleOrDefault throws if the batch carries two entries
            // for the validation property, and returns null if it carries none, which leaves the
            // members untouched.
            PropertyData triggerProperty = data.SingleOrDefault(d => d.PropertyName.Equals(validationProperty.Name, System.StringComparison.InvariantCultureIgnoreCase));
            if (triggerProperty != null)
            {
                var propertyData = triggerProperty as GenericPropertyData<T>;
                if (propertyData == null)
                {
                    return;
                }
                // First data is the validationProperty
                // as this is the trigger.
                var isValuePresent = validValues.Contains(propertyData.Value);

                // Example: with valid values {1, 2}, an incoming 3 sets every member's
                // IsExcludedFromNetworkPolling to true and passes false to
                // InvalidateMeasuredValue.
                foreach (var property in IncludedProperties)
                {
                    property.IsExcludedFromNetworkPolling = !isValuePresent;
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
