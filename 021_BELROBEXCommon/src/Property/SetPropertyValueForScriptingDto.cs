using System;

namespace BELROBEX.Common.Property
{
    /// <summary>
    /// The arguments of a SetPropertyValue call by property name and value text (as scripts make
    /// it), written to the wizard step trace files.
    /// </summary>
    [Serializable]
    public class SetPropertyValueForScriptingDto
    {
        public Address Address { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public SetTo SetTo { get; set; }
    }
}
