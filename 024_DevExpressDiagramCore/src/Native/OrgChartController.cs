/*
 * Picks how an org-chart behavior's items are turned into diagram items and connections.
 */
using System.Collections;

namespace DevExpress.Diagram.Core.Native {
	public class OrgChartController : DataBindingControllerBase {
		IOrgChartBehavior behavior { get { return (IOrgChartBehavior)base.behavior; } }
		public OrgChartController(IOrgChartBehavior behavior) : base(behavior) {
		}
		protected override DiagramLayoutKind LayoutKind { get { return behavior.LayoutKind; } }
		/// <summary>
		/// Settings are checked in a fixed order: a non-empty ParentMember wins over
		/// ChildrenSelector, which wins over ChildrenPath; with none set, a plain list provider
		/// with no connector source gives items but no connections.
		/// </summary>
		protected override IDataProvider CreateProvider() {
			if(!string.IsNullOrEmpty(behavior.ParentMember))
				return new KeyParentModeDataProvider(behavior.CreateConnectorDataContext, ListItemsSource, behavior.KeyMember, behavior.ParentMember);
			if(behavior.ChildrenSelector != null)
				return new ChildrenSelectorDataProvider(behavior.CreateConnectorDataContext, ListItemsSource, behavior.ChildrenSelector.GetChildren);
			if(!string.IsNullOrEmpty(behavior.ChildrenPath)) {
				return new ChildrenSelectorDataProvider(behavior.CreateConnectorDataContext, ListItemsSource,
					x => PropertyDescriptorHelper.TryGetValue(x, behavior.ChildrenPath).GetValueOrDefault(null) as IEnumerable);
			}
			return new PlainListDataProvider(ListItemsSource, null, null, null, null);
		}
	}
}
