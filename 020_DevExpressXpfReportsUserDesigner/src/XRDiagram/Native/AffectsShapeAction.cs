/*
 * Sets a shape property on report shape items in one transaction; when the new shapes carry
 * angles, each item's angle is set to match. Resets clear only the shape property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraPrinting.Shape;
using DevExpress.XtraPrinting.Shape.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class AffectsShapeAction : ICustomAction {
		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, IEnumerable<object> values,
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent)
		{
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				transaction.SetMultipleItemsPropertyValues(components, property, values, getFinder, getComponent);
				
				// Every value must be a WrappedRotatedShape, or Cast throws when the chain runs.
				// Angles are copied only when every rotated shape has one; otherwise the chain
				// yields null. Example: two shapes with angles 30 and 45 set the angle property to
				// 30 and 45 on the matching items; if either shape lacks an angle, no angle is
				// set.
				var shapeValues = values.Cast<WrappedRotatedShape>().Select(x => x.RotatedShape).If(shape => shape.All(x => x.HasAngle)).With(shape => shape.Select(y => (object)y.Angle));
				if(shapeValues != null) {
					transaction.SetMultipleItemsPropertyValues(components, XRDiagramItemProperties.AngleProperty, shapeValues, getFinder, getComponent);
				}
			});
		}

		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent)
		{
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => transaction.ResetMultipleItemsPropertyValues(components, property, getFinder, getComponent));
		}
	}
}
