/*
 * Edits a subreport's parameter bindings and offers a Sync command that reconciles them with the
 * parameters of the subreport's report source. When the edit value changes, the subreport is read
 * from the main component of the properties provider, and a report container is created for it.
 * The container's second item is the report that Sync and CanSync inspect. When its third item is
 * true, that report is disposed on Unloaded.
 */
using System;
using System.Collections.Generic;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class ParameterBindingCollectionUITypeEditor : ReportDesignerSingleSelectionCollectionEditor {
		static ParameterBindingCollectionUITypeEditor() {
			DependencyPropertyRegistrator<ParameterBindingCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		readonly System.Windows.Input.ICommand syncCommand;
		XRSubreport subreport;
		/// <summary>
		/// Item3 decides whether the report in Item2 is disposed when the editor unloads.
		/// </summary>
		Tuple<XRSubreport, XtraReport, bool> reportContainer;
		public ParameterBindingCollectionUITypeEditor() {
			syncCommand = DelegateCommandFactory.Create(Sync, CanSync);
			Unloaded += (s, e) => {
				if (reportContainer != null && reportContainer.Item3)
					reportContainer.Item2.Dispose();
				reportContainer = null;
			};
		}
		public System.Windows.Input.ICommand SyncCommand { get { return syncCommand; } }
		public override object CreateItem() {
			return new ParameterBinding();
		}
		protected override void OnEditValueChanged() {
			base.OnEditValueChanged();
			subreport = GetSubreport();
			reportContainer = subreport.CreateReportContainer();
		}
		/// <summary>
		/// Bindings with no matching parameter are removed first. Each one is matched to its editor
		/// item by reference, selected, and removed with RemoveItem. Bindings for parameters that
		/// have none are then added.
		/// </summary>
		void Sync() {
			XtraReport report = GetReportSource(subreport);
			if (report == null)
				return;
			var helper = new ParameterBindingHelper(report.Parameters, subreport.ParameterBindings);
			IEnumerable<IMultiModel> items = controller.GetCollectionEditorItems();
			foreach (ParameterBinding binding in helper.GetOddBindings()) {
				foreach (IMultiModel item in items) {
					if ((object)binding == SelectionModelHelper<IDiagramItem, ParameterBinding>.GetUnderlyingItem(item)) {
						SelectedItem = item;
						RemoveItem();
						break;
					}
				}
			}
			foreach (ParameterBinding binding in helper.GetMissedBindings()) {
				AddItem(binding);
			}
		}
		bool CanSync() {
			XtraReport report = GetReportSource(subreport);
			if (report == null)
				return false;
			var helper = new ParameterBindingHelper(report.Parameters, subreport.ParameterBindings);
			// Enabled only when there is at least one binding to remove or one to add.
			return helper.GetOddBindings().Length > 0 || helper.GetMissedBindings().Length > 0;
		}
		XRSubreport GetSubreport() {
			var provider = (PropertiesProvider<IDiagramItem, ParameterBindingCollection>)EditValue.PropertiesProvider;
			var item = (Xpf.Reports.UserDesigner.XRDiagram.XRSubreportDiagramItem)provider.MainComponent;
			return item.XRObject;
		}
		XtraReport GetReportSource(XRSubreport subreport) {
			// Re-creates the container when it was cleared, for example by Unloaded, as long as a
			// subreport is known.
			if (reportContainer == null && subreport != null)
				reportContainer = subreport.CreateReportContainer();
			if (reportContainer == null)
				return null;
			return reportContainer.Item2;
		}
	}
}
