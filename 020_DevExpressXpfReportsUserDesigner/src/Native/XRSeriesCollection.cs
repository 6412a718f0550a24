/*
 * Presents an XRChart's series as IList<Series> for the designer. Adds and removes go to the
 * chart. The diagram is frozen when the first visible series arrives and unfrozen when the last
 * visible one leaves, and each change ends with a BeginInit/EndInit refresh. While IsBlocked is
 * set, adds and removes leave the chart untouched and only adjust a counter, so Count reports what
 * the list would hold.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Charts.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Design;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class XRSeriesCollection : IList<Series> {
		readonly XRChart chart;
		readonly Action freezeDiagram;
		readonly Action unfreezeDiagram;
		bool isBlocked;
		int addedBlockedElementCount;

		public XRSeriesCollection(XRChart chart, Action freezeDiagram, Action unfreezeDiagram) {
			this.chart = chart;
			this.freezeDiagram = freezeDiagram;
			this.unfreezeDiagram = unfreezeDiagram;
		}

		public bool IsBlocked {
			get { return isBlocked; }
			set {
				isBlocked = value;
				// Blocking seeds the counter with the number of auto-created series, and
				// unblocking sets it to -1, which Count then ignores. Example: with 3 series of
				// which 1 is auto-created, blocking sets the counter to 1 and Count is 2+1=3. One
				// blocked add makes Count 4 while the chart still holds 3.
				addedBlockedElementCount = value ? chart.Series.Cast<Series>().Where(x => x.IsAutoCreated).Count() : -1;
			}
		}

		#region IList<Series>
		Series IList<Series>.this[int index] {
			get { return chart.Series[index]; }
			set { throw new NotSupportedException(); }
		}
		int ICollection<Series>.Count {
			get { return IsBlocked ? chart.Series.Cast<Series>().Where(x => !x.IsAutoCreated).Count() + addedBlockedElementCount : chart.Series.Count; }
		}
		bool ICollection<Series>.IsReadOnly {
			get { return ((IList)chart.Series).IsReadOnly; }
		}
		void ICollection<Series>.Add(Series item) {
			InsertCore(chart.Series.Count, item);
		}
		void ICollection<Series>.Clear() {
			chart.Series.Clear();
		}
		bool ICollection<Series>.Contains(Series item) {
			return chart.Series.Contains(item);
		}
		void ICollection<Series>.CopyTo(Series[] array, int arrayIndex) {
			// Copies chart.Series.Count items, not the blocked Count.
			int count = chart.Series.Count;
			for(int i = 0, j = arrayIndex; i < count; i++, j++)
				array[j] = ((IList<Series>)this)[i];
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return chart.Series.GetEnumerator();
		}
		IEnumerator<Series> IEnumerable<Series>.GetEnumerator() {
			return (IEnumerator<Series>)chart.Series.GetEnumerator();
		}
		int IList<Series>.IndexOf(Series item) {
			return chart.Series.IndexOf(item);
		}
		void IList<Series>.Insert(int index, Series item) {
			InsertCore(index, item);
			if(IsBlocked)
				chart.Series.Contains(item);
		}
		bool ICollection<Series>.Remove(Series item) {
			RemoveCore(item);
			return true;
		}
		void IList<Series>.RemoveAt(int index) {
			RemoveCore(chart.Series[index]);
		}
		#endregion

		#region helpers
		void InsertCore(int index, Series item) {
			if(IsBlocked) {
				addedBlockedElementCount++;
				return;
			}
			// Checked before inserting: the diagram is frozen only when a visible item enters a
			// chart that has no visible series.
			if(((IEnumerable<ISeries>)chart.Series).Count(x => x.Visible) == 0 && item.Visible)
				freezeDiagram();
			ChartDesignHelper.InitializeDefaultGanttScaleType(item);
			chart.Series.Insert(index, item);
			UpdateChart();
		}
		void RemoveCore(Series item) {
			if(IsBlocked) {
				addedBlockedElementCount--;
				return;
			}
			chart.Series.Remove(item);
			// Checked after removing, so removing the last visible series unfreezes the diagram.
			if(((IEnumerable<ISeries>)chart.Series).Count(x => x.Visible) == 0 && item.Visible)
				unfreezeDiagram();
			UpdateChart();
		}

		void UpdateChart() {
			chart.BeginInit();
			chart.EndInit();
		}
		#endregion
	}
}
