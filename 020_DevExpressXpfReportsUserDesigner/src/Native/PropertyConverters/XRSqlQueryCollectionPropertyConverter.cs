/*
 * Presents a SqlQueryCollection property to the designer as an XRSqlQueryCollection built over the
 * same SqlDataSource. When converted to text, it shows the collection display name instead of the
 * contents. Conversion runs one way only: Convert wraps the value, and ConvertBack always throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.DataAccess.Sql;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Utils.Design;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters {
	public class XRSqlQueryCollectionPropertyConverter : TypeConverter, IXRPropertyConverter {
		public Type PropertyType { get { return typeof(SqlQueryCollection); } }
		public Type VirtualPropertyType { get { return typeof(XRSqlQueryCollection); } }
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string)) {
				return CollectionTypeConverter.DisplayName;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		/// <summary>
		/// The cast is unchecked, so a value of any other type throws InvalidCastException. A null
		/// value passes the cast but then throws when DataSource is read.
		/// </summary>
		public object Convert(object value, object owner) {
			SqlQueryCollection physicalValue = (SqlQueryCollection)value;
			SqlDataSource sqlDataSource = physicalValue.DataSource;
			return new XRSqlQueryCollection(sqlDataSource);
		}
		public object ConvertBack(object value, object owner) {
			throw new NotSupportedException();
		}
	}
}
