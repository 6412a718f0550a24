/*
 * Holds the descriptions that a property generator consumes. PropertiesInfo groups an owner's
 * regular, read-only and hidden property descriptors, and all three kinds share the fields of
 * PropertyInfoBase. The descriptors store strings and flags as given and do no validation.
 * GetAllProperties flattens the three groups into one array.
 */
using System;
using System.Linq;

namespace DevExpress.Diagram.Core.Native.Generation {
	public class PropertiesInfo {
		public readonly string OwnerName;
		public readonly string Namespace;
		public readonly PropertyInfo[] Properties;
		public readonly ReadOnlyPropertyInfo[] ReadOnlyProperties;
		public readonly HiddenPropertyInfo[] HiddenProperties;
		/// <summary>
		/// The shorter overloads pass null for any missing group, which the last constructor turns
		/// into an empty array.
		/// </summary>
		public PropertiesInfo(string ownerName, PropertyInfo[] properties) : this(ownerName, properties, null, null) { }
		public PropertiesInfo(string ownerName, PropertyInfo[] properties, ReadOnlyPropertyInfo[] readOnlyProperties) : this(ownerName, properties, readOnlyProperties, null) { }
		public PropertiesInfo(string ownerName, PropertyInfo[] properties, HiddenPropertyInfo[] hiddenProperties) : this(ownerName, properties, null, hiddenProperties) { }
		public PropertiesInfo(string ownerName, PropertyInfo[] properties, ReadOnlyPropertyInfo[] readOnlyProperties, HiddenPropertyInfo[] hiddenProperties) : this(null, ownerName, properties, readOnlyProperties, hiddenProperties) { }
		/// <summary>
		/// Only this constructor sets Namespace; every other overload passes null.
		/// </summary>
		public PropertiesInfo(string @namespace, string ownerName, PropertyInfo[] properties, ReadOnlyPropertyInfo[] readOnlyProperties, HiddenPropertyInfo[] hiddenProperties) {
			this.Namespace = @namespace;
			this.OwnerName = ownerName;
			// Null groups become empty arrays, so callers and GetAllProperties can enumerate every
			// group without null checks.
			this.Properties = properties ?? new PropertyInfo[0];
			this.ReadOnlyProperties = readOnlyProperties ?? new ReadOnlyPropertyInfo[0];
			this.HiddenProperties = hiddenProperties ?? new HiddenPropertyInfo[0];
		}
		public PropertyInfoBase[] GetAllProperties() {
			// Order is regular, then read-only, then hidden. For example, two regular, one
			// read-only and no hidden descriptors give an array of three.
			return this.Properties.Concat<PropertyInfoBase>(this.ReadOnlyProperties).Concat(this.HiddenProperties).ToArray();
		}
	}
	/// <summary>
	/// Shared descriptor data. Browsable is nullable, which keeps an unset value apart from an
	/// explicit true or false.
	/// </summary>
	public class PropertyInfoBase
	{
		public readonly string Name;
		public readonly string Type;
		public readonly string Default;
		public readonly string Changed;
		public readonly string CommonAttributes;
		public readonly bool? Browsable;
		public readonly Generation.PropertyModifier PropertyModifier;
		public readonly Generation.OptionCategory OptionCategory;
		public readonly Generation.Platform Platform;
		public readonly bool GenerateChangedEvent;
		public readonly DiagramCategory? ChangedEventCategory;

		public PropertyInfoBase(string name, string type, string @default, bool? browsable, string commonAttributes, string changed, Generation.PropertyModifier propertyModifier, Generation.OptionCategory optionCategory, Generation.Platform platform, bool generateChangedEvent, DiagramCategory? changedEventCategory) {
			this.Name = name;
			Type = type;
			Default = @default;
			Browsable = browsable;
			CommonAttributes = commonAttributes;
			Changed = changed;
			this.PropertyModifier = propertyModifier;
			this.OptionCategory = optionCategory;
			this.Platform = platform;
			this.GenerateChangedEvent = generateChangedEvent;
			this.ChangedEventCategory = changedEventCategory;
		}
	}
	/// <summary>
	/// Adds coerce and converter strings, per-platform attribute text, a default-value attribute
	/// and an optional category to the shared fields.
	/// </summary>
	public class PropertyInfo : PropertyInfoBase
	{
		public readonly string Coerce;
		public readonly string Converter;
		public readonly string WinAttributes;
		public readonly string DefaultValueAttribute;
		public readonly string WpfAttributes;
		public readonly DiagramCategory? Category;

		public PropertyInfo(string name, string type, string @default, string changed, string coerce, string converter, string winAttributes, string defaultValueAttribute, string wpfAttributes, DiagramCategory? category, bool? browsable, string commonAttributes, Generation.PropertyModifier propertyModifier, Generation.OptionCategory optionCategory, Generation.Platform platform, bool generateChangedEvent, DiagramCategory? changedEventCategory) : base(name, type, @default, browsable, commonAttributes, changed, propertyModifier, optionCategory, platform, generateChangedEvent, changedEventCategory) {
			this.Coerce = coerce;
			this.Converter = converter;
			this.WinAttributes = winAttributes;
			this.DefaultValueAttribute = defaultValueAttribute;
			this.WpfAttributes = wpfAttributes;
			this.Category = category;
		}
	}
	/// <summary>
	/// Adds only a Modifier value to the shared fields.
	/// </summary>
	public class ReadOnlyPropertyInfo : PropertyInfoBase
	{
		public readonly Modifier Modifier;

		public ReadOnlyPropertyInfo(string name, string type, string @default, Modifier modifier, bool? browsable, string commonAttributes, string changed, Generation.PropertyModifier propertyModifier, Generation.OptionCategory optionCategory, Generation.Platform platform, bool generateChangedEvent, DiagramCategory? changedEventCategory) : base(name, type, @default, browsable, commonAttributes, changed, propertyModifier, optionCategory, platform, generateChangedEvent, changedEventCategory) {
			this.Modifier = modifier;
		}
	}
	public class HiddenPropertyInfo : PropertyInfoBase
	{
		public readonly string Value;
		/// <summary>
		/// Fixes most shared fields: no default, changed code or common attributes, Browsable
		/// false, a public modifier and no changed event. Only the name, type, value, option
		/// category and platform vary.
		/// </summary>
		public HiddenPropertyInfo(string name, string value, string type, Generation.OptionCategory optionCategory, Generation.Platform platform) : base(name, type, null, false, null, null, Generation.PropertyModifier.Public, optionCategory, platform, false, null) {
			this.Value = value;
		}
	}
	/// <summary>
	/// Plain triple of type, name and value strings, each stored as given.
	/// </summary>
	public class HiddenPropertyGeneratorData {
		public readonly string PropertyType;
		public readonly string PropertyName;
		public readonly string PropertyValue;
		public HiddenPropertyGeneratorData(string propertyType, string propertyName, string propertyValue) {
			this.PropertyType = propertyType;
			this.PropertyName = propertyName;
			this.PropertyValue = propertyValue;
		}
	}
}
