/*
 * Holds a list of device description properties, lets callers add or remove them singly or as a
 * batch, and gives an adjusted row index for one property as a string.
 */
using System.Collections.Generic;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    public interface IPropertyOwner
    {
        List<DeviceDescriptionProperty> Properties { get; }

        void AddProperty(DeviceDescriptionProperty deviceDescriptionProperty);

        void AddProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties);

        void RemoveProperty(DeviceDescriptionProperty deviceDescriptionProperty);

        void RemoveProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties);

        string GetAdjustedRowIndex(DeviceDescriptionProperty deviceDescriptionProperty);
    }
}
