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

        /// <summary>The page shown and the zoom (1 is 100 %), which the user changes in the viewer.</summary>
        public static readonly DependencyProperty CurrentPageNumberProperty =
            DependencyProperty.Register(nameof(CurrentPageNumber), typeof(int), typeof(PdfViewerControl), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register(nameof(ZoomFactor), typeof(double), typeof(PdfViewerControl), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int CurrentPageNumber { get => (int)GetValue(CurrentPageNumberProperty); set => SetValue(CurrentPageNumberProperty, value); }
        public double ZoomFactor { get => (double)GetValue(ZoomFactorProperty); set => SetValue(ZoomFactorProperty, value); }
    }
}
