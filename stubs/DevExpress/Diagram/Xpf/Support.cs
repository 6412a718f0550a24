// Stand-in for further DevExpress.Xpf.Diagram types that 023 uses but does not hold: the attribute that
// names an item's content property, the theme keys of the adorners, the print preview's zoom modes,
// page and document view models, the colour editor the property grid uses, the
// data binding of an item's content, and the code WPF generates from DiagramRibbonControl.xaml and
// PageSetupControl.xaml, which are not in the sources. Plain: they keep what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.DocumentViewer;

namespace DevExpress.Xpf.Diagram {
    // Names the property that holds an item's content (the text the in-place editor edits).
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ItemContentPropertyAttribute : Attribute {
        public ItemContentPropertyAttribute(string name) {
            Name = name;
        }
        public string Name { get; }
    }
    partial class DiagramRibbonControl {
        // DiagramRibbonControl.xaml is not in the sources: there is no ribbon content to load.
        void InitializeComponent() { }
    }
    partial class PageSetupControl {
        // PageSetupControl.xaml is not in the sources: there is no page setup content to load.
        void InitializeComponent() { }
    }
}
namespace DevExpress.Xpf.Diagram.Themes {
    public enum AdornersThemeKeys {
        Template
    }
}
namespace DevExpress.Xpf.Diagram.Native {
    public enum PreviewZoomMode {
        Manual,
        BestFit,
        WholePage,
        TwoPages
    }
    // One printed page of the diagram: its visual and the part of the page inside the margins.
    public class DiagramPageViewModel : IPage {
        public DiagramPageViewModel(DocumentPage documentPage, Size visibleSize, Thickness printMargin) {
            DocumentPage = documentPage;
            VisibleSize = visibleSize;
            PrintMargin = printMargin;
        }
        public DocumentPage DocumentPage { get; }
        public Size VisibleSize { get; }
        public Thickness PrintMargin { get; }
        public Size PageSize { get { return VisibleSize; } }
        public Thickness Margin { get; set; }
    }
    // The pages of a diagram print, one view model a page.
    public class DiagramDocumentViewModel : IDocument {
        internal DiagramDocumentViewModel(DiagramDocumentPaginator paginator) {
            Pages = Enumerable.Range(0, paginator.PageCount).Select(i => new DiagramPageViewModel(paginator.GetPage(i), paginator.PageSize, paginator.PageMargin)).ToArray();
        }
        public IEnumerable<IPage> Pages { get; }
    }
    // A colour editor with a palette of the diagram's theme colours.
    public class ExtendedColorEdit : Control {
        public static readonly DependencyProperty LastAppliedColorProperty = DependencyProperty.Register(nameof(LastAppliedColor), typeof(Color?), typeof(ExtendedColorEdit));
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(nameof(Diagram), typeof(DiagramControl), typeof(ExtendedColorEdit));
        public Color? LastAppliedColor { get { return (Color?)GetValue(LastAppliedColorProperty); } set { SetValue(LastAppliedColorProperty, value); } }
        public DiagramControl Diagram { get { return (DiagramControl)GetValue(DiagramProperty); } set { SetValue(DiagramProperty, value); } }
        public object EditValue { get; set; }
        public object Palettes { get; set; }
        public string EditColorPaletteName { get; set; }
    }
}
