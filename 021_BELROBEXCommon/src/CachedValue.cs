using System;

namespace BELROBEX.Common
{
    /// <summary>
    /// Holds a value in memory only; only Get and Set are supported, the other members throw.
    /// </summary>
    public class CachedValue<T> : IConfiguredValue<T>, IMeasuredValue<T>
    {
        NullableValue<T> cachedValue = new NullableValue<T>();
        #region Implementation of IConfiguredValue<T>

        /// <summary>
        /// Sets the owning property of the CachedValue. It is ignored by this implementation.
        /// </summary>
        public IProperty OwningProperty
        {
            set { }
        }

        /// <summary>
        /// Reads the cached value.
        /// </summary>
        /// <param name="result">The method result carrying possible validation errors.</param>
        /// <returns>The cached value.</returns>
        public T Get(ref MethodResult result)
        {
            // An invalid value is still returned, but a propertyValueNotValid code is added to the
            // result.
            if (cachedValue.ValueNotValid)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
            }

            return cachedValue.Value;
        }

        /// <summary>
        /// Sets the cached value.
        /// </summary>
        /// <param name="nullableValue">The new cached value.</param>
        /// <param name="result">The method result carrying possible validation errors.</param>
        /// <returns>True if the new value is different than the old one, false otherwise.</returns>
        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            // Compares validity flag and value together, so marking the same value invalid also
            // counts as a change.
            bool newValue = !cachedValue.Equals(nullableValue);
            // The given instance is stored, not copied, so later changes by the caller show up
            // here.
            cachedValue = nullableValue;
            return newValue;
        }

        /// <summary>
        /// Invalidates the cached value, optionally sets its value to default. Not valid in this case.
        /// </summary>
        /// <param name="setToDefault">True to set its value to default.</param>
        /// <param name="result">The method result carrying possible validation errors.</param>
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Implementation of IMeasuredValue<T>

        /// <summary>
        /// Writes the cached value. Not valid in this case.
        /// </summary>
        /// <param name="value">The new cached value.</param>
        /// <param name="forced">True to force write.</param>
        /// <param name="result">The method result carrying possible validation errors.</param>
        public void Write(T value, bool forced, ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the cached value. Not valid in this case.
        /// </summary>
        /// <param name="result">The method result carrying possible validation errors.</param>
        /// <returns>The cached value.</returns>
        public T Read(ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
