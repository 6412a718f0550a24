/*
 * Explorer item that also exposes child items, so items can nest.
 */
using System.Collections.Generic;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportExplorer {
	public interface IReportExplorerContainerItem : IReportExplorerItem {
		IEnumerable<IReportExplorerItem> ChildItems { get; }
	}
}
