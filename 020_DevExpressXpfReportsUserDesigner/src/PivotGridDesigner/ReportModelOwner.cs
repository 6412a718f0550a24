/*
 * A minimal IReportModelOwner for the pivot grid designer that supplies model registries and
 * ignores requests to open subreports, run the wizard or show properties.
 */
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.PivotGridDesigner {
	internal sealed class ReportModelOwner : IReportModelOwner {
		private IEnumerable<IModelRegistry> modelRegistries;
		/// <summary>
		/// The registry sequence, built from a new StandardModelsRegistry, is created on first
		/// access and then reused.
		/// </summary>
		IEnumerable<IModelRegistry> IReportModelOwner.ModelRegistries { get { return modelRegistries ?? (modelRegistries = new StandardModelsRegistry().Yield()); } }
		void IReportModelOwner.OpenSubreport(XRSubreportDiagramItem subreportDiagramItem) { }
		void IReportModelOwner.RunWizard() { }
		void IReportModelOwner.ShowProperties() { }
	}
}
