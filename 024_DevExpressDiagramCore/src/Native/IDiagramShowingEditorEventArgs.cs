/*
 * Event data for an item's editor, with a settable Cancel flag.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramShowingEditorEventArgs {
        IDiagramItem Item { get; }
        bool Cancel { get; set; }
    }
}
