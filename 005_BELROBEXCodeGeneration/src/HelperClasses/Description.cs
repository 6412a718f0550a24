using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Base of every part of a generic device description (device, port, property, property and
    /// alarm definitions, trap registrations, enum values). It holds the name, which every part
    /// has, and the class name prefix the code generation gives each part.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}")]
    public abstract class Description
    {
        #region Constants

        private const string NameAttributeName = "Name";

        #endregion

        #region Properties

        /// <summary>
        /// The name as the operator entered it. Never null after loading from XML; a missing
        /// attribute gives an empty name.
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Identifier prefix of the classes generated for this part, e.g. "G_3fa09c12" for a
        /// device or "G_3fa09c12_7b1e04d2" for one of its ports. It is set by the compiler for each
        /// generation run only, so it is neither serialized nor sent over WCF.
        /// </summary>
        public string UniqueClassNamePrefix { get; set; }

        #endregion

        #region IXmlSerializable

        /// <summary>
        /// Produces the element of this part, named after its kind (e.g. "Port").
        /// </summary>
        internal abstract XElement Serialize();

        /// <summary>
        /// Writes the data common to all parts onto the given element. Overrides call this first
        /// and then add their own attributes and children.
        /// </summary>
        protected virtual void Serialize(XElement element)
        {
            // A null name is written as an empty attribute, so the attribute is always present.
            element.SetAttributeValue(NameAttributeName, Name ?? string.Empty);
        }

        /// <summary>
        /// Reads the data common to all parts. Returns false when there is nothing to read, so the
        /// FromXElement methods give null for it.
        /// </summary>
        internal virtual bool Deserialize(XElement element)
        {
            if (element == null)
            {
                return false;
            }

            Name = element.Attribute(NameAttributeName)?.Value ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Creates the part an element describes, chosen by the element name. Gives null for an
        /// element of no known kind or one that fails to parse.
        /// </summary>
        public static Description FromXElement(XElement element)
        {
            switch (element?.Name.LocalName)
            {
                case null:
                    return null;
                case GenericDeviceDescription.GenericDeviceDefinitionElementName:
                    return GenericDeviceDescription.FromXElement(element);
                case PortDescription.PortElementName:
                    return PortDescription.FromXElement(element);
                case DeviceDescriptionProperty.PropertyElementName:
                    return DeviceDescriptionProperty.FromXElement(element);
                case TrapRegistrationDescription.TrapRegistrationElementName:
                    return TrapRegistrationDescription.FromXElement(element);
                case AlarmDescription.AlarmDefinitionElementName:
                    return AlarmDescription.FromXElement(element);
                case EnumValue.EnumValueElementName:
                    return EnumValue.FromXElement(element);
                default:
                    // The property definitions come in several kinds; PropertyDescription tells
                    // them apart and gives null for any other name.
                    return PropertyDescription.FromXElement(element);
            }
        }

        #endregion

        #region Class Names

        /// <summary>
        /// The name of the class generated for this part.
        /// </summary>
        internal string GetClassName()
        {
            return UniqueClassNamePrefix;
        }

        /// <summary>
        /// The name of a class or resource generated for a member of this part, e.g. prefix
        /// "G_3fa09c12" and "NodeCreationImage" give "G_3fa09c12_NodeCreationImage".
        /// </summary>
        internal string GetClassName(string suffix)
        {
            return UniqueClassNamePrefix + "_" + suffix;
        }

        #endregion
    }
}
