/*
 * Converts a field-list node into its icon for WPF bindings. Calculated-field types share the icon
 * of their plain type, a ListSource node that is not a data source node shows the List icon, and a
 * type without an embedded PNG falls back to the Default icon. Conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Data.Browsing.Design;
using DevExpress.Xpf.Reports.UserDesigner.FieldList;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class TypeSpecificsToImageSourceConverter : IValueConverter {
		const string iconPathTemplate = "Images/DataPicker/{0}.png";
		/// <summary>
		/// Maps each calculated type to its plain counterpart, for example CalcInteger to Integer,
		/// so both show the same icon.
		/// </summary>
		static readonly Dictionary<TypeSpecifics, TypeSpecifics> calcFieldTypeSpecificsMap;
		static TypeSpecificsToImageSourceConverter() {
			calcFieldTypeSpecificsMap = new Dictionary<TypeSpecifics, TypeSpecifics>();
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcInteger, TypeSpecifics.Integer);
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcFloat, TypeSpecifics.Float);
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcDateTime, TypeSpecifics.DateTime);
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcBoolean, TypeSpecifics.Boolean);
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcDecimal, TypeSpecifics.Decimal);
			calcFieldTypeSpecificsMap.Add(TypeSpecifics.CalcString, TypeSpecifics.String);
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			FieldListNodeBase node = value as FieldListNodeBase;
			// Any value that is not a FieldListNodeBase, including null, converts to null, so no
			// image is shown.
			if(node == null) {
				return null;
			}
			return GetImageSource(GetDisplayTypeSpecifics(node));
		}
		TypeSpecifics GetDisplayTypeSpecifics(FieldListNodeBase node) {
			// Only a data source node keeps the ListSource icon; other list-source nodes show as
			// List.
			if(node.TypeSpecifics == TypeSpecifics.ListSource && !node.IsDataSourceNode) {
				return TypeSpecifics.List;
			}
			if(calcFieldTypeSpecificsMap.ContainsKey(node.TypeSpecifics)) {
				return calcFieldTypeSpecificsMap[node.TypeSpecifics];
			}
			return node.TypeSpecifics;
		}
		System.Windows.Media.ImageSource GetImageSource(TypeSpecifics typeSpecifics) {
			// The enum name fills the template, so Integer gives "Images/DataPicker/Integer.png".
			// That resource is probed in the assembly containing FieldListDataSource.
			bool isTypeSpecificsSupported = DevExpress.Utils.AssemblyHelper.GetResourceStream(typeof(XRDiagram.Native.FieldListDataSource).Assembly, string.Format(iconPathTemplate, typeSpecifics), true) != null;
			// When the probe finds nothing, the Default image path is used instead.
			return Core.Native.ImageSourceHelper.GetImageSource(DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(XRDiagram.Native.FieldListDataSource).Assembly, string.Format(iconPathTemplate, isTypeSpecificsSupported ? typeSpecifics : TypeSpecifics.Default)));
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
