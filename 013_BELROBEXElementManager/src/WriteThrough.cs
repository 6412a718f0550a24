/*
 * Base for network properties whose measured value is never refreshed by polling. Its constructors
 * without implementation objects tag the property as PropertyType.WriteThrough; the others pass no
 * type to the base.
 */
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public abstract class WriteThrough<T> : NetworkProperty<T>
    {
        protected WriteThrough(IElement parent)
            : base(parent, GetPropertyType())
        {}

        protected WriteThrough(IElement parent, string rowIndex)
            : base(parent, rowIndex, GetPropertyType())
        {}

        protected WriteThrough(PropertyTable table, string rowIndex)
            : base(table, rowIndex, GetPropertyType())
        {}

        protected WriteThrough(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon,
                                IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
        {}

        protected WriteThrough(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon,
                                IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {}

        /// <summary>
        /// Every polling mode ends here and returns at once, so no network read happens and result
        /// is left as passed in; Setting, by contrast, polls with a consistency countdown.
        /// </summary>
        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            // Don't do anything
        }

        /// <summary>
        /// Used to retrieve the property type.
        /// </summary>
        /// <returns>the property type</returns>
        public static PropertyType GetPropertyType()
        {
            // Static, so constructors can pass it to the base before the instance exists.
            return PropertyType.WriteThrough;
        }
    }
}
