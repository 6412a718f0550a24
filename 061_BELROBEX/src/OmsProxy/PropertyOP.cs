/*
 * Binds a property to its parent and routes Value through an IConfiguredValue, which gets a
 * back-reference to the property so it can reach the parent element.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.OmsProxy
{
    public class PropertyOP<T> : Property<T>, IPropertyOP<T>
    {
        public PropertyOP(IPropertyContainer parent,
            IPropertyImplementationCommon<T> propertyImplementationCommon) : base(parent, propertyImplementationCommon)
        {
        }

        public PropertyOP(IPropertyContainer parent,
            IPropertyImplementationCommon<T> propertyImplementationCommon,
            IConfiguredValue<T> configuredValue) : base(parent, propertyImplementationCommon)
        {
            this.ConfiguredValue = configuredValue;
            // NodeNameConfiguredValue relies on this back-reference to find the element's name and
            // database id.
            this.ConfiguredValue.OwningProperty = this;
        }

        public IElement ParentElement
        {
            get { return Parent as IElement; }
        }

        public ILink ParentLink
        {
            get { return Parent as ILink; }
        }

        /// <summary>
        /// Each access creates and discards its own MethodResult, so callers of Value see neither
        /// failures nor Set's notify flag.
        /// </summary>
        public T Value
        {
            get
            {
                MethodResult result = new MethodResult();
                return ConfiguredValue.Get(ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                ConfiguredValue.Set(new NullableValue<T>(value, false), ref result);
            }
        }
    }
}
