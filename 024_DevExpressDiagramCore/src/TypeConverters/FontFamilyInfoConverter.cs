/*
 * Type converter between FontFamilyInfo and its name string, with other types handed to the base
 * TypeConverter. Converting to a string returns the Name property, and converting from a string
 * wraps it in a new FontFamilyInfo.
 */
namespace DevExpress.Diagram.Core.TypeConverters {
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using DevExpress.Utils;

	public class FontFamilyInfoConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string)) {
				// A null value, or one that is not a FontFamilyInfo, becomes null here and is
				// rejected by Guard.
				FontFamilyInfo typedValue = value as FontFamilyInfo;
				Guard.ArgumentNotNull(typedValue, "value");
				return typedValue.Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string typedValue = value as string;
			if(typedValue != null) {
				// An empty name cannot form a font family, so it is refused instead of being
				// wrapped.
				if(typedValue.Length == 0)
					throw new NotSupportedException();
				return new FontFamilyInfo(typedValue);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
