using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// A property a device or a port shows, named after a property definition of the device and
    /// read at the given row index. The owner (device or port) is set when the property is added
    /// to it.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(GenericDeviceDescription))]
    [KnownType(typeof(PortDescription))]
    [DebuggerDisplay("Name = {Name}, Row Index = {RowIndex}")]
    public class DeviceDescriptionProperty : Description
    {
        #region Constants

        internal const string PropertyElementName = "Property";
        private const string RowIndexAttributeName = "RowIndex";

        #endregion

        #region Properties

        /// <summary>
        /// The row index of the property's OID. On a port it may hold the placeholder
        /// "{{IfTableIndex}}", which the port replaces by its ifTable index
        /// (see IPropertyOwner.GetAdjustedRowIndex). Never null after loading from XML.
        /// </summary>
        [DataMember]
        public string RowIndex { get; set; } = string.Empty;

        /// <summary>
        /// The device or port holding this property, kept in step by their Add/Remove methods.
        /// It is not written to XML: loading adds the property to its owner again. Over WCF it is
        /// sent as a reference to the owner, which is in the same graph.
        /// </summary>
        [DataMember]
        public IPropertyOwner Owner { get; set; }

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(PropertyElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(RowIndexAttributeName, RowIndex ?? string.Empty);
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }
            // A missing attribute gives an empty row index, never null.
            RowIndex = element.Attribute(RowIndexAttributeName)?.Value ?? string.Empty;
            return true;
        }

        public new static DeviceDescriptionProperty FromXElement(XElement element)
        {
            // Any exception while parsing yields null, so callers must check for null.
            try
            {
                var property = new DeviceDescriptionProperty();
                return property.Deserialize(element) ? property : null;
            }
            catch
            {
                // if it can't be parsed; return null
                return null;
            }
        }

        #endregion
    }
}
