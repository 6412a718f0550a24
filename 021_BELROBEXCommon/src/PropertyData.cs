using System;
using System.Runtime.Serialization;
using ProtoBuf;
using BELROBEX.Common.Model;

namespace BELROBEX.Common
{
    /// <summary>
    /// The ProtoInclude field numbers identify each subtype on the wire, so they must stay stable
    /// and must not clash with the ProtoMember numbers. KnownType lists the same six value types
    /// for DataContract serialization.
    /// </summary>
    [DataContract]
    [ProtoContract]
    [ProtoInclude(3400, typeof(GenericPropertyData<int>))]
    [ProtoInclude(3500, typeof(GenericPropertyData<uint>))]
    [ProtoInclude(3600, typeof(GenericPropertyData<Int64>))]
    [ProtoInclude(3700, typeof(GenericPropertyData<UInt64>))]
    [ProtoInclude(3800, typeof(GenericPropertyData<string>))]
    [ProtoInclude(3900, typeof(GenericPropertyData<bool>))]
    [KnownType(typeof(GenericPropertyData<int>))]
    [KnownType(typeof(GenericPropertyData<uint>))]
    [KnownType(typeof(GenericPropertyData<Int64>))]
    [KnownType(typeof(GenericPropertyData<ulong>))]
    [KnownType(typeof(GenericPropertyData<string>))]
    [KnownType(typeof(GenericPropertyData<bool>))]
    public abstract class PropertyData
    {
        private PropertyIdentifier propertyId = new PropertyIdentifier();
        private AlarmState alarmState = new AlarmState();
        /// <summary>
        /// A new data object starts with its value marked as not valid. Assigning Value clears the
        /// flag.
        /// </summary>
        private bool valueNotValid = true;
        private bool canBeSet;
        private Type valueType;

        /// <summary>
        /// Performs a deep copy of property data
        /// </summary>
        /// <returns></returns>
        public abstract PropertyData Clone();

        protected PropertyData()
        {
            CanBeSet = false;
        }

        /// <summary>
        /// Property name part of the PropertyId
        /// </summary>
        public string PropertyName
        {
            get { return propertyId.PropertyName; }
            set { propertyId.PropertyName = value; }
        }

        /// <summary>
        /// Row index part of the PropertyId
        /// </summary>
        public string RowIndex
        {
            get { return propertyId.RowIndex; }
            set { propertyId.RowIndex = value; }
        }
    
        /// <summary>
        /// Table name part of the PropertyId
        /// </summary>
        public string TableName
        {
            get { return propertyId.TableName; }
            set { propertyId.TableName = value; }
        }

        /// <summary>
        /// The alarm state associated with the value of the property
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public AlarmState AlarmState 
        {
            get { return alarmState; }
            set { alarmState = value; }
        }

        /// <summary>
        /// The property id of the property
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        public PropertyIdentifier PropertyId
        {
            get { return propertyId; }
            set { propertyId = value; }
        }

        /// <summary>
        /// If true the value is not known or not implemented on this platform
        /// </summary>
        [DataMember]
        [ProtoMember(3)]
        public bool ValueNotValid
        {
            get { return valueNotValid; }
            set { valueNotValid = value; }
        }

        /// <summary>
        /// Gives the derived class access to the same field, because GenericPropertyData declares
        /// its own ValueNotValid that hides the base property.
        /// </summary>
        protected bool InternalValueNotValid
        {
            get { return valueNotValid; }
            set { valueNotValid = value; }
        }

        /// <summary>
        /// If true the value is a settable property, otherwise it is read-only
        /// </summary>
        [DataMember]
        [ProtoMember(4)]
        public bool CanBeSet
        {
            get { return canBeSet; }
            set { canBeSet = value; }
        }

        /// <summary>
        /// Gets the underlying value type als as a Type enum class instance
        /// </summary>
        /// <returns></returns>
        public Type GetValueType()
        {
            return (valueType);
        }

        /// <summary>
        /// Protected function to set the field which can be retrieved through GetValueType().
        /// It can be called by derived class constructors that allow no generic type argument but only for specific (non-generic) types.
        /// </summary>
        /// <param name="type">The type to set for the private field</param>
        protected void SetValueType(Type type)
        {
            valueType = type;
        }

        /// <summary>
        /// Default implementation of the function that returns the value, to be overridden in derived generic class
        /// The return value is only generic when using the implementation returned not as the base class instance, but as the actual generic derived-class instance.
        /// </summary>
        /// <returns></returns>
        public virtual object GetValue()
        {
            return null;
        }

