/*
 * Declares a nested interface that exposes only a read-only enumerable data source.
 */
namespace DevExpress.Diagram.Core.Native.Generation {
	public static partial class CommonProperties {
		interface IOrgChartBehaviorWin {
			System.Collections.IEnumerable DataSource { get; }
		}
	}
}
