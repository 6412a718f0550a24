/*
 * Adapts a GUI property to the configured-value interface so callers can read the text the
 * property currently shows; the property it reads from can be replaced later through
 * OwningProperty.
 */
using BELROBEX.Common;
using System;
using BELROBEX.GuiRD;


namespace BELROBEX.GUIModel
{
    public class GuiConfiguredValue<T> : IConfiguredValue<T>
    {
        private IPropertyGui property;


        public GuiConfiguredValue(IPropertyGui property)
        {
            this.property = property;
        }

        public IProperty OwningProperty
        {
            set
            {
                this.property = value as IPropertyGui;
            }
        }


        public string Get(ref MethodResult result)
        {
            result = MethodResult.OK;
            return property.GuiBaseContent.VisibleInfoValue;
        }

        T IConfiguredValue<T>.Get(ref MethodResult result)
        {
            // Convert.ChangeType parses the shown text into T, for example "42" into the int 42;
            // text it cannot convert, such as "abc" for int, throws.
            return (T)Convert.ChangeType(property.GuiBaseContent.VisibleInfoValue, typeof(T));
        }

        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotImplementedException();
        }
    }
}
