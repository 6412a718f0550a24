/*
 * Turns either a lambda that selects a member or a PropertyDescriptor into a property name and
 * type display name, then hands both to the name-based HiddenProperty overload.
 */
namespace DevExpress.Diagram.Core.Native.Generation
{
    public static partial class CommonProperties
    {
        private static HiddenPropertyInfo HiddenProperty<T, TProperty>(System.Linq.Expressions.Expression<System.Func<T, TProperty>> property, string value = null, string type = null, OptionCategory optionCategory = OptionCategory.Default, Platform platform = Platform.All, string Value = null, string ValueTypeName = null, Platform? Platform = null)
        {
            // Lowercase value and type win when both spellings are given, but a non-null Platform
            // overrides platform, which otherwise stays All.
            value = value ?? Value; type = type ?? ValueTypeName; platform = Platform ?? platform;
            // The cast only works if the lambda body is a plain member access such as x =>
            // x.Width; a conversion or method call throws InvalidCastException.
            return HiddenProperty(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name, value, type ?? GetTypeDisplayName(typeof(TProperty)), optionCategory, platform);
        }
        private static HiddenPropertyInfo HiddenProperty(System.ComponentModel.PropertyDescriptor property, string value = null, string type = null, OptionCategory optionCategory = OptionCategory.Default, Platform platform = Platform.All, string Value = null, string ValueTypeName = null, Platform? Platform = null)
        {
            value = value ?? Value; type = type ?? ValueTypeName; platform = Platform ?? platform;
            // When no type is given, the descriptor's PropertyType supplies the display name.
            return HiddenProperty(property.Name, value, type ?? GetTypeDisplayName(property.PropertyType), optionCategory, platform);
        }
    }
}
