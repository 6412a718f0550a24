/*
 * Describes a device port that round-trips through XML, holding a relative location, an
 * interface-table index string and a list of properties it owns. Serialize writes the base data
 * first and then these fields into a "Port" element. FromXElement builds a fresh instance,
 * deserializes it and returns null on any failure. The add and remove methods keep each property's
 * Owner in step with list membership.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Linq;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, Number Properties = {Properties.Count}")]
    public class PortDescription : Description, IPropertyOwner
    {
        #region Constants

        internal const string PortElementName = "Port";
        private const string PropertiesElementName = "Properties";
        private const string RelativeLocationAttributeName = "RelativeLocation";
        private const string IfTableIndexAttributeName = "IfTableIndex";

        #endregion

        #region Properties

        [DataMember]
        public Point RelativeLocation { get; set; }

        [DataMember]
        public string IfTableIndex { get; set; }

        /// <summary>
        /// Change this list through AddProperty or RemoveProperty so that Owner is kept in step;
        /// editing the list directly leaves Owner untouched.
        /// </summary>
        [DataMember]
        public List<DeviceDescriptionProperty> Properties { get; private set; } = new List<DeviceDescriptionProperty>();

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(PortElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(RelativeLocationAttributeName, RelativeLocation.Serialize());
            element.SetAttributeValue(IfTableIndexAttributeName, IfTableIndex);
            // Every property is nested under a single "Properties" child, and an empty list still
            // writes that element with no children.
            element.Add(new XElement(PropertiesElementName, Properties.Select(p => p.Serialize())));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }
            // A missing attribute is read as an empty string, so IfTableIndex is never null after
            // deserializing.
            RelativeLocation = default(Point).Deserialize(element.Attribute(RelativeLocationAttributeName)?.Value ?? string.Empty);
            IfTableIndex = element.Attribute(IfTableIndexAttributeName)?.Value ?? string.Empty;
            // Property elements that FromXElement turns into null are dropped. A missing
            // "Properties" element gives null here, which the next step turns into an empty list.
            var properties = element.Element(PropertiesElementName)?.Elements("Property").Select(e => DeviceDescriptionProperty.FromXElement(e)).Where(pd => pd != null).ToList();
            if (properties == null)
            {
                properties = new List<DeviceDescriptionProperty>();
            }
            // Properties are appended, so deserializing into an instance that already has
            // properties keeps the old ones.
            AddProperties(properties);
            return true;
        }

        public static PortDescription FromXElement(XElement element)
        {
            try
            {
                var port = new PortDescription();
                // Any exception, whether from the base class or from property parsing, ends in the
                // catch and yields null.
                return port.Deserialize(element) ? port : null;
            }
            catch
            {
                // if it can't be parsed; return null
                return null;
            }
        }

        #endregion

        public void AddProperty(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            Properties.Add(deviceDescriptionProperty);
            deviceDescriptionProperty.Owner = this;
        }

        public void AddProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties)
        {
            Properties.AddRange(deviceDescriptionProperties);
            foreach (var deviceDescriptionProperty in deviceDescriptionProperties)
            {
                deviceDescriptionProperty.Owner = this;
            }
        }

        public void RemoveProperty(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            Properties.Remove(deviceDescriptionProperty);
            deviceDescriptionProperty.Owner = null;
        }

        public void RemoveProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties)
        {
            // Owner is cleared even for entries that were not in the list, because the result of
            // Remove is not checked.
            foreach (var deviceDescriptionProperty in deviceDescriptionProperties)
            {
                Properties.Remove(deviceDescriptionProperty);
                deviceDescriptionProperty.Owner = null;
            }
        }

        public string GetAdjustedRowIndex(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            // The placeholder is matched ignoring case, so RowIndex "1.3.{{iftableindex}}" with
            // IfTableIndex "7" gives "1.3.7".
            return deviceDescriptionProperty.RowIndex.Replace("{{IfTableIndex}}", IfTableIndex, StringComparison.OrdinalIgnoreCase);
        }
    }
}
