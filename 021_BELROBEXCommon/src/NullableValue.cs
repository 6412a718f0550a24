/*
 * Holds a value together with a flag marking it invalid. The parameterless constructor leaves
 * default(T) flagged as invalid, and assigning Value clears the flag.
 */
using System;

namespace BELROBEX.Common
{
    public class NullableValue<T>
    {
        T value;
        bool valueNotValid = true;

        public NullableValue() { }

        public NullableValue(T value) : this(value, false) { }

        public NullableValue(T value, bool valueNotValid)
        {
            this.value = value;
            this.valueNotValid = valueNotValid;
        }

        public T Value
        {
            get { return this.value; }
            set { this.value = value; valueNotValid = false; }
        }

        public bool ValueNotValid
        {
            get { return valueNotValid; }
            set { valueNotValid = value; }
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            NullableValue<T> nullableObj = obj as NullableValue<T>;

            if (nullableObj != null)
            {
                // The flags must match first; then the values are compared with the left value's
                // Equals, and two nulls count as equal. Two invalid instances with different
                // stored values are therefore not equal.
                result = this.ValueNotValid == nullableObj.ValueNotValid;

                if (result)
                {
                    if (this.Value != null)
                    {
                        result = this.Value.Equals(nullableObj.Value);
                    }
                    else
                    {
                        result = nullableObj.Value == null;
                    }
                }
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Adds the value's hash (0 for null) to the flag's hash, so instances that are equal
            // under Equals get the same hash.
            return (value == null ? 0 : value.GetHashCode()) + valueNotValid.GetHashCode();
        }
    }
}
