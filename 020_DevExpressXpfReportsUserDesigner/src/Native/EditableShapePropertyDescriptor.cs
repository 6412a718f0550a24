/*
 * Presents a shape property under the name EditableShape with the type WrappedRotatedShape. Reads
 * wrap the stored ShapeBase, and writes unwrap the Shape from the wrapper's RotatedShape before
 * storing it. Its attributes keep it out of automatic field generation and attach
 * AffectsShapeAction as a custom action.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.XtraPrinting.Shape;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	class EditableShapePropertyDescriptor : PropertyDescriptorWrapper {
		public EditableShapePropertyDescriptor(PropertyDescriptor baseDescriptor) : base(baseDescriptor, false) { }
		public override string Name { 
			get {
				return "EditableShape";
			}
		}
		public override Type PropertyType => typeof(WrappedRotatedShape);
		public override AttributeCollection Attributes {
			get {
				return GetAttributes();
			}
		}
		public override void SetValue(object component, object value) {
			// The value must be a WrappedRotatedShape, because the cast throws for any other type.
			var rotatedShape = (WrappedRotatedShape)value;
			base.SetValue(component, rotatedShape.RotatedShape.Shape);
		}
		public override object GetValue(object component) {
			var shape = (ShapeBase)base.GetValue(component);
			return new WrappedRotatedShape(shape);
		}
		AttributeCollection GetAttributes() {
			var attributes = AttributeCollection.FromExisting(base.Attributes,
				new DisplayAttribute() { AutoGenerateField = false }
				, new CustomActionAttribute(typeof(AffectsShapeAction)));
			return attributes;
		}
	}
}
