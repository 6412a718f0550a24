/*
 * Explorer entry exposing an icon, a name, type text and a data-binding flag, plus deletion.
 */
using System.Windows.Media;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportExplorer {
	public interface IReportExplorerItem {
		ImageSource Icon { get; }
		string ControlName { get; }
		string TypeString { get; }
		bool HasDataBindings { get; }
		void Delete();
	}
}
