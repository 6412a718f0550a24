/*
 * Represents a SqlDataSource component on the report designer diagram. It supplies the component's
 * icon and extends the editable properties with the data source's Queries.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Media;
    using DevExpress.DataAccess.Sql;
    using DevExpress.Internal;
    using DevExpress.Xpf.Reports.UserDesigner.Native;
    
    public class SqlDataSourceDiagramItem : SimpleXRComponentDiagramItem {
        public override ImageSource Icon { get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/SqlDataSource"); } }
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            // Queries is described through EditableQueriesPropertyDescriptor, and the proxy reads
            // the value from the item's XRObject, not from the diagram item itself.
            return base.GetEditableProperties().Concat(new[] {
                XRProxyPropertyDescriptor.Create<SqlDataSourceDiagramItem>(new EditableQueriesPropertyDescriptor(ExpressionHelper.GetProperty((SqlDataSource x) => x.Queries)), x => x.XRObject)
            });
        }
    }
}
