/*
 * Defines deferred property changes for diagram items. Each adjustment holds one item, the
 * property descriptor or descriptors to write, and a delegate that yields the target value.
 * HasChanges and Apply each call the delegate again and pass its result through RemoveBias
 * together with the property's current value. So the target is read when they run, not when the
 * adjustment is built. Apply writes the outcome with the item's SetItemProperty inside the
 * caller's transaction. Rect_Angle_Sides is an immutable bundle of a rectangle, an angle and a
 * Sides value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	public sealed class DoubleAdjustment : IAdjustment {
		readonly IDiagramItem item;
		readonly PropertyDescriptor property;
		/// <summary>
		/// Called again on each HasChanges, Apply and ToString call; the result is never cached.
		/// </summary>
		readonly Func<double> value;
		public DoubleAdjustment(IDiagramItem item, PropertyDescriptor property, Func<double> point) {
			this.item = item;
			this.property = property;
			this.value = point;
		}
		bool IAdjustment.HasChanges {
			get {
				var val = (double)property.GetValue(item);
				// There is a change only when RemoveBias, given the current value, returns
				// something different from that value; the cast means the property must hold a
				// double.
				return value().RemoveBias(val) != val;
			}
		}
		IEnumerable<IDiagramItem> IAdjustment.Items { get { yield return item; } }
		void IAdjustment.Apply(ITransaction transaction) {
			item.SetItemProperty(transaction, value().RemoveBias((double)property.GetValue(item)), property);
		}
		public override string ToString() {
			return item + ": /" + value() + "\r\n";
		}
	}
	public sealed class RectAdjustment : IAdjustment {
		readonly IDiagramItem item;
		readonly PropertyDescriptor property;
		readonly Func<Rect> rect;
		public RectAdjustment(IDiagramItem item, PropertyDescriptor property, Func<Rect> rect) {
			this.item = item;
			this.property = property;
			this.rect = rect;
		}
		bool IAdjustment.HasChanges {
			get {
				var val = (Rect)property.GetValue(item);
				return rect().RemoveBias(val) != val;
			}
		}
		/// <summary>
		/// Unlike the sibling adjustments, this is a public member rather than an explicit
		/// interface implementation; it yields only the wrapped item.
		/// </summary>
		public IEnumerable<IDiagramItem> Items { get { yield return item; } }
		void IAdjustment.Apply(ITransaction transaction) {
			item.SetItemProperty(transaction, rect().RemoveBias((Rect)property.GetValue(item)), property);
		}
		public override string ToString() {
			return item + ": " + rect() + "\r\n";
		}
	}
	public class Rect_Angle_Sides {
		public readonly Rect Rect;
		public readonly double Angle;
		public readonly Sides Sides;
		public Rect_Angle_Sides(Rect_Angle rect, Sides sides)
			: this(rect.Rect, rect.Angle, sides) {
		}
		public Rect_Angle_Sides(Rect rect, double angle, Sides sides) {
			// Asserts that the rectangle's location does not satisfy IsNotaPoint.
			DebugAssertHelper.MustBeFalse(rect.Location.IsNotaPoint());
			Rect = rect;
			Angle = angle;
			this.Sides = sides;
		}
		/// <summary>
		/// Builds a new Rect_Angle from the stored fields on every access.
		/// </summary>
		public Rect_Angle Rect_Angle { get { return new Rect_Angle(Rect, Angle); } }
		public override string ToString() {
			return Rect + " /" + Angle + " (" + Sides + ")";
		}
	}
	public sealed class PointAdjustment : IAdjustment {
		readonly IDiagramItem item;
		readonly PropertyDescriptor property;
		readonly Func<Point> point;
		public PointAdjustment(IDiagramItem item, PropertyDescriptor property, Func<Point> point) {
			this.item = item;
			this.property = property;
			this.point = point;
		}
		bool IAdjustment.HasChanges {
			get {
				var val = (Point)property.GetValue(item);
				return point().RemoveBias(val) != val;
			}
		}
		IEnumerable<IDiagramItem> IAdjustment.Items { get { yield return item; } }
		void IAdjustment.Apply(ITransaction transaction) {
			item.SetItemProperty(transaction, point().RemoveBias((Point)property.GetValue(item)), property);
		}
	}
	public sealed class SizeAdjustment : IAdjustment {
		readonly IDiagramItem item;
		/// <summary>
		/// The chosen constructor sets either sizeProperty alone or widthProperty and
		/// heightProperty together; GetSize and Apply choose their path by testing sizeProperty for
		/// null.
		/// </summary>
		readonly PropertyDescriptor sizeProperty, widthProperty, heightProperty;
		readonly Func<Size> size;
		public SizeAdjustment(IDiagramItem item, PropertyDescriptor property, Func<Size> size) {
			this.item = item;
			this.sizeProperty = property;
			this.size = size;
		}
		public SizeAdjustment(IDiagramItem item, PropertyDescriptor widthProperty, PropertyDescriptor heightProperty, Func<Size> size) {
			this.item = item;
			this.widthProperty = widthProperty;
			this.heightProperty = heightProperty;
			this.size = size;
		}
		bool IAdjustment.HasChanges {
			get {
				var val = GetSize();
				return size().RemoveBias(val) != val;
			}
		}
		IEnumerable<IDiagramItem> IAdjustment.Items { get { yield return item; } }
		void IAdjustment.Apply(ITransaction transaction) {
			// Evaluated once so that width and height both come from the same Size.
			var newSize = size().RemoveBias(GetSize());
			if(sizeProperty != null)
				item.SetItemProperty(transaction, newSize, sizeProperty);
			else {
				// The two separate writes go into the same transaction.
				item.SetItemProperty(transaction, newSize.Width, widthProperty);
				item.SetItemProperty(transaction, newSize.Height, heightProperty);
			}
		}
		Size GetSize() {
			if(sizeProperty != null)
				return (Size)sizeProperty.GetValue(item);
			// Both parts are read as double; width 80 and height 40 give Size(80, 40).
			return new Size((double)widthProperty.GetValue(item), (double)heightProperty.GetValue(item));
		}
	}
}
