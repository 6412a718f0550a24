// Stand-in for DevExpress.Xpf.DocumentViewer: the document viewer (a document of pages shown by a
// presenter in rows of columns, with a zoom), its items controls and page items, and the behaviour
// provider that gives the zoom levels. Plain WPF controls that keep their settings; no page is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.DocumentViewer
{
    public enum ZoomMode
    {
        Custom,
        ActualSize,
        FitToWidth,
        FitToVisible,
        PageLevel
    }

    public enum PageControlItemPosition
    {
        Single,
        Left,
        Right
    }

    public interface IPage
    {
        Size PageSize { get; }
        Thickness Margin { get; }
    }

    public interface IDocument
    {
        IEnumerable<IPage> Pages { get; }
    }

    // The pages shown side by side in one row of the presenter.
    public class PageWrapper
    {
        public PageWrapper(IEnumerable<IPage> pages)
        {
            Pages = pages;
        }

        public IEnumerable<IPage> Pages { get; }
    }

    public class BehaviorProvider
    {
        protected virtual List<double> DefaultZoomLevels
        {
            get { return new List<double> { 0.1, 0.25, 0.5, 0.75, 1, 1.5, 2, 4 }; }
        }

        public IEnumerable<double> ZoomLevels
        {
            get { return DefaultZoomLevels; }
        }
    }

    public class DocumentViewerItemsControl : ItemsControl
    {
    }

    public class PageControl : ItemsControl
    {
    }

    public class PageControlItem : ContentControl
    {
        public PageControlItem()
        {
            DataContextChanged += OnDataContextChanged;
        }

        protected virtual void OnIsCoverPageChanged(bool newValue)
        {
        }

        protected virtual void OnPositionChanged(PageControlItemPosition newValue)
        {
        }

        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }

    public class DocumentPresenterControl : Control
    {
        public static readonly DependencyProperty PagesProperty = DependencyProperty.Register(nameof(Pages), typeof(ObservableCollection<PageWrapper>), typeof(DocumentPresenterControl));

        public int ColumnsCount { get; set; } = 1;
        public ObservableCollection<PageWrapper> Pages { get => (ObservableCollection<PageWrapper>)GetValue(PagesProperty); set => SetValue(PagesProperty, value); }
    }

    // Shows the document made from DocumentSource; the presenter arranges its pages in rows of
    // ColumnsCount.
    public class DocumentViewerControl : Control
    {
        public static readonly RoutedEvent ZoomChangedEvent = EventManager.RegisterRoutedEvent(nameof(ZoomChanged), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DocumentViewerControl));
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(DocumentViewerControl), new PropertyMetadata(null, (d, e) => ((DocumentViewerControl)d).OnDocumentSourceChanged(e.NewValue)));
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register(nameof(ZoomFactor), typeof(double), typeof(DocumentViewerControl), new PropertyMetadata(1d, (d, e) => ((DocumentViewerControl)d).RaiseEvent(new RoutedEventArgs(ZoomChangedEvent, d))));
        public static readonly DependencyProperty ZoomModeProperty = DependencyProperty.Register(nameof(ZoomMode), typeof(ZoomMode), typeof(DocumentViewerControl));
        BehaviorProvider behaviorProvider;
        DocumentPresenterControl documentPresenter;

        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
        public double ZoomFactor { get => (double)GetValue(ZoomFactorProperty); set => SetValue(ZoomFactorProperty, value); }
        public ZoomMode ZoomMode { get => (ZoomMode)GetValue(ZoomModeProperty); set => SetValue(ZoomModeProperty, value); }
        public IDocument Document { get; private set; }
        public BehaviorProvider ActualBehaviorProvider { get { return behaviorProvider ?? (behaviorProvider = CreateBehaviorProvider()); } }
        protected DocumentPresenterControl DocumentPresenter { get { return documentPresenter; } }

        public event RoutedEventHandler ZoomChanged
        {
            add { AddHandler(ZoomChangedEvent, value); }
            remove { RemoveHandler(ZoomChangedEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var presenter = GetTemplateChild("PART_DocumentPresenter") as DocumentPresenterControl;
            if (presenter != null)
            {
                documentPresenter = presenter;
                AttachDocumentPresenterControl(presenter);
            }
        }

        protected virtual void AttachDocumentPresenterControl(DocumentPresenterControl documentPresenter)
        {
            documentPresenter.Pages = Document == null ? null : new ObservableCollection<PageWrapper>(Document.Pages.Select(x => new PageWrapper(new[] { x })));
        }

        protected virtual IDocument CreateDocument(object source)
        {
            return source as IDocument;
        }

        protected virtual BehaviorProvider CreateBehaviorProvider()
        {
            return new BehaviorProvider();
        }

        void OnDocumentSourceChanged(object source)
        {
            Document = source == null ? null : CreateDocument(source);
            if (documentPresenter != null)
                AttachDocumentPresenterControl(documentPresenter);
        }
    }
}
