/*
 * Lets property grids show a CornerRadius as four editable double fields and rebuild the struct
 * from them. GetProperties returns every property of the value and ignores the attribute filter.
 * CreateInstance reads the four corners by name from the edited values.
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
    public class ExpandableCornerRadiusConverter : ExpandableObjectConverter {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>().ToArray());
        }
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) {
            // Keys are the property names taken from the lambdas, such as "TopLeft". Each entry
            // must hold a boxed double, because a missing or null entry makes the unboxing cast
            // throw.
            return new CornerRadius(
                (double)propertyValues[ExpressionHelper.GetPropertyName<CornerRadius, double>(x => x.TopLeft)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<CornerRadius, double>(x => x.TopRight)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<CornerRadius, double>(x => x.BottomRight)],
                (double)propertyValues[ExpressionHelper.GetPropertyName<CornerRadius, double>(x => x.BottomLeft)]
            );
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            // Returning true tells the grid to rebuild the value through CreateInstance after a
            // field edit, rather than set the field on a boxed copy.
            return true;
        }
    }
}
