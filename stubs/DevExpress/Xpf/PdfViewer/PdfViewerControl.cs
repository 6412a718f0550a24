// Stand-in for DevExpress.Xpf.PdfViewer PdfViewerControl: a viewer of PDF documents (no PDF renderer here).
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfViewerControl : Control
    {
        /// <summary>The document shown (a file path, Uri, Stream or bytes); kept, not drawn.</summary>
        public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(PdfViewerControl));

        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
    }
}
