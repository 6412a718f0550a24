/*
 * Lists the member names of an IOrgChartBehavior's ItemsSource.
 */
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
	public class OrgChartBehaviorDataMemberConverter : DataMemberConverterBase<IOrgChartBehavior> {
		public OrgChartBehaviorDataMemberConverter()
			: base(x => x.ItemsSource) {
		}
	}
}
