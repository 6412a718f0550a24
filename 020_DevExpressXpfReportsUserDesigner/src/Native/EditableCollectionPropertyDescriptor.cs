/*
 * Wraps a property descriptor so that the property uses the collection editor and is left out of
 * automatic field generation. It does this by adding UseCollectionEditorAttribute and a
 * DisplayAttribute with AutoGenerateField false to the base attributes on every read.
 */
using DevExpress.Diagram.Core.Native;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class EditableCollectionPropertyDescriptor : PropertyDescriptorWrapper {
		public EditableCollectionPropertyDescriptor(PropertyDescriptor baseDescriptor) : base(baseDescriptor, true) { }
		public override AttributeCollection Attributes {
			get {
				return GetAttributes();
			}
		}
		protected AttributeCollection GetAttributes() {
			var attributes = AttributeCollection.FromExisting(base.Attributes,
				new UseCollectionEditorAttribute(),
				new DisplayAttribute() { AutoGenerateField = false });
			return attributes;
		}
	}
}
