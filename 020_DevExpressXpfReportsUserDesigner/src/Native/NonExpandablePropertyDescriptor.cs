/*
 * Proxies a property of an XRObjectDiagramItem's XRObject so that it shows as a single value that
 * cannot be expanded. Its converter wrapper reports no sub-properties, and its attributes add a
 * DisplayAttribute with AutoGenerateField false plus anything a subclass returns from
 * GetAdditionalAttributes. Equality and the hash code also use Name, so two descriptors over the
 * same base property but with different names stay distinct. AnnotationItemPropertyDescriptor
 * supplies its own name for exactly this.
 */
using static DevExpress.Diagram.Core.Native.ProxyPropertyDescriptor;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	class NonExpandablePropertyDescriptor<T> : ProxyPropertyDescriptorCore<T> where T : XRObjectDiagramItem {
		public NonExpandablePropertyDescriptor(PropertyDescriptor property) : base(property, x => x.XRObject) {
		}
		/// <summary>
		/// A new wrapper is built around the base converter on each read.
		/// </summary>
		public override TypeConverter Converter => new NonExpandableConverterWrapper(base.Converter);
		public override AttributeCollection Attributes => GetAttributes();
		AttributeCollection GetAttributes() {
			var attributes = Enumerable.Empty<Attribute>()
				.Concat(new DisplayAttribute {
					AutoGenerateField = false
				}.Yield())
				.Concat(GetAdditionalAttributes())
				.ToArray() ;
			var result = AttributeCollection.FromExisting(base.Attributes, attributes);
			return result;
		}
		protected virtual IEnumerable<Attribute> GetAdditionalAttributes() {
			return Enumerable.Empty<Attribute>();
		}
		public override bool Equals(object obj) {
			var other = obj as NonExpandablePropertyDescriptor<T>;
			if(other == null) {
				return false;
			}
			// Name is virtual, so a subclass's overridden name takes part both here and in
			// GetHashCode.
			return base.Equals(obj) && Name.Equals(other.Name);
		}
		public override int GetHashCode() {
			return base.GetHashCode() ^ Name.GetHashCode();
		}
		class NonExpandableConverterWrapper : DevExpress.Diagram.Core.Native.TypeConverterWrapper {
			public NonExpandableConverterWrapper(TypeConverter typeConverter) {
				this.typeConverter = typeConverter;
			}
			readonly TypeConverter typeConverter;
			protected override TypeConverter BaseConverter => typeConverter;
			public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
				return false;
			}
			/// <summary>
			/// The context is handed through unchanged rather than wrapped.
			/// </summary>
			protected override ITypeDescriptorContext GetWrapperContext(ITypeDescriptorContext context) {
				return context;
			}
		}
	}
	class AnnotationItemPropertyDescriptor : NonExpandablePropertyDescriptor<AnnotationDiagramItem> {
		public AnnotationItemPropertyDescriptor(string name, PropertyDescriptor property)
			: base(property) {
			// The name given here replaces the base property's name. For example, two annotation
			// descriptors built from the same property with different names compare as unequal.
			this.name = name;
		}
		readonly string name;
		public override string Name => name;
	}
}
