// Stand-in for DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XRDiagramControl (DevExpress.Xpf.ReportDesigner):
// the report designer's diagram: its report root, the factory of items for report objects, the selection, tools,
// property grid key and serialization callbacks the part's items and commands use, and the table selection
// adorner. Plain: selection and tools keep what is set; nothing is rendered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public class XRDiagramControl : DiagramControl
    {
        DiagramItem primarySelection;

        public new XtraReportDiagramItem RootItem { get; set; }
        public BaseXRCommands XRCommands { get; set; }
        /// <summary>The item of a report component: made or found by the report's factory.</summary>
        public Func<IComponent, DiagramItem> ItemFactory { get; set; }
        public Action<IEnumerable<IDiagramItem>, Stream> SerializeCallback { get; set; }
        public Func<Stream, IEnumerable<DiagramItem>> DeserializeCallback { get; set; }
        public SelectionToolsModel<IDiagramItem> RootToolsModel { get; } = new SelectionToolsModel<IDiagramItem>();
        public new SelectionToolsModel<IDiagramItem> SelectionToolsModel { get; } = new SelectionToolsModel<IDiagramItem>();
        /// <summary>The space right of the bands that the page does not use.</summary>
        public double RightPadding { get; set; }
        public new DiagramItem PrimarySelection { get { return primarySelection; } }
        /// <summary>Which properties the diagram's property grid hides (the chart designer's tabs).</summary>
        public PropertyGridKey PropertyGridKey { get; set; }

        public void SelectItem(DiagramItem item)
        {
            primarySelection = item;
            ((IDiagramControl)this).RaiseSelectionChanged();
        }

        public void ClearSelection()
        {
            primarySelection = null;
            ((IDiagramControl)this).RaiseSelectionChanged();
        }

        public void ExecuteWithSelectionRestore(Action<ITransaction> action)
        {
            UndoManager.Execute(action);
        }

        /// <summary>Redraws the render layer (the report's own drawing of controls); nothing is drawn here.</summary>
        public void InvalidateRenderLayer() { }

        /// <summary>Shows the element over the diagram as an adorner.</summary>
        public IAdorner CreateAdorner(FrameworkElement element) { return CreateAdornerEx<FrameworkElement, FrameworkElement>(element); }

        /// <summary>The items as text, through the serialize callback.</summary>
        public string SerializeItems(IEnumerable<IDiagramItem> items, StoreRelationsMode mode)
        {
            using (var stream = new MemoryStream())
            {
                SerializeCallback(items, stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public IEnumerable<IDiagramItem> DeserializeItems(string content, StoreRelationsMode mode)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(content)))
                return DeserializeCallback(stream).Cast<IDiagramItem>().ToList();
        }
    }

    /// <summary>The frame a selected table shows over its rows and cells; plain, nothing is drawn.</summary>
    public class TableSelectionAdorner : System.Windows.Controls.Control
    {
        public TableSelectionAdorner(XRTableDiagramItem item) { Item = item; }
        public XRTableDiagramItem Item { get; private set; }
    }
}
