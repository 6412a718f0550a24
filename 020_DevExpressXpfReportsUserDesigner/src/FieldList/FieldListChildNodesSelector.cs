/*
 * Supplies a field-list node's children for a grid tree and leaves out children whose BindingData
 * differs from ExcludeValue by the != operator test, or keeps all children when ExcludeValue is
 * null.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using System.Linq;
using System.Collections;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList {
    public class FieldListChildNodesSelector : IChildNodesSelector {
        public UserDesigner.Native.ReportExtensions.BindingData ExcludeValue { get; set; }

        #region IChildNodesSelector Members

        public IEnumerable SelectChildren(object item) {
            FieldListNodeBase node = (FieldListNodeBase)item;
            return node.Children.Where(x => ExcludeValue == null || x.BindingData != ExcludeValue);
        }

        #endregion
    }
}
