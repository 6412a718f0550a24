/*
 * Event data for image loading: read-only ImageData in, a settable ImageSource out, plus the root
 * transaction.
 */
using System.Windows.Media;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomLoadImageEventArgs {
        IDiagramImage Item { get; }
        object ImageData { get; }
        object ImageSource { get; set; }
        ITransactionBase RootTransaction { get; }
    }
}
