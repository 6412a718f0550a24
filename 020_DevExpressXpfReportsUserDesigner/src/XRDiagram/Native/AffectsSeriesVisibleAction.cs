/*
 * Sets a property on chart series items as undoable steps and keeps the indices of items under
 * each series' chart intact around the change. Each series gets its own transaction step, which
 * uses SetProperty both to apply and to revert, because every run returns the state that reverses
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class AffectsSeriesVisibleAction : ICustomAction {
		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, IEnumerable<object> values, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				var i = 0;
				var valuesArray = values.ToArray();
				foreach(TRoot item in components) {
					var series = (ChartSeriesBaseDiagramItem)(object)getComponent(item); 
					XRChartDiagramItem chartDiagramItem = series.Chart;
					// The map starts null, so the first run restores nothing; the chart is tracked
					// by finder as the owner whose indices are saved.
					var setPropertyState = new SetPropertyState(valuesArray[i++], null, series.GetFinder(), property, chartDiagramItem.GetFinder());
					transaction.Execute(setPropertyState, SetProperty, SetProperty);
				}
			});
		}

		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => PropertyActions.ResetMultipleItemsPropertyValues(transaction, components, property, getFinder, getComponent));
				}

		/// <summary>
		/// Finds the series and chart again through their finders on each run, saves the chart's
		/// indices, writes the value, then re-applies the incoming map. Example: the first run
		/// saves map M0 and returns it with the old value; the undo run writes the old value,
		/// restores M0 and returns a fresh map.
		/// </summary>
		private static SetPropertyState SetProperty(SetPropertyState state) {
			IDiagramItem item = state.Finder.FindItem();
			object oldValue = state.Property.GetValue(item);
			IDiagramItem owner = state.Owner.FindItem();
			IDictionary<DiagramItemFinderPath, IList<int>> map = DiagramItemIndicesHelper.Store(owner);
			state.Property.SetValue(item, state.Value);
			state.Map.Do(m => DiagramItemIndicesHelper.Restore(owner, m));
			return new SetPropertyState(oldValue, map, item.GetFinder(), state.Property, state.Owner);
		}

		/// <summary>
		/// Payload for one step: the value to write, the indices to restore afterwards, and finders
		/// for the series and its owning chart.
		/// </summary>
		private sealed class SetPropertyState {
			public readonly object Value;
			public readonly IDictionary<DiagramItemFinderPath, IList<int>> Map;
			public readonly DiagramItemFinder Finder;
			public readonly System.ComponentModel.PropertyDescriptor Property;
			public readonly DiagramItemFinder Owner;
			
			public SetPropertyState(object value, IDictionary<DiagramItemFinderPath, IList<int>> map, DiagramItemFinder finder, System.ComponentModel.PropertyDescriptor property, DiagramItemFinder owner) {
				Value = value;
				Map = map;
				Finder = finder;
				Property = property;
				Owner = owner;
			}
		}
	}
}
