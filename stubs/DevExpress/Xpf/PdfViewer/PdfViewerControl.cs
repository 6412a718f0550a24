// Stand-in for DevExpress.Xpf.PdfViewer PdfViewerControl: a viewer of PDF documents (no PDF renderer here).
using System.Windows.Controls;

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfViewerControl : Control
    {
    }
}
