/*
 * Describes a property class from its Type and its ExpertWritePropertyAttribute: the name, the
 * generic value type and the table layout. The Type members are not DataMembers, so only names and
 * flags travel through data contract serialization. KnownType lets the extended subclass be sent
 * where this type is declared.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace BELROBEX.Common.Property
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(ExpertPropertyDescriptionExtended))]
    [System.Diagnostics.DebuggerDisplay("{PropertyName}: Table={IsTableProperty} (0..{MaxRowIndex})")]
    public class ExpertPropertyDescription
    {
        /// <summary>
        /// Reads the attribute from the type. A type without one yields null, and the next
        /// constructor then throws when it reads the attribute.
        /// </summary>
        internal ExpertPropertyDescription(Type type) : this(type, Attribute.GetCustomAttribute(type, typeof(ExpertWritePropertyAttribute)) as ExpertWritePropertyAttribute)
        {
            
        }

        public ExpertPropertyDescription(Type type, ExpertWritePropertyAttribute attribute)
        {
            PropertyType = type;
            PropertyName = type.Name;
            // This requires a generic base type; for example, a base type X<int> gives int.
            GenericArgumentType = type.BaseType.GetGenericArguments()[0];
            IsTableProperty = attribute.IsTableProperty;
            MaxRowIndex = attribute.MaxRowIndex;
            TableName = attribute.TableType.Name;
            PortbasedIndexing = attribute.PortbasedIndexing;
        }

        public Type PropertyType { get; set; }

        public Type GenericArgumentType { get; set; }

        [DataMember]
        public string PropertyName { get; set; }


        [DataMember]
        public bool IsTableProperty { get; set; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public int MaxRowIndex { get; set; }

        [DataMember]
        public bool PortbasedIndexing { get; set; }

    }
}