        /// <summary>
        /// Default implementation of the function that sets the value, to be overridden in derived generic class
        /// The function is only generic when called on the actual generic derived-class instance. On the base-class instance it does nothing and it always accepts an object argument.
        /// </summary>
        /// <param name="value"></param>
        public virtual void SetValue(object value)
        {
        }

        /// <summary>
        /// Compares identifier and alarm state only. The value is compared in the derived class.
        /// </summary>
        public override bool Equals(object obj)
        {
            PropertyData property = obj as PropertyData;
            if (property == null)
            {
                return false;
            }
            return this.propertyId.Equals(property.propertyId) && this.alarmState.Equals(property.alarmState);
        }

        public override int GetHashCode()
        {
            return this.propertyId.GetHashCode() + this.alarmState.GetHashCode();
        }
    }

    /// <summary>
    /// Generic property data class with generic Value field.
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract]
    [ProtoContract]
    public class GenericPropertyData<T> : PropertyData
    {
        private T value;

        /// <summary>
        /// Records typeof(T) so GetValueType works when the object is seen as PropertyData.
        /// </summary>
        public GenericPropertyData()
        {
            this.SetValueType(typeof(T));
        }

        public GenericPropertyData(T value) : this()
        {
            Value = value;
        }

        [DataMember]
        [ProtoMember(1)]
        public T Value
        {
            // Assigning any value, including null or the default, marks the data valid. Set
            // ValueNotValid after Value when the value is not valid.
            set 
            { 
                this.value = value;
                ValueNotValid = false;
            }
            get { return value; }
        }

        [DataMember]
        [ProtoMember(2)]
        public bool ValueNotValid
        {
            get { return base.InternalValueNotValid; }
            set { base.InternalValueNotValid = value; }
        }

        public override object GetValue()
        {
            //implicit conversion of value to object
            return ((object)Value);
        }

        /// <summary>
        /// Throws InvalidCastException when value is not a T.
        /// </summary>
        public override void SetValue(object value)
        {
            Value = (T)value;
        }

        public override bool Equals(object obj)
        {
            GenericPropertyData<T> property = obj as GenericPropertyData<T>;
            if (property == null)
            {
                return false;
            }
            if (base.Equals(property))
            {
                // When this value is null, the result is true only if the other value is also null.
                if (Value != null)
                {
                    return this.Value.Equals(property.Value);
                }
                else
                {
                    return property.Value == null;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses only the fields compared by Equals, so equal objects get equal hashes.
            return base.GetHashCode() + (Value != null ? Value.GetHashCode() : 0);
        }

        /// <summary>
        /// PropertyId and AlarmState are copied into new objects, so the copy does not share them
        /// with the original. ValueNotValid is copied after Value because assigning Value clears it.
        /// </summary>
        public override PropertyData Clone()
        {
            GenericPropertyData<T> copy = new GenericPropertyData<T>();
            copy.PropertyId = new PropertyIdentifier();
            copy.PropertyName = this.PropertyName;
            copy.AlarmState = new AlarmState
            {
                AlarmId = this.AlarmState.AlarmId,
                RecentAlarmId = this.AlarmState.RecentAlarmId,
                Severity = this.AlarmState.Severity,
                Type = this.AlarmState.Type
            };
            copy.RowIndex = this.RowIndex;
            copy.TableName = this.TableName;
            copy.Value = Value;

            copy.ValueNotValid = ValueNotValid;

            return (copy);
        }

        public override string ToString()
        {
            //for debugging purposes
            return (string.Format("PropertyData[{0}(row:{1})={2}{3}]", PropertyName, RowIndex, Value, ValueNotValid ? "(null)" : ""));
        }
    }

    [DataContract]
    [ProtoContract]
    public class AlarmState
    {   
        private ulong? alarmId;
        private ulong? recentAlarmId;
        private AlarmSeverity severity;
        AlarmType type;
        
        [DataMember]
        [ProtoMember(1)]
        public ulong? AlarmId
        {
            get { return alarmId; }
            set { alarmId = value;}
        }

        /// <summary>
        /// Not marked for serialization, so this value is lost between components. The same applies
        /// to Type.
        /// </summary>
        public ulong? RecentAlarmId
        {
            get { return recentAlarmId; }
            set { recentAlarmId = value; }
        }

        [DataMember]
        [ProtoMember(2)]
        public AlarmSeverity Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        public AlarmType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Compares only AlarmId and Severity. RecentAlarmId and Type are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            AlarmState alarmState = obj as AlarmState;
            if (alarmState == null)
            {
                return false;
            }
            return this.alarmId.Equals(alarmState.alarmId) && this.severity.Equals(alarmState.severity);
        }

        public override int GetHashCode()
        {
            return this.alarmId.GetHashCode() + this.severity.GetHashCode();
        }
    }

}
