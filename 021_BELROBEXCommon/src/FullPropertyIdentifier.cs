/*
 * Names one property of one network element by pairing an Address with a PropertyIdentifier; the
 * property can be a plain value or a table cell given by table name and row index. The
 * constructors and the generic Create helpers build the PropertyIdentifier, and the name
 * properties forward to it. Instances convert to and from a slash-separated text form and
 * round-trip through XML with DataContractSerializer. Equality and hashing combine the property
 * part and the address.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
    [DataContract]
    [ProtoContract]
    public class FullPropertyIdentifier
    {
        [DataMember]
        [ProtoMember(1)]
        private Address address;

        [DataMember]
        [ProtoMember(2)]
        private PropertyIdentifier propertyIdentifier;

        public FullPropertyIdentifier(Address address, string propertyName)
        {
            this.address = address;
            this.propertyIdentifier = new PropertyIdentifier(propertyName);
        }

        public FullPropertyIdentifier(Address address, PropertyIdentifier propertyIdentifier)
        {
            this.address = address;
            this.propertyIdentifier = propertyIdentifier;
        }

        public FullPropertyIdentifier(Address address, string propertyName, string rowIndex)
        {
            this.address = address;
            propertyIdentifier = new PropertyIdentifier(propertyName, rowIndex);
        }

        public FullPropertyIdentifier(Address address, string tableName, string propertyName, string rowIndex)
        {
            this.address = address;
            propertyIdentifier = new PropertyIdentifier(tableName, propertyName, rowIndex);
        }

        /// <summary>
        /// Names come from the simple type names. Example: Create&lt;PortTable, Speed&gt;(addr,
        /// "2") gives TableName "PortTable", PropertyName "Speed" and RowIndex "2".
        /// </summary>
        public static FullPropertyIdentifier Create<TTable, TProperty>(Address address, string rowIndex)
        {
            return new FullPropertyIdentifier(address, typeof(TTable).Name, typeof(TProperty).Name, rowIndex);
        }

        /// <summary>
        /// Builds a non-table identifier whose property name is the type's simple name.
        /// </summary>
        public static FullPropertyIdentifier Create<TProperty>(Address address)
        {
            return new FullPropertyIdentifier(address, typeof(TProperty).Name);
        }
        [DataMember]
        [ProtoMember(3)]
        public Address ElementAddress
        {
            get { return address; }
            set { address = value; }
        }

        [DataMember]
        [ProtoMember(4)]
        public PropertyIdentifier Property
        {
            get { return propertyIdentifier; }
            set { propertyIdentifier = value; }
        }

        public string PropertyName
        {
            get { return Property.PropertyName; }
        }

        public string TableName
        {
            get { return Property.TableName; }
        }

        public string RowIndex
        {
            get { return Property.RowIndex; }
        }

        public bool TableProperty
        {
            // An identifier counts as a table cell exactly when its table name is non-null and
            // non-empty; this picks the ToString layout.
            get { return !string.IsNullOrEmpty(TableName); }
        }

        /// <summary>
        /// ColumnName has no DataMember or ProtoMember and is ignored by ToString, Equals and
        /// GetHashCode.
        /// </summary>
        public string ColumnName { get; set; }

        public override string ToString()
        {
            string retVal;

            if (TableProperty)
            {
                // Gives text such as "<address>/PortTable[Speed, 2]"; a plain property gives
                // "<address>/Speed".
                retVal = string.Format("{0}/{1}[{2}, {3}]", ElementAddress, TableName, PropertyName, RowIndex);
            }
            else
            {
                retVal = string.Format("{0}/{1}", ElementAddress, PropertyName);
            }

            return retVal;
        }

        public static FullPropertyIdentifier FromString(string propString)
        {
            FullPropertyIdentifier fullPropName = null;
            // The text must split on "//" into exactly three pieces. The first two are joined back
            // as the address text, and the third holds the property part. Any other piece count
            // returns null.
            string[] stringArr = propString.Split(new[] { "//" }, StringSplitOptions.None);
            if ( stringArr.Length == 3 )
            {
                Address address = Address.FromString(stringArr[0] + "//" + stringArr[1]);
                if (stringArr[2].Contains(']'))
                {
                    // Splitting "PortTable[Speed, 2]" on brackets and commas with empty pieces
                    // dropped gives "PortTable", "Speed" and " 2", each trimmed afterwards. Any
                    // count other than three leaves the result null.
                    string[] table = stringArr[2].Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if (table.Length == 3)
                    {
                        fullPropName = new FullPropertyIdentifier(address, table[0].Trim(), table[1].Trim(), table[2].Trim());
                    }
                }
                else
                {
                    // A plain property name is used exactly as given, without trimming.
                    fullPropName = new FullPropertyIdentifier(address, stringArr[2]);
                }
            }

            return fullPropName;
        }

        public string ToXmlString()
        {
            var result = new StringBuilder();
            // The serializer is built from the runtime type, while FromXmlString reads with the
            // fixed FullPropertyIdentifier type.
            var serializer = new DataContractSerializer(GetType());

            using (TextWriter sw = new StringWriter(result))
            using (XmlTextWriter xmlWriter = new XmlTextWriter(sw))
            {
                serializer.WriteObject(xmlWriter, this);
            }

            return result.ToString();
        }

        public static FullPropertyIdentifier FromXmlString(string xmlString)
        {

            using (var reader = new StringReader(xmlString))
            using (var xmlReader = new XmlTextReader(reader))
            {
                var deserializer = new DataContractSerializer(typeof(FullPropertyIdentifier));
                // The "as" cast returns null, not an exception, when the object read is not a
                // FullPropertyIdentifier.
                return deserializer.ReadObject(xmlReader) as FullPropertyIdentifier;
            }
        }

        public override bool Equals(object obj)
        {
            FullPropertyIdentifier otherIdentifier = obj as FullPropertyIdentifier;

            if (otherIdentifier == null)
            {
                return false;
            }

            // Two identifiers are equal when both the property identifier and the address are
            // equal by their own Equals; ColumnName plays no part.
            return ((this.propertyIdentifier.Equals(otherIdentifier.propertyIdentifier)) &&
                    (this.address.Equals(otherIdentifier.address)));

        }

        public override int GetHashCode()
        {
            // Both parts that Equals compares feed the hash. The addition wraps on overflow in
            // C#'s default unchecked context.
            return propertyIdentifier.GetHashCode() + address.GetHashCode();
        }
    }
}
