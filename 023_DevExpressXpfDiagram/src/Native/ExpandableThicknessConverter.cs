/*
 * Lets property grids show a Thickness as four editable double fields and rebuild the struct from
 * them. GetProperties returns every property of the value and ignores the attribute filter.
 * CreateInstance rebuilds the value from the edited fields.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using DevExpress.Internal;
using System;
using System.Linq;
using DevExpress.Diagram.Core;

namespace DevExpress.Xpf.Diagram.Native
{
    public class ExpandableThicknessConverter : ExpandableObjectConverter {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>().ToArray());
        }
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) {
            // Keys are the property names from the lambdas, such as "Left". Each entry must be a
            // boxed double, or the unboxing cast throws.
            return new Thickness(
                (double)propertyValues[ExpressionHelper.GetPropertyName<Thickness, double>(x => x.Left)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<Thickness, double>(x => x.Top)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<Thickness, double>(x => x.Right)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<Thickness, double>(x => x.Bottom)]
            );
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            // Returning true makes the grid call CreateInstance with all four fields after an
            // edit.
            return true;
        }
    }
}
