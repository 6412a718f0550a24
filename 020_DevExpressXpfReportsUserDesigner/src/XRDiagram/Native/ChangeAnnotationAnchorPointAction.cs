/*
 * Changes an annotation's anchor point and moves its diagram item under whichever element owns the
 * annotation after the change. Each annotation gets one transaction step, which runs
 * SetAnchorPointProperty both to apply and to revert. The value is passed as a deferred function
 * so that the old value can be captured and replayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.Internal;
using System.ComponentModel;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class ChangeAnnotationAnchorPointAction : ICustomAction {
		/// <summary>
		/// Step payload: how to find the annotation, which property to write, and a function
		/// producing the value.
		/// </summary>
		class State {
			internal readonly DiagramItemFinder AnnotationFinder;
			internal readonly PropertyDescriptor Property;
			internal readonly Func<object> Value;

			public State(DiagramItemFinder annotationFinder, PropertyDescriptor property, Func<object> value) {
				AnnotationFinder = annotationFinder;
				Property = property;
				Value = value;
			}
		}

		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values,
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent)
		{
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				var i = 0;
				var valuesArray = values.ToArray();
				// All returned closures share i, so the index advances when a closure is invoked,
				// not when it is created; values pair with annotations in the order the steps run.
				Func<object> getSetPropertyValue() {
					return () => valuesArray[i++];
				}
				foreach(TRoot item in components) {
					var annotationDiagramItem = (IDiagramItem)(object)getComponent(item);
					var annotationFinder = annotationDiagramItem.GetFinder();
					var state = new State(annotationFinder, property, getSetPropertyValue());
					transaction.Execute(state, SetAnchorPointProperty, SetAnchorPointProperty);
				}
			});
		}

		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, System.Func<TRoot, IItemFinder<TRoot>> getFinder,
				System.Func<TRoot, T> getComponent)
		{
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				transaction.ResetMultipleItemsPropertyValues(components, property, getFinder, getComponent);
			});
		}
		
		static State SetAnchorPointProperty(State state) {
			var annotationDiagramItem = (AnnotationDiagramItem)state.AnnotationFinder.FindItem();
			var oldOwner = XRChartElementHelper.GetAnnotationDiagramItemOwner(annotationDiagramItem);
			// Captured before the write so the returned state can restore it.
			Func<object> oldValue = state.Property.GetValue(annotationDiagramItem).StoreValue();
			state.Property.SetValue(annotationDiagramItem, state.Value.Invoke());
			DiagramItem newOwner = XRChartElementHelper.GetAnnotationDiagramItemOwner(annotationDiagramItem);
			XRChartDiagramItem chart = annotationDiagramItem.Chart;
			// The diagram tree is adjusted only when the anchor change moved the annotation to
			// another owner. Example: moving from the chart to another element skips the old-owner
			// block and only adds an item under the new owner.
			if(!ReferenceEquals(oldOwner, newOwner)) {
				int index = ((IAnnotatedComponent)newOwner).Annotations.IndexOf(annotationDiagramItem.XRObject);
				if(!ReferenceEquals(oldOwner, chart)) {
					var chartAnnotationsBase = (IAnnotatedComponent)oldOwner;
					// Each NestedItems edit is bracketed by Lock and Unlock on the owning
					// component's LockableCollection, and each Unlock comes before the next Lock.
					chartAnnotationsBase.LockableCollection.Lock(chartAnnotationsBase.Annotations.Count + 1);
					oldOwner.NestedItems.RemoveAt(oldOwner.NestedItems.IndexOf(annotationDiagramItem));
					chartAnnotationsBase.LockableCollection.Unlock();

					// The item is removed from the chart's list and reinserted at the same index,
					// so its position is unchanged.
					int oldIndex = chart.NestedItems.IndexOf(annotationDiagramItem);
					IAnnotatedComponent chartAnnotations = chart;
					chartAnnotations.LockableCollection.Lock(chartAnnotations.Annotations.Count);
					chart.NestedItems.RemoveAt(oldIndex);
					chartAnnotations.LockableCollection.Unlock();
					chartAnnotations.LockableCollection.Lock(chartAnnotations.Annotations.Count - 1);
					chart.NestedItems.Insert(oldIndex, annotationDiagramItem);
					chartAnnotations.LockableCollection.Unlock();
				}

				var chartAnnotationsBase2 = (IAnnotatedComponent)newOwner;
				// A new diagram item is built from the annotation at the new owner's index and
				// appended only if that owner does not already hold this item.
				if(!newOwner.NestedItems.Contains(annotationDiagramItem)) {
					chartAnnotationsBase2.LockableCollection.Lock(chartAnnotationsBase2.Annotations.Count - 1);
					DiagramItem newAnnotationItem = chart.ItemFactory(chartAnnotationsBase2.Annotations[index]);
					newOwner.NestedItems.Insert(newOwner.NestedItems.Count, newAnnotationItem);
					chartAnnotationsBase2.LockableCollection.Unlock();
				}
			}

			return new State(annotationDiagramItem.GetFinder(), state.Property, oldValue);
		}
	}
}
