/*
 * Operations a report model owner provides: showing properties, opening a subreport item, running
 * the wizard and listing model registries.
 */
using System.Collections.Generic;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public interface IReportModelOwner {
		void ShowProperties();
		void OpenSubreport(XRSubreportDiagramItem subreportDiagramItem);
		void RunWizard();
		IEnumerable<IModelRegistry> ModelRegistries { get; }
	}
}
