/*
 * Converts report object properties to the values the designer's property grid shows and back.
 * Each converter pairs a real property type with a virtual (shown) type: Convert maps real to
 * shown, and ConvertBack maps shown to real. The edit-options converters wrap a label or check box
 * in a selector. The selector's Data property switches EditOptions.Enabled, and the options' own
 * properties are listed beside it. The field-name converters build BindingData from a field string
 * and a data container reached through the owner, and strip the container's data member on the way
 * back. The rest pass values through, map parameter types to display names, or adapt lists.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Globalization;
	using System.Linq;
	using DevExpress.Diagram.Core.Native;
	using DevExpress.Mvvm.Native;
	using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
	using DevExpress.XtraPrinting.Localization;
	using DevExpress.XtraReports;
	using DevExpress.XtraReports.UI;
	using IDiagramItem = DevExpress.Diagram.Core.IDiagramItem;
	using IDataContainer = DevExpress.XtraReports.Native.IDataContainer;
	using IDataContainerBase = DevExpress.Data.IDataContainerBase;
	using IDisplayNamePropertyContainer = DevExpress.XtraReports.Native.IDisplayNamePropertyContainer;
	/// <summary>
	/// ConvertBack throws, so edits never flow back through this converter; changes reach the
	/// control through the selector's Data setter and the proxy descriptors.
	/// </summary>
	public abstract class EditOptionsPropertyConverterBase : ExpandableObjectConverter, IXRPropertyConverter {
		/// <summary>
		/// Holds the name of the selector's Data property, so GetProperties can pick that
		/// descriptor out of the selector's own descriptors.
		/// </summary>
		protected readonly string DataPropertyName;
		public abstract Type PropertyType { get; }
		public abstract Type VirtualPropertyType { get; }
		public abstract object Convert(object value, object owner);
		protected abstract System.Collections.Generic.IEnumerable<PropertyDescriptor> GetSelectorProperties(object value);
		public object ConvertBack(object value, object owner) {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Builds the grid rows with the Data descriptor first, then the proxied edit-options
		/// properties. Rows marked Browsable(false) are dropped, and rows with no
		/// BrowsableAttribute are kept.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
			var descriptors = PropertyDescriptorHelper.GetPropertyDescriptors(value, context, null, attributes);
			var list = new System.Collections.Generic.List<PropertyDescriptor> { descriptors[DataPropertyName] };
			list.AddRange(GetSelectorProperties(value));
			return new PropertyDescriptorCollection(list
				.Where(x => {
					var browsableAttribute = (BrowsableAttribute)x.Attributes[typeof(BrowsableAttribute)];
					return browsableAttribute == null || browsableAttribute.Browsable;
				})
				.ToArray());
		}
		/// <summary>
		/// Builds the expression x =&gt; x.Data from the getter named get_Data and lets
		/// ExpressionHelper read the property name out of it.
		/// </summary>
		protected EditOptionsPropertyConverterBase() {
			System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(EditOptionsSelectorBase<XRControl>), "x");
			var body = System.Linq.Expressions.Expression.Property(param, typeof(EditOptionsSelectorBase<XRControl>).GetMethod("get_Data"));
			var lambda = System.Linq.Expressions.Expression.Lambda<Func<EditOptionsSelectorBase<XRControl>, OptionsMode>>(body, param);
			DataPropertyName = DevExpress.Internal.ExpressionHelper.GetPropertyName(lambda);
		}
		/// <summary>
		/// None stands for editing disabled on the control and EditOptions for enabled; the
		/// selector maps these to EditOptions.Enabled.
		/// </summary>
		protected enum OptionsMode {
			None,
			EditOptions,
		}
		/// <summary>
		/// Gives the Data row its text. Any non-OptionsMode value shows as an empty string, any
		/// mode other than None shows the localized "Edit Options" name, and None shows the
		/// localized None string. The destination type is ignored.
		/// </summary>
		class OptionsModeTypeConverter : TypeConverter {
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				var mode = value as OptionsMode?;
				if(!mode.HasValue) {
					return string.Empty;
				}
				var typeCodeMode = mode.Value;
				if((int)typeCodeMode != (int)OptionsMode.None) {
					return new DXDisplayNameAttribute(typeof(ResFinder), "PropertyNamesRes", "DevExpress.XtraReports.UI.EditOptions", "Edit Options").GetLocalizedDisplayName();
				}
				return PreviewLocalizer.GetString(PreviewStringId.None);
			}
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
				return base.ConvertFrom(context, culture, value);
			}
			/// <summary>
			/// Claims every source type is convertible, while ConvertFrom still defers to the base
			/// TypeConverter.
			/// </summary>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
				return true;
			}
		}
		/// <summary>
		/// The selector is the virtual value shown in the grid; it holds the wrapped control for
		/// its whole life.
		/// </summary>
		protected abstract class EditOptionsSelectorBase<T> where T : XRControl {
			OptionsMode data;
			readonly T control;
			[TypeConverter(typeof(OptionsModeTypeConverter)), Display(AutoGenerateField = false), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
			public OptionsMode Data {
				// Each read recomputes the mode from the control and stores it in the field, so
				// the shown value follows changes made elsewhere. RefreshProperties.All makes the
				// grid requery the rows after a change.
				get { return this.data = GetOptionsMode(); }
				set {
					// EditOptions enables editing; None and any other value disable it.
					switch(value) {
						case OptionsMode.EditOptions:
							SetOptions();
							break;
						default:
							ClearOptions();
							break;
					}
				}
			}
			internal T Control { get { return control; } }
			/// <summary>
			/// When the control is an XRLabel this reads its EditOptions; otherwise the fallback
			/// reads the control as an XRCheckBox.
			/// </summary>
			internal EditOptions RealEditOptions {
				get {
					return DevExpress.Internal.MayBe.Return<XRLabel, EditOptions>(Control as XRLabel, x => x.EditOptions, () => ((object)Control as XRCheckBox).EditOptions);
				}
			}
			public EditOptionsSelectorBase(T control) {
				this.control = control;
			}
			protected abstract OptionsMode GetOptionsMode();
			protected abstract void ClearOptions();
			protected abstract void SetOptions();
		}
	}
	public class TextEditOptionsPropertyConverter : EditOptionsPropertyConverterBase {
		public override Type VirtualPropertyType { get { return typeof(TextEditOptionsSelector); } }
		public override Type PropertyType { get { return typeof(TextEditOptions); } }
		/// <summary>
		/// Proxy descriptors read each option property through RealEditOptions, so they show under
		/// the selector. For a value that is not this selector, or has no options, no extra rows
		/// appear.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<PropertyDescriptor> GetSelectorProperties(object value) {
			var item = value as TextEditOptionsSelector;
			if(item != null && item.RealEditOptions != null) {
				return ProxyPropertyDescriptor.GetProxyDescriptors(item, i => i.RealEditOptions, null, null, null, null).ToArray();
			}
			return Enumerable.Empty<PropertyDescriptor>();
		}
		/// <summary>
		/// The incoming value is ignored; a new selector wraps the XRLabel taken from the owner,
		/// which must be an IDiagramItem.
		/// </summary>
		public override object Convert(object value, object owner) {
			var item = (IDiagramItem)owner;
			return new TextEditOptionsSelector(item.GetXRObject<XRLabel>());
		}
		class TextEditOptionsSelector : EditOptionsSelectorBase<XRLabel> {
			public TextEditOptionsSelector(XRLabel label)
				: base(label) {
			}
			protected override void ClearOptions() {
				Control.EditOptions.Enabled = false;
			}
			protected override void SetOptions() {
				Control.EditOptions.Enabled = true;
			}
			/// <summary>
			/// Enabled is the only input: false gives None, true gives EditOptions.
			/// </summary>
			protected override OptionsMode GetOptionsMode() {
				if(!Control.EditOptions.Enabled) {
					return OptionsMode.None;
				} else {
					return OptionsMode.EditOptions;
				}
			}
		}
	}
	public class CheckEditOptionsPropertyConverter : EditOptionsPropertyConverterBase {
		public override Type VirtualPropertyType { get { return typeof(CheckEditOptionsSelector); } }
		public override Type PropertyType { get { return typeof(CheckEditOptions); } }
		/// <summary>
		/// Same as the text variant, but for the check box selector.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<PropertyDescriptor> GetSelectorProperties(object value) {
			var item = value as CheckEditOptionsSelector;
			if(item != null && item.RealEditOptions != null) {
				return ProxyPropertyDescriptor.GetProxyDescriptors(item, i => i.RealEditOptions, null, null, null, null).ToArray();
			}
			return Enumerable.Empty<PropertyDescriptor>();
		}
		/// <summary>
		/// Wraps the XRCheckBox taken from the owning diagram item; the incoming value is ignored.
		/// </summary>
		public override object Convert(object value, object owner) {
			var item = (IDiagramItem)owner;
			return new CheckEditOptionsSelector(item.GetXRObject<XRCheckBox>());
		}
		class CheckEditOptionsSelector : EditOptionsSelectorBase<XRCheckBox> {
			public CheckEditOptionsSelector(XRCheckBox checkBox)
				: base(checkBox) {
			}
			protected override void ClearOptions() {
				Control.EditOptions.Enabled = false;
			}
			protected override void SetOptions() {
				Control.EditOptions.Enabled = true;
			}
			protected override OptionsMode GetOptionsMode() {
				if(!Control.EditOptions.Enabled) {
					return OptionsMode.None;
				} else {
					return OptionsMode.EditOptions;
				}
			}
		}
	}
	public class ExpressionPropertyConverter : TypeConverter, IXRPropertyConverter {
		public Type PropertyType { get { return typeof(string); } }
		public Type VirtualPropertyType { get { return typeof(string); } }
		/// <summary>
		/// The grid shows the stored string unchanged.
		/// </summary>
		public object Convert(object value, object owner) {
			return value;
		}
		/// <summary>
		/// Turns the shown text back into the real stored value through the owner's component. The
		/// owner must be an XRComponentDiagramItem whose XRObject implements
		/// IDisplayNamePropertyContainer; a null value stays null.
		/// </summary>
		public object ConvertBack(object value, object owner) {
			if(value == null) {
				return null;
			}
			var component = ((XRComponentDiagramItem)owner).XRObject;
			var comp = (IDisplayNamePropertyContainer)component;
			return comp.GetRealPropertyValue((string)value);
		}
	}
	/// <summary>
	/// Subclasses differ only in how they reach the data container from the owner; a null container
	/// makes Convert return null.
	/// </summary>
	public abstract class FieldNamePropertyConverterBase : TypeConverter, IXRPropertyConverter {
		protected abstract IDataContainer GetDataContainer(object owner);
		public Type PropertyType { get { return typeof(string); } }
		public Type VirtualPropertyType { get { return typeof(Native.ReportExtensions.BindingData); } }
		/// <summary>
		/// Qualifies the field with the container's data member. With DataMember "Orders" and value
		/// "Amount" the member is "Orders.Amount"; with an empty DataMember it stays "Amount". A
		/// missing container or an empty field gives null.
		/// </summary>
		public object Convert(object value, object owner) {
			var valueStr = value as string;
			var dataContainer = GetDataContainer(owner);
			if(dataContainer == null || string.IsNullOrEmpty(valueStr)) {
				return null;
			}
			var source = dataContainer.GetEffectiveDataSource();
			var member = string.IsNullOrEmpty(dataContainer.DataMember) ? valueStr : dataContainer.DataMember + "." + valueStr;
			return new Native.ReportExtensions.BindingData(source, member);
		}
		/// <summary>
		/// Reverses Convert: member "Orders.Amount" with DataMember "Orders" gives "Amount". A
		/// member under a different prefix is returned whole, and a value that is not BindingData
		/// gives null.
		/// </summary>
		public object ConvertBack(object value, object owner) {
			var name = (value as Native.ReportExtensions.BindingData).With(x => x.Member);
			var controlHasDataSource = GetDataContainer(owner).With(x => x.DataMember);
			if(name != null && name.StartsWith(controlHasDataSource + ".")) {
				name = name.Substring(controlHasDataSource.Length + 1);
			}
			return name;
		}
	}
	public class XRSortingSummaryFieldPropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// Uses the report of the band that holds the sorting summary; a non-summary owner gives
		/// null.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			var sortingSummary = owner as XRGroupSortingSummary;
			return sortingSummary.With(x => x.Band.Report);
		}
	}
	public class DynamicListLookUpSettingsFieldPropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// The owner is itself the container, or null when it does not implement IDataContainer.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			return owner as IDataContainer;
		}
	}
	public class ChartFieldNamePropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// The chart control wrapped by the diagram item is the container.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			var chart = (owner as XRChartDiagramItem).With(x => x.XRObject);
			return chart;
		}
	}
	/// <summary>
	/// Adapts a chart series to IDataContainer, but only GetEffectiveDataSource and reading
	/// DataMember work; every other member throws NotSupportedException. That is enough for the
	/// base class, which reads only those two.
	/// </summary>
	class SeriesDataContainerProxy : IDataContainer, IDataContainerBase {
		readonly DevExpress.XtraCharts.SeriesBase seriesBase;
		public SeriesDataContainerProxy(DevExpress.XtraCharts.SeriesBase seriesBase) {
			// A null series is rejected here, so the proxy always has a series to read.
			GuardHelper.ArgumentNotNull(seriesBase, "seriesBase");
			this.seriesBase = seriesBase;
		}
		#region IDataContainer
		public object GetEffectiveDataSource() {
			return DevExpress.XtraCharts.Native.SeriesDataBindingUtils.GetDataSource(seriesBase);
		}
		public string DataMember {
			get { return DevExpress.XtraCharts.Native.SeriesDataBindingUtils.GetDataMember(seriesBase); }
			set { throw new NotSupportedException(); }
		}
		public object DataAdapter {
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		public object DataSource {
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		public object GetSerializableDataSource() {
			throw new NotSupportedException();
		}
		#endregion
	}
	public class SeriesFieldNamePropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// Accepts the series itself or a series diagram item that wraps one; anything else gives
		/// no container.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			var seriesBase = owner as DevExpress.XtraCharts.SeriesBase
				?? owner.With(x => x as ChartSeriesBaseDiagramItem).With(x => x.XRObject);
			if(seriesBase != null) {
				return new SeriesDataContainerProxy(seriesBase);
			}
			return null;
		}
	}
	public class IndicatorFieldNamePropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// Walks from the indicator to the series view that owns it, then to the series that owns
		/// that view. If any step does not match, there is no container.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			DevExpress.XtraCharts.Series series = null;
			var indicator = owner as IndicatorDiagramItem;
			if(indicator != null) {
				var viewBackgondBox = ((DevExpress.XtraCharts.Native.IOwnedElement)indicator.XRObject).Owner as XtraCharts.SeriesViewBase;
				if(viewBackgondBox != null) {
					series = ((DevExpress.XtraCharts.Native.IOwnedElement)viewBackgondBox).Owner as DevExpress.XtraCharts.Series;
				}
			}
			if(series != null) {
				return new SeriesDataContainerProxy(series);
			}
			return null;
		}
	}
	public class SeriesElementDataMemberFieldNamePropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// The container is the series that owns this element; elements owned by anything else give
		/// null.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			var seriesBase = (owner as DevExpress.XtraCharts.Native.IOwnedElement).With(x => (object)x.Owner as DevExpress.XtraCharts.SeriesBase);
			if(seriesBase != null) {
				return new SeriesDataContainerProxy(seriesBase);
			}
			return null;
		}
	}
	public class GroupFieldPropertyConverter : FieldNamePropertyConverterBase {
		/// <summary>
		/// Uses the report of the band that holds the group field.
		/// </summary>
		protected override IDataContainer GetDataContainer(object owner) {
			var groupField = owner as GroupField;
			return groupField.With(x => x.Band.Report);
		}
	}
	public class ParameterValuePropertyConverter : TypeConverter, IXRPropertyConverter {
		public Type PropertyType { get { return typeof(object); } }
		public Type VirtualPropertyType { get { return typeof(object); } }
		public object Convert(object value, object owner) {
			return value;
		}
		/// <summary>
		/// Converts the entered value to the parameter's declared Type, taking MultiValue into
		/// account. The owner must be a ParameterDiagramItem.
		/// </summary>
		public object ConvertBack(object value, object owner) {
			var parameter = (ParameterDiagramItem)owner;
			var parameterCore = parameter.XRObject;
			return ParameterValueProcessor.ConverterValue(value, parameterCore.Type, parameterCore.MultiValue);
		}
	}
	public class ParameterTypePropertyConverter : TypeConverter, IXRPropertyConverter {
		static readonly Type defaultType = typeof(object);
		/// <summary>
		/// Maps the listed types to the names offered in the grid. The names must stay distinct,
		/// because ConvertBack looks them up by value.
		/// </summary>
		static readonly System.Collections.Generic.Dictionary<Type, string> typeToTypeNameMap = new System.Collections.Generic.Dictionary<Type, string> {
			{ typeof(String), "String" },
			{ typeof(DateTime), "Date" },
			{ typeof(short), "Number (16 bit integer)" },
			{ typeof(int), "Number (32 bit integer)" },
			{ typeof(long), "Number (64 bit integer)" },
			{ typeof(float), "Number (floating-point)" },
			{ typeof(double), "Number (double-precision floating-point)" },
			{ typeof(decimal), "Number (decimal)" },
			{ typeof(bool), "Boolean" },
			{ typeof(Guid), "Guid" },
		};
		public Type PropertyType { get { return typeof(Type); } }
		public Type VirtualPropertyType { get { return typeof(string); } }
		/// <summary>
		/// A listed type gives its display name, so typeof(int) gives "Number (32 bit integer)";
		/// any other type gives its short Name, and null stays null.
		/// </summary>
		public object Convert(object value, object owner) {
			if(value == null) {
				return null;
			}
			var valueType = (Type)value;
			string typeName;
			if(!typeToTypeNameMap.TryGetValue(valueType, out typeName)) {
				return valueType.Name;
			}
			return typeName;
		}
		/// <summary>
		/// A display name from the map is looked up in reverse by linear search; any other text is
		/// resolved with ResolveType.
		/// </summary>
		public object ConvertBack(object value, object owner) {
			if(value == null) {
				return null;
			}
			var typeName = (string)value;
			if(typeToTypeNameMap.ContainsValue(typeName)) {
				return typeToTypeNameMap.First(x => x.Value == typeName).Key;
			}
			return ResolveType(typeName);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}
		/// <summary>
		/// Offers exactly the mapped display names as the grid's choices.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			return new TypeConverter.StandardValuesCollection(typeToTypeNameMap.Values.ToArray());
		}
		/// <summary>
		/// A name Type.GetType cannot resolve, or that makes it throw, yields typeof(object).
		/// </summary>
		static Type ResolveType(string name) {
			try {
				var result = Type.GetType(name);
				return result ?? defaultType;
			} catch {
				return defaultType;
			}
		}
	}
	/// <summary>
	/// The value passes both ways unchanged; ExpandableObjectConverter lets the border's own
	/// properties be edited in the grid.
	/// </summary>
	public class RectangularBorderPropertyConverter : ExpandableObjectConverter, IXRPropertyConverter {
		public Type PropertyType { get { return typeof(DevExpress.XtraCharts.RectangularBorder); } }
		public Type VirtualPropertyType { get { return typeof(DevExpress.XtraCharts.RectangularBorder); } }
		public object Convert(object value, object owner) {
			return value;
		}
		public object ConvertBack(object value, object owner) {
			return value;
		}
	}
	public class ScriptLanguageTypeConverter : DevExpress.Utils.Design.EnumTypeConverter, IXRPropertyConverter {
		public ScriptLanguageTypeConverter()
			: base(typeof(ScriptLanguage)) {
		}
		#region IXRPropertyConverter implementation
		public Type PropertyType { get { return EnumType; } }
		public Type VirtualPropertyType { get { return EnumType; } }
		public object Convert(object value, object owner) {
			return value;
		}
		public object ConvertBack(object value, object owner) {
			return value;
		}
		/// <summary>
		/// Limits the choices to C# and Visual Basic, even if ScriptLanguage defines more members.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			return new StandardValuesCollection(new[] { ScriptLanguage.CSharp, ScriptLanguage.VisualBasic });
		}
		#endregion
	}
	/// <summary>
	/// The shape object passes both ways unchanged and is expanded in the grid.
	/// </summary>
	class ShapePropertyConverter : ExpandableObjectConverter, IXRPropertyConverter {
		public Type PropertyType { get { return typeof(DevExpress.XtraPrinting.Shape.ShapeBase); } }
		public Type VirtualPropertyType { get { return typeof(DevExpress.XtraPrinting.Shape.ShapeBase); } }
		public object Convert(object value, object owner) {
			return value;
		}
		public object ConvertBack(object value, object owner) {
			return value;
		}
	}
	public class XRCollectionPropertyConverter<TOwner, TItem> : TypeConverter, IXRPropertyConverter where TOwner : System.Collections.IList {
		public Type PropertyType { get { return typeof(TOwner); } }
		public Type VirtualPropertyType { get { return typeof(System.Collections.Generic.IList<TItem>); } }
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// As text, any collection shows the shared collection display name rather than its
		/// contents.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string)) {
				return DevExpress.Utils.Design.CollectionTypeConverter.DisplayName;
			} else {
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		/// <summary>
		/// Wraps the owner's list as an IList&lt;TItem&gt; for the grid. The value must be a
		/// TOwner, or the cast throws, and ConvertBack throws NotSupportedException.
		/// </summary>
		public object Convert(object value, object owner) {
			return DevExpress.Mvvm.Native.ListAdapter<TItem>.FromObjectList((TOwner)value);
		}
		public object ConvertBack(object value, object owner) {
			throw new NotSupportedException();
		}
	}
}
