/*
 * Builds the descriptor tables for diagram control properties: the layout options, the data
 * binding and org chart behavior properties, and the helpers that produce each PropertyInfo or
 * ReadOnlyPropertyInfo entry. Each entry names a member through a lambda such as x => x.KeyMember.
 * The generic builders turn that lambda into the member's name, and reflection on the interface
 * fills in what the table leaves out. The default and DefaultValue attribute text come from the
 * member's DefaultValueAttribute, and its DiagramCategoryAttribute supplies the category.
 * Defaults, change handlers and attributes are kept as C# source text in strings such as
 * "Refresh()" or "DiagramLayoutKind.Tree", not as live values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using DevExpress.Internal;
using System.Collections;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.TypeConverters;

namespace DevExpress.Diagram.Core.Native.Generation {
	public static partial class CommonProperties {
		/// <summary>
		/// Returns 17 entries: six TreeLayout, three SugiyamaLayout, five TipOverTreeLayout and
		/// three CircularLayout options, all under DiagramCategory.Layout. No entry gives a
		/// default, so each default comes from the DefaultValueAttribute on the IDiagramControl
		/// member, if present. updatePropertyName is passed to every entry, so a caller can rename
		/// each one from its member name and OptionCategory; reflection still uses the original
		/// member name.
		/// </summary>
		static PropertyInfo[] CreateDiagramControlLayoutPropertyInfos(Func<string, OptionCategory, string> updatePropertyName = null) {
			return new PropertyInfo[] {
				Property<IDiagramControl, double>(x => x.TreeLayoutHorizontalSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.TreeLayoutVerticalSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, LayoutDirection>(x => x.TreeLayoutDirection, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, Alignment>(x => x.TreeLayoutAlignment, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, bool>(x => x.TreeLayoutIsCompact, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, SplitToConnectedComponentsMode>(x => x.TreeLayoutSplitMode, category: DiagramCategory.Layout, optionCategory: OptionCategory.TreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.SugiyamaLayoutColumnSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.SugiyamaLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.SugiyamaLayoutLayerSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.SugiyamaLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, LayoutDirection>(x => x.SugiyamaLayoutDirection, category: DiagramCategory.Layout, optionCategory: OptionCategory.SugiyamaLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, TipOverDirection>(x => x.TipOverTreeLayoutDirection, category: DiagramCategory.Layout, optionCategory: OptionCategory.TipOverTreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, TipOverOffsetMode>(x => x.TipOverTreeLayoutOffsetMode, category: DiagramCategory.Layout, optionCategory: OptionCategory.TipOverTreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl,double>(x => x.TipOverTreeLayoutOffset, category: DiagramCategory.Layout, optionCategory: OptionCategory.TipOverTreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.TipOverTreeLayoutVerticalSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.TipOverTreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, SplitToConnectedComponentsMode>(x => x.TipOverTreeLayoutSplitMode, category: DiagramCategory.Layout, optionCategory: OptionCategory.TipOverTreeLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.CircularLayoutNodesSpacing, category: DiagramCategory.Layout, optionCategory: OptionCategory.CircularLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, CircularLayoutOrder>(x => x.CircularLayoutOrder, category: DiagramCategory.Layout, optionCategory: OptionCategory.CircularLayout, updatePropertyName: updatePropertyName),
				Property<IDiagramControl, double>(x => x.CircularLayoutStartAngle, category: DiagramCategory.Layout, optionCategory: OptionCategory.CircularLayout, updatePropertyName: updatePropertyName),
			};
		}
		/// <summary>
		/// Shared properties of the data binding behaviors. ItemsSource exists only for WPF, and
		/// DataSource, read from IOrgChartBehaviorWin, exists only for Win. Both call
		/// controller.OnItemsSourceChanged(), while the other properties just call Refresh().
		/// CanRefresh is read-only, hidden from the designer, and raises a change event in the
		/// PropertyChanged category.
		/// </summary>
		public static PropertiesInfo CreateDiagramDataBindingBehaviorBaseProperties(string className){
			return new PropertiesInfo(
				ownerName: className,
				properties: new PropertyInfo[] {
					Property<IDataBindingBehaviorBase,string>(x => x.KeyMember, 
						winAttributes: "TypeConverter(typeof(OrgChartBehaviorDataMemberConverter))", 
						wpfAttributes: "TypeConverter(typeof(OrgChartBehaviorDataMemberConverter))", 
						category: DiagramCategory.Data,
						@default: "null",
						changed: "Refresh()"),
					Property<IDataBindingBehaviorBase,IEnumerable>(x => x.ItemsSource, 
						platform: Platform.WPF,
						category: DiagramCategory.Data, 
						changed: "controller.OnItemsSourceChanged()"),
					Property<IOrgChartBehaviorWin, IEnumerable>(x => x.DataSource, 
						platform: Platform.Win, 
						category: DiagramCategory.Data,
						winAttributes: "AttributeProvider(typeof(IListSource))", 
						@default: "null",
						changed: "controller.OnItemsSourceChanged()"),
					Property<IDataBindingBehaviorBase,bool>(x => x.ClearExistingItems, 
						category: DiagramCategory.Behavior,
						@default: "true",
						changed: "Refresh()"),
					Property<IDataBindingBehaviorBase, ConnectorsZOrder>(x => x.ConnectorsZOrder,
						category: DiagramCategory.Behavior, 
						@default: "default(ConnectorsZOrder)",
						changed: "Refresh()"),
				},
				readOnlyProperties: new ReadOnlyPropertyInfo[] {
					ReadOnlyProperty<IDataBindingBehaviorBase,bool>(x => x.CanRefresh, 
						browsable: false, 
						generateChangedEvent: true,
						changedEventCategory: DiagramCategory.PropertyChanged),
				}
			);
		}
		/// <summary>
		/// Org chart behavior properties. Every change calls Refresh(), and LayoutKind defaults to
		/// Tree. ChildrenSelector has no category and is hidden from the designer.
		/// </summary>
		public static PropertiesInfo CreateDiagramOrgChartBehaviorProperties(string className){
			return new PropertiesInfo(
				ownerName: className,
				properties: new PropertyInfo[] {
				    Property<IOrgChartBehavior,string>(x => x.ChildrenPath, 
						category: DiagramCategory.Data, 
						@default: "null",
						changed: "Refresh()"),
				    Property<IOrgChartBehavior,IChildrenSelector>(x => x.ChildrenSelector, 
						@default: "null",
						changed: "Refresh()",
						browsable: false),
					Property<IOrgChartBehavior,string>(x => x.ParentMember, 
						winAttributes: "TypeConverter(typeof(OrgChartBehaviorDataMemberConverter))", 
						wpfAttributes: "TypeConverter(typeof(OrgChartBehaviorDataMemberConverter))", 
						category: DiagramCategory.Data,
						@default: "null",
						changed: "Refresh()"),
					Property<IOrgChartBehavior,DiagramLayoutKind>(x => x.LayoutKind, 
						category: DiagramCategory.Layout,
						@default: "DiagramLayoutKind.Tree",
						changed: "Refresh()"),
				}
			);
		}
		/// <summary>
		/// Properties of the general data binding behavior, which adds connector members to the
		/// shared set. LayoutKind defaults to Sugiyama here rather than Tree. A new
		/// ConnectorsSource goes to controller.OnConnectorsSourceChanged() instead of Refresh().
		/// </summary>
		public static PropertiesInfo CreateDiagramDataBindingBehaviorProperties(string className){
			return new PropertiesInfo(
				ownerName: className,
				properties: new PropertyInfo[] {
				    Property<IDataBindingBehavior,string>(x => x.ConnectorFromMember, 
						category: DiagramCategory.Data,
						@default: "null",
						changed: "Refresh()"),
				    Property<IDataBindingBehavior,string>(x => x.ConnectorToMember, 
						category: DiagramCategory.Data,
						@default: "null",
						changed: "Refresh()"),
				    Property<IDataBindingBehavior,IEnumerable>(x => x.ConnectorsSource, 
						category: DiagramCategory.Data, 
						changed: "controller.OnConnectorsSourceChanged()"),
				    Property<IDataBindingBehavior,DiagramLayoutKind>(x => x.LayoutKind, 
						category: DiagramCategory.Layout,
						@default: "DiagramLayoutKind.Sugiyama",
						changed: "Refresh()"),
				}
			);
		}
		#region PropertiesInfo creators
		/// <summary>
		/// Main builder behind the tables. It resolves aliases, reads the member by name through
		/// reflection, fills in missing defaults and category, applies any rename, and then hands
		/// plain strings to the string-based Property overload. For browsable, an alias of
		/// hideFromDesigner: true gives false, and leaving both unset keeps it null.
		/// </summary>
		static PropertyInfo Property<T, TProperty>(Expression<Func<T, TProperty>> property,string @default = null, string changed = null, string coerce = null, string converter = null, string winAttributes = null, string defaultValueAttribute = null, string wpfAttributes = null, DiagramCategory? category = null, bool? browsable = null, string commonAttributes = null, PropertyModifier propertyModifier = PropertyModifier.Public, OptionCategory optionCategory = OptionCategory.Default, bool generateChangedEvent = false, DiagramCategory? changedEventCategory = null, Platform platform = Platform.All, Func<string, OptionCategory,string> updatePropertyName = null,
			string onValueChanged = null, string defaultValue = null, bool? hideFromDesigner = null, DiagramCategory? dataCategory = null, string TypeConverter = null, DiagramCategory? Category = null, string CoerceValue = null, Platform? Platform = null, PropertyModifier? Modifier = null, OptionCategory? DesignerSerializationAction = null, string Action = null, bool AffectsRender = false, DiagramCategory? NotifyModel = null, bool CalculateDefaultValue = true, string Getter = null){
			// The tables name some options under other names; those are taken as the options they stand for.
			changed = changed ?? onValueChanged; @default = @default ?? defaultValue; browsable = browsable ?? !hideFromDesigner; category = category ?? dataCategory ?? Category;
			// For platform, modifier and option category the alias wins when both are given. The
			// reason is that the main parameters are non-nullable with defaults, so they cannot
			// show that they were left unset.
			converter = converter ?? TypeConverter; coerce = coerce ?? CoerceValue; platform = Platform ?? platform; propertyModifier = Modifier ?? propertyModifier;
			optionCategory = DesignerSerializationAction ?? optionCategory; commonAttributes = commonAttributes ?? Action; changedEventCategory = changedEventCategory ?? NotifyModel;
			// The lambda body must be a plain member access, as in x => x.TreeLayoutDirection. Any
			// other body, such as a conversion or a method call, fails this cast at run time.
			string name = ((MemberExpression)property.Body).Member.Name;
			Type type = typeof(TProperty);
			// GetProperty on an interface does not search the interfaces it extends, so the member
			// is expected to be declared on T itself. A null result would make the attribute
			// lookups below throw, because Attribute.GetCustomAttribute rejects a null element.
			var propertyInfo = typeof(T).GetProperty(name);
			// A default given in the table is kept. Only when it is absent is the text derived
			// from the DefaultValueAttribute, and passing CalculateDefaultValue: false skips the
			// derivation entirely.
			if(CalculateDefaultValue) {
				@default = @default ?? GetCustomDefaultValue(propertyInfo, type);
				defaultValueAttribute = defaultValueAttribute ?? GetCustomDefaultValueAttribute(propertyInfo, type);
			}
			// Used only as a fallback: a category passed in, or given by an alias, takes
			// precedence over this attribute value.
			var diagramCategoryAttributeValue = GetDiagramCategoryAttributeValue(propertyInfo);
			// Only the emitted name changes. For example, with no updatePropertyName the entry for
			// x => x.KeyMember is named "KeyMember".
			var propName = updatePropertyName == null ? name : updatePropertyName(name, optionCategory);
			return Property(propName, GetTypeDisplayName(type), @default, changed, coerce, converter, winAttributes, defaultValueAttribute, wpfAttributes, category ?? diagramCategoryAttributeValue, browsable, commonAttributes, propertyModifier, optionCategory, generateChangedEvent, changedEventCategory, platform);
		}
		/// <summary>
		/// Returns null when the member has no DiagramCategoryAttribute, so the entry is left
		/// without a category unless the table supplies one.
		/// </summary>
		static DiagramCategory? GetDiagramCategoryAttributeValue(System.Reflection.PropertyInfo property) {
			var attribute = Attribute.GetCustomAttribute(property, typeof(DiagramCategoryAttribute)) as DiagramCategoryAttribute;
			if(attribute == null)
				return null;
			return attribute.CategoryId;
		}
		/// <summary>
		/// Fixed "Content" string property with default "null" in the Common category. It always
		/// raises a change event in DiagramPropertyChanged, and only the change handler varies.
		/// </summary>
		static PropertyInfo ContentProperty(string changed = null) {
			return Property("Content", "string", "null", changed, category: DiagramCategory.Common, generateChangedEvent: true, changedEventCategory: DiagramCategory.DiagramPropertyChanged);
		}
		/// <summary>
		/// Recursive readable type name built from Type.Name. For example, Dictionary&lt;string,
		/// List&lt;int&gt;&gt; has the name "Dictionary`2". Cutting at the backtick gives
		/// "Dictionary", and the arguments become "String" and "List&lt;Int32&gt;", joined through
		/// ConcatStringsWithDelimiter with ",". Non-generic types such as double give plain
		/// "Double".
		/// </summary>
		static string GetTypeDisplayName(Type type){
			if(!type.IsGenericType)
				return type.Name;
			var typeName = type.Name.Substring(0, type.Name.IndexOf("`"));
			var genericArgsString = type.GetGenericArguments().Select(x=> GetTypeDisplayName(x)).ConcatStringsWithDelimiter(",");
			return typeName + "<" + genericArgsString + ">";
		}
		/// <summary>
		/// Shared path for both default strings. It returns null when the member has no
		/// DefaultValueAttribute and "null" when the attribute holds null, and only otherwise calls
		/// formatString. The value is first turned into invariant text by the type's converter, so
		/// numbers never pick up a culture's decimal comma.
		/// </summary>
		static string GetDefaultValueAttributeString(System.Reflection.PropertyInfo property, Type propertyType, Func<TypeConverter, string, string> formatString){
			var attribute = GetDefaultValueAttribute(property);
			if(attribute != null){
				var converter = TypeDescriptor.GetConverter(propertyType);
				if(attribute.Value == null)
					return "null";
				var defaultValueString = converter.ConvertToInvariantString(attribute.Value);
				return formatString(converter, defaultValueString);
			}
			return null;
		}
		/// <summary>
		/// The as cast yields null rather than throwing when the attribute is missing.
		/// </summary>
		static DefaultValueAttribute GetDefaultValueAttribute(System.Reflection.PropertyInfo property) {
			return Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute)) as DefaultValueAttribute;
		}
		/// <summary>
		/// Turns the attribute value into C# source for the default, choosing by converter. Enums
		/// give TypeName.Member, and booleans give lowercase "true" or "false". A double holding 20
		/// gives "(Double)(20)". Any other converter type raises NotImplementedException.
		/// </summary>
		static string GetCustomDefaultValue(System.Reflection.PropertyInfo property, Type propertyType) {
			return GetDefaultValueAttributeString(property, propertyType, (converter, defaultValueString)=> {
				// Nullable types are checked after enums and booleans. Their converter is a
				// NullableConverter, not an EnumConverter or BooleanConverter, so a bool? member
				// reaches the Nullable branch and yields "default(Boolean?)".
				if(converter is EnumConverter)
					return String.Format("{0}.{1}", propertyType.Name, defaultValueString);
				if(converter is BooleanConverter)
					return defaultValueString == bool.TrueString ? "true" : "false";
				if(propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
					return "default(" + propertyType.GetGenericArguments().Single().Name + "?)";
				if(converter is BaseNumberConverter)
					return String.Format("({0})({1})", propertyType.Name, defaultValueString);
				// These types are rebuilt from their invariant text as constructor arguments, in
				// the form new TypeName(text).
				if(converter is PointConverter || converter is SizeConverter || converter is ThicknessInfoConverter)
					return String.Format("new {0}({1})", propertyType.Name, defaultValueString);
				throw new NotImplementedException();
			});
		}
		/// <summary>
		/// Produces the arguments for a DefaultValue(Type, string) attribute. For example, a double
		/// whose attribute holds 20 gives typeof(Double), "20". Unlike GetCustomDefaultValue, it
		/// accepts any converter.
		/// </summary>
		static string GetCustomDefaultValueAttribute(System.Reflection.PropertyInfo property, Type propertyType) {
			return GetDefaultValueAttributeString(property, propertyType, (_converter, defaultValueString) => {
				return String.Format("typeof({0}), \"{1}\"", GetTypeDisplayName(propertyType), defaultValueString);
			});
		}
		/// <summary>
		/// Lowest-level builder that creates the PropertyInfo from strings; unlike the generic
		/// builder, it does no reflection. Only onValueChanged and DesignerSerializationAction are
		/// resolved as aliases here.
		/// </summary>
		static PropertyInfo Property(string name, string type, string @default = null, string changed = null, string coerce = null, string converter = null, string winAttributes = null, string defaultValueAttribute = null, string wpfAttributes = null, DiagramCategory? category = null, bool? browsable = null, string commonAttributes = null, PropertyModifier propertyModifier = PropertyModifier.Public, OptionCategory optionCategory = OptionCategory.Default, bool generateChangedEvent = false, DiagramCategory? changedEventCategory = null, Platform platform = Platform.All,
			string onValueChanged = null, string Getter = null, OptionCategory? DesignerSerializationAction = null, bool CalculateDefaultValue = true) {
			changed = changed ?? onValueChanged; optionCategory = DesignerSerializationAction ?? optionCategory;
			return new PropertyInfo(name, type, @default, changed, coerce, converter, winAttributes, defaultValueAttribute, wpfAttributes, category, browsable, commonAttributes, propertyModifier, optionCategory, platform, generateChangedEvent, changedEventCategory);
		}
		/// <summary>
		/// String-based read-only builder. emitChanged is ORed into generateChangedEvent, so either
		/// flag turns the event on, and the other aliases only fill in values that were left unset.
		/// </summary>
		static ReadOnlyPropertyInfo ReadOnlyProperty(string name, string type, Modifier modifier = Modifier.Private, string @default = null, bool? browsable = null, string commonAttributes = null, string changed = null, PropertyModifier propertyModifier = PropertyModifier.Public, OptionCategory optionCategory = OptionCategory.Default, bool generateChangedEvent = false, DiagramCategory? changedEventCategory = null, Platform platform = Platform.All,
			bool emitChanged = false, DiagramCategory? diagramCategory = null, string onChanged = null, string defaultValue = null, OptionCategory? DesignerSerializationAction = null, bool CalculateDefaultValue = true) {
			generateChangedEvent |= emitChanged; changedEventCategory = changedEventCategory ?? diagramCategory; changed = changed ?? onChanged; @default = @default ?? defaultValue; optionCategory = DesignerSerializationAction ?? optionCategory;
			return new ReadOnlyPropertyInfo(name, type, @default, modifier,browsable, commonAttributes, changed, propertyModifier, optionCategory, platform, generateChangedEvent, changedEventCategory);
		}
		static ReadOnlyPropertyInfo ReadOnlyProperty<T, TProperty>(Expression<Func<T, TProperty>> property, Modifier modifier = Modifier.Private, string @default = null, bool? browsable = null, string commonAttributes = null, string changed = null, PropertyModifier propertyModifier = PropertyModifier.Public, OptionCategory optionCategory = OptionCategory.Default, bool generateChangedEvent = false, DiagramCategory? changedEventCategory = null, Platform platform = Platform.All,
			Platform? Platform = null, OptionCategory? DesignerSerializationAction = null, string Attributes = null, string DefaultValue = null, bool CalculateDefaultValue = true) {
			platform = Platform ?? platform; optionCategory = DesignerSerializationAction ?? optionCategory; commonAttributes = commonAttributes ?? Attributes; @default = @default ?? DefaultValue;
			string name = ((MemberExpression)property.Body).Member.Name;
			string type = GetTypeDisplayName(typeof(TProperty));
			return new ReadOnlyPropertyInfo(name, type, @default, modifier, browsable, commonAttributes, changed, propertyModifier, optionCategory, platform, generateChangedEvent, changedEventCategory);
		}
		/// <summary>
		/// Wraps a fixed name, value text and type into a HiddenPropertyInfo, without any
		/// reflection or alias handling.
		/// </summary>
		static HiddenPropertyInfo HiddenProperty(string name, string value, string type, OptionCategory optionCategory = OptionCategory.Default, Platform platform = Platform.All) {
			return new HiddenPropertyInfo(name, value, type, optionCategory, platform);
		}
		#endregion
	}
}
