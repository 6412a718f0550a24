/*
 * Builds a print preview of a diagram on the DevExpress document viewer. PrintPreviewControl
 * paginates the bound DiagramControl with the current page size and margin, hands the paginator to
 * the viewer as its document source, then lays pages out using the column count of the first row
 * and zooms to fit them. The item controls draw each page by painting the page's visual and an
 * optional print-margin frame as visual brushes. Two lockers stop zoom changes made by the control
 * itself from resetting the zoom mode to Manual, and a Closing handler on the host window lets a
 * helper cancel closing or release the diagram.
 */
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Diagram.Native {
    public class DocumentViewerItemsControl : DevExpress.Xpf.DocumentViewer.DocumentViewerItemsControl {
        public DocumentViewerItemsControl() : base() {
            this.DefaultStyleKey = typeof(DocumentViewerItemsControl);
        }
        protected override DependencyObject GetContainerForItemOverride() {
            return new PageControl();
        }
        protected override bool IsItemItsOwnContainerOverride(object item) {
            return item is PageControl;
        }
        /// <summary>
        /// Each item is expected to be a PageWrapper: the first of its pages becomes the Page view
        /// model, and the wrapper becomes the data context for the page control's template.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
            PageControl pageControl = (PageControl)element;
            PageWrapper pageWrapper = item as PageWrapper;
            if(pageControl == null)
                return;
            pageControl.Page = pageWrapper.Pages.First() as DiagramPageViewModel;
            pageControl.DataContext = pageWrapper;
        }
    }
    public class PageControl : DevExpress.Xpf.DocumentViewer.PageControl {
        public static readonly DependencyProperty PageProperty = DependencyPropertyManager.Register("Page", typeof(DiagramPageViewModel), typeof(PageControl), new FrameworkPropertyMetadata(null));
        public DiagramPageViewModel Page {
            get { return (DiagramPageViewModel)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }
        public PageControl() {
            this.DefaultStyleKey = typeof(PageControl);
            this.Focusable = false;
        }
        protected override DependencyObject GetContainerForItemOverride() {
            return new PageControlItem();
        }
        protected override bool IsItemItsOwnContainerOverride(object item) {
            return item is PageControlItem;
        }
        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);
        }
    }
    public class PageControlItem : DevExpress.Xpf.DocumentViewer.PageControlItem {
        /// <summary>
        /// contentBrush paints the diagram page's own visual; frameBrush paints the print-margin
        /// frame and stays null when no Pen is set.
        /// </summary>
        VisualBrush contentBrush;
        VisualBrush frameBrush;
        DiagramPageViewModel viewModel;
        public static readonly DependencyProperty PenProperty = DependencyProperty.Register("Pen", typeof(Pen), typeof(PageControlItem), new PropertyMetadata(null));
        public PageControlItem() : base() {
            this.DefaultStyleKey = typeof(PageControlItem);
        }
        public System.Windows.Media.Pen Pen {
            get { return (System.Windows.Media.Pen)GetValue(PenProperty); }
            set { SetValue(PenProperty, value); }
        }
        /// <summary>
        /// Cover-page and position changes both reapply the margin of the current IPage data
        /// context, or a zero margin when there is none.
        /// </summary>
        protected override void OnIsCoverPageChanged(bool newValue) {
            UpdateMargin(DataContext != null ? ((IPage)DataContext).Margin : new Thickness(0));
        }
        protected override void OnPositionChanged(PageControlItemPosition newValue) {
            UpdateMargin(DataContext != null ? ((IPage)DataContext).Margin : new Thickness(0));
        }
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            IPage page = e.NewValue as IPage;
            UpdateMargin(page != null ? page.Margin : new Thickness(0));
        }
        /// <summary>
        /// Both brushes are stretched over the item's actual size, and the frame is drawn after the
        /// content so it appears on top of it.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext) {
            drawingContext.DrawRectangle(contentBrush, null, new System.Windows.Rect(new Size(ActualWidth, ActualHeight)));
            if(frameBrush != null)
                drawingContext.DrawRectangle(frameBrush, null, new System.Windows.Rect(new Size(ActualWidth, ActualHeight)));
            base.OnRender(drawingContext);
        }
        /// <summary>
        /// The brushes are built only when the template is applied with a data context, which must
        /// be a DiagramPageViewModel; without one, OnRender gets a null content brush and draws
        /// nothing.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            if(DataContext != null) {
                viewModel = (DiagramPageViewModel)DataContext;
                CreateVisualBrush();
                CreateFrameBrush();
            }
        }
        private void UpdateMargin(Thickness margin) {
            Margin = margin;
        }
        /// <summary>
        /// The frame box sits inside the print margins; for example, a visible size of 800×600 with
        /// 50 on every side gives a box at (50,50) sized 700×500.
        /// </summary>
        private void CreateFrameBrush() {
            if(Pen == null)
                return;
            DrawingVisual visual = new DrawingVisual();
            System.Windows.Rect Box;
            Thickness margin = viewModel.PrintMargin;
            Box = new System.Windows.Rect(margin.Left, viewModel.PrintMargin.Top, viewModel.VisibleSize.Width 
                - viewModel.PrintMargin.Left - viewModel.PrintMargin.Right, 
                viewModel.VisibleSize.Height - viewModel.PrintMargin.Top - viewModel.PrintMargin.Bottom);
            using(DrawingContext c = visual.RenderOpen()) {
                // This transparent rectangle makes the visual's bounds cover the whole visible
                // page, so the VisualBrush stretches the frame relative to the full page and not
                // just to the box.
                c.DrawRectangle(Brushes.Transparent, new Pen(Brushes.Transparent, 1), new System.Windows.Rect(viewModel.VisibleSize));
                c.DrawRectangle(Brushes.Transparent, Pen, Box);
            }
            frameBrush = new VisualBrush(visual);
        }
        private void CreateVisualBrush() {
            DrawingVisual visual = (DrawingVisual)viewModel.DocumentPage.Visual;
            // Clipping to the visible size keeps diagram content that lies beyond the page from
            // enlarging the brush's content bounds; the clip is set on the page's own visual.
            visual.Clip = new RectangleGeometry(new System.Windows.Rect(viewModel.VisibleSize));
            contentBrush = new VisualBrush(visual);
        }
    }
    public class PrintPreviewControl : DocumentViewerControl {
        public static readonly DependencyProperty DiagramProperty;
        /// <summary>
        /// Best fit uses 95% of the exact fit, and the result is never allowed below 0.1, which is
        /// also one of the predefined zoom levels.
        /// </summary>
        private const double fitToAllRatio = 0.95;
        private const double minBestFitZoomFactor = .1;
        public static readonly DependencyProperty PreviewZoomModeProperty;
        private static readonly DependencyProperty PagesProperty;
        /// <summary>
        /// bestFitLocker stops SetBestFitMode from rebuilding the document when it sets the BestFit
        /// mode itself; zoomChangeLocker stops internal zoom changes from switching the mode back
        /// to Manual.
        /// </summary>
        private Locker bestFitLocker = new Locker();
        private Locker zoomChangeLocker = new Locker();
        /// <summary>
        /// Set when the template is applied, so best fit waits until the presenter reports its
        /// pages, when the presenter and pages can be measured.
        /// </summary>
        private bool delayBestFit;
        private bool isPageSettingsUpdatedByUser;
        /// <summary>
        /// Number of pages on the same row as the first page, computed in UpdateDocument.
        /// </summary>
        private int optimalColumnsCount;
        private System.Windows.Size previewPageSize;
        private ThicknessInfo previewPageMargin;
        /// <summary>
        /// Last settings accepted in the page-setup dialog, used to start the next dialog; cleared
        /// when printing switches the printer.
        /// </summary>
        private PageSettings pageSettings = null;
        public static List<double> PredefinedZoomValues = new List<double> { 0.05, minBestFitZoomFactor, 0.25, 0.5, 0.75, 1, 1.25, 1.5, 2, 4, 6, 8, 10 };
        new protected internal DocumentPresenterControl DocumentPresenter {
            get { return base.DocumentPresenter; }
        }
        public new BehaviorProvider ActualBehaviorProvider { get { return (BehaviorProvider)base.ActualBehaviorProvider; } }
        public DiagramControl Diagram {
            get { return (DiagramControl)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }
        public PreviewZoomMode PreviewZoomMode {
            get { return (PreviewZoomMode)GetValue(PreviewZoomModeProperty); }
            set { SetValue(PreviewZoomModeProperty, value); }
        }
        ObservableCollection<PageWrapper> Pages {
            get { return (ObservableCollection<PageWrapper>)GetValue(PagesProperty); }
            set { SetValue(PagesProperty, value); }
        }
        public ICommand PrintCommand { get; private set; }
        public ICommand QuickPrintCommand { get; private set; }
        public ICommand PageSetupCommand { get; private set; }
        public ICommand ClosePreviewCommand { get; private set; }
        /// <summary>
        /// Changing Diagram rebuilds the document, PreviewZoomMode starts at Manual, and Pages
        /// changes trigger the delayed best fit.
        /// </summary>
        static PrintPreviewControl() {
            DependencyPropertyRegistrator<PrintPreviewControl>.New()
                .Register(x => x.Diagram, out DiagramProperty, null, (d, e) => d.OnDiagramChanged(e))
                .Register(x => x.PreviewZoomMode, out PreviewZoomModeProperty, PreviewZoomMode.Manual, (d, e) => d.OnPreviewZoomModeChanged((PreviewZoomMode)e.NewValue))
                .Register(x => x.Pages, out PagesProperty, null, (d, e) => d.OnDocumentPresenterPagesChanged(e));
        }
        public PrintPreviewControl() : base() {
            this.DefaultStyleKey = typeof(PrintPreviewControl);
            this.ZoomChanged += PrintPreviewControl_ZoomChanged;
            CreateCommands();
            previewPageSize = new System.Windows.Size();
            previewPageMargin = new ThicknessInfo();
            // Any resize drops the zoom mode to Manual, without rezooming.
            this.SizeChanged += (d, e) => PreviewZoomMode = PreviewZoomMode.Manual;
        }
        /// <summary>
        /// Only when the user clicks OK are the new size and margin taken, the document rebuilt and
        /// the settings marked as user-changed; cancelling changes nothing.
        /// </summary>
        private void SetPageParameters() {
            System.Windows.Forms.PageSetupDialog pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            pageSetupDialog.EnableMetric = true;
            pageSetupDialog.PageSettings = pageSettings != null ? pageSettings : PrintPreviewHelper.GetPageSettingForDialog(previewPageSize, previewPageMargin);
            if (pageSetupDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                PrintPreviewHelper.SetParametersFromDialog(pageSetupDialog.PageSettings, out previewPageSize, out previewPageMargin);
                pageSettings = pageSetupDialog.PageSettings;
                UpdateDocument();
                isPageSettingsUpdatedByUser = true;
            }
        }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            delayBestFit = true;
            CoerceAndUpdateDocument();
            // Closing is hooked only when the control is hosted in a window.
            Window.GetWindow(this).Do(x => x.Closing += Window_Closing);
        }
        protected override void AttachDocumentPresenterControl(DocumentPresenterControl documentPresenter) {
            base.AttachDocumentPresenterControl(documentPresenter);
            SetDocumentDisplayMode();
            // A one-way binding mirrors the presenter's Pages, so OnDocumentPresenterPagesChanged
            // learns when the pages have been produced.
            SetBinding(PrintPreviewControl.PagesProperty, new Binding("Pages") { Source = documentPresenter, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
        protected override IDocument CreateDocument(object source) {
            // The source is the DiagramDocumentPaginator set in UpdateDocument.
            return new DiagramDocumentViewModel((DiagramDocumentPaginator)source);
        }
        protected override DocumentViewer.BehaviorProvider CreateBehaviorProvider() {
            return new BehaviorProvider();
        }
        private void OnDiagramChanged(DependencyPropertyChangedEventArgs e) {
            if(e.NewValue != null && IsLoaded) {
                CoerceAndUpdateDocument();
            }
        }
        private void CreateCommands() {            
            this.PrintCommand = new DelegateCommand(() => Diagram.Do(x => {
                // The print dialog can switch the printer, so the printer name is compared before
                // and after; on a change the page parameters are coerced again for the new printer
                // and the stored dialog settings are dropped.
                string printerNameBeforePrint = new PrinterSettings().PrinterName;
                x.PrintDiagram(previewPageSize, previewPageMargin.ToPlatformThickness());
                if (new PrinterSettings().PrinterName != printerNameBeforePrint) {
                    CoerceAndUpdateDocument();
                    pageSettings = null;
                }
            }), () => Diagram != null);
            this.QuickPrintCommand = new DelegateCommand(() => {
                Diagram.Do(x => x.QuickPrintDiagram(previewPageSize, previewPageMargin.ToPlatformThickness()));
            }, () => Diagram != null);
            this.PageSetupCommand = new DelegateCommand(() => { SetPageParameters(); }, () => { return Diagram != null; });
            this.ClosePreviewCommand = new DelegateCommand(() => Window.GetWindow(this).Close(), () => Window.GetWindow(this) != null);
        }
        void PrintPreviewControl_ZoomChanged(object sender, RoutedEventArgs e) {
            zoomChangeLocker.DoIfNotLocked(() => PreviewZoomMode = PreviewZoomMode.Manual);
        }
        /// <summary>
        /// Manual leaves the zoom as it is; WholePage shows one column at page level, TwoPages
        /// shows two columns fitted to width, and BestFit rebuilds the document unless
        /// SetBestFitMode itself set the mode. Nothing happens while Diagram is null.
        /// </summary>
        void OnPreviewZoomModeChanged(PreviewZoomMode mode) {
            Diagram.Do(x => {
                switch (mode) {
                    case PreviewZoomMode.Manual:
                        break;
                    case PreviewZoomMode.WholePage:
                        SetDocumentDisplayMode(1, DevExpress.Xpf.DocumentViewer.ZoomMode.PageLevel);
                        break;
                    case PreviewZoomMode.TwoPages:
                        SetDocumentDisplayMode(2, DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth);
                        break;
                    case PreviewZoomMode.BestFit:
                        bestFitLocker.DoIfNotLocked(() => UpdateDocument());
                        break;
                }
            });            
        }
        private void SetBestFitMode() {
            Document.Do(doc => {
                DocumentPresenter.Do(presenter => {
                    bestFitLocker.DoLockedAction(() => PreviewZoomMode = PreviewZoomMode.BestFit);
                    SetDocumentDisplayMode(mode: DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth);
                    var firstPage = doc.Pages.ElementAt(0);

                    // pagesInRow holds the number of full rows. documentHeight adds page widths
                    // across the columns, and documentWidth adds page heights down the rows, with
                    // a partial last row rounded up. Example: 6 pages, 3 columns, 100×150 pages
                    // with 10 on each side: pagesInRow 2, documentHeight 120×3=360, documentWidth
                    // 170×2=340; in a 720×680 presenter the zoom is min(2,2)×0.95−0.01=1.89.
                    int pagesInRow = doc.Pages.Count() / optimalColumnsCount;
                    double documentHeight = (firstPage.PageSize.Width + firstPage.Margin.Left + firstPage.Margin.Right) * optimalColumnsCount;
                    double documentWidth = (firstPage.PageSize.Height + firstPage.Margin.Top + firstPage.Margin.Bottom) * ((pagesInRow * optimalColumnsCount) < doc.Pages.Count() ? pagesInRow + 1 : pagesInRow);
                    double zoom = Math.Min(presenter.ActualHeight / documentWidth, presenter.ActualWidth / documentHeight) * fitToAllRatio - 0.01;
                    zoomChangeLocker.DoLockedAction(() => {
                        ZoomMode = DevExpress.Xpf.DocumentViewer.ZoomMode.Custom;
                        ZoomFactor = zoom > minBestFitZoomFactor ? zoom : minBestFitZoomFactor;
                    });
                });
            });
        }
        /// <summary>
        /// The helper receives two callbacks: one cancels the close and refocuses the window, the
        /// other unhooks this handler, drops the Pages binding and releases the diagram.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            Window window = (Window)sender;
            PrintPreviewHelper.TryClosePreview(Diagram, 
                previewPageSize, 
                previewPageMargin, 
                isPageSettingsUpdatedByUser, 
                () => { 
                    e.Cancel = true;
                    window.Focus(); 
                }, 
                () => {
                window.Closing -= Window_Closing;
                BindingOperations.ClearBinding(this, PagesProperty);
                Diagram = null;
            });
        }
        /// <summary>
        /// Only the first pages change after the template is applied triggers best fit; later
        /// changes are ignored here.
        /// </summary>
        private void OnDocumentPresenterPagesChanged(DependencyPropertyChangedEventArgs e) {
            if(delayBestFit) {
                delayBestFit = false;
                SetBestFitMode();
            }
        }
        /// <summary>
        /// The page size and margin are coerced from the diagram, the document is rebuilt, and the
        /// user-changed flag is cleared.
        /// </summary>
        private void CoerceAndUpdateDocument() {
            Diagram.Do(x => {
                PrintPreviewHelper.CoercePageParametersIfNeeded(x, out previewPageSize, out previewPageMargin);
                UpdateDocument();
                isPageSettingsUpdatedByUser = false;
            });
        }
        private void UpdateDocument() {
            if(Diagram == null)
                return;           
            PreviewZoomMode = PreviewZoomMode.Manual;
            var paginator = new DiagramDocumentPaginator(Diagram, previewPageSize, previewPageMargin.ToPlatformThickness());
            // Grouping by "same Y as the first page" puts the first page's group first, so its
            // count is the number of pages in the first row; for example, Y values 0,0,0,200,200
            // give 3.
            optimalColumnsCount = paginator.Pages.GroupBy(a => a.Y == paginator.Pages.ElementAt(0).Y).First().Count();
            // Locked so that the zoom change from loading the new source is not taken as a user
            // change.
            zoomChangeLocker.DoLockedAction(() => base.DocumentSource = paginator);
            if(!delayBestFit) {
                SetBestFitMode();
            }
        }
        /// <summary>
        /// A null column count falls back to optimalColumnsCount, and a null mode keeps the current
        /// zoom mode; both changes are locked against the Manual reset.
        /// </summary>
        private void SetDocumentDisplayMode(int? columnsCount = null, DevExpress.Xpf.DocumentViewer.ZoomMode? mode = null) {
            DocumentPresenter.Do(x => zoomChangeLocker.DoLockedAction(() => {
                if(mode != null) ZoomMode = mode.Value;
                x.ColumnsCount = columnsCount ?? optimalColumnsCount;
            }));
        }
    }
    /// <summary>
    /// Supplies PredefinedZoomValues as the viewer's default zoom levels.
    /// </summary>
    public class BehaviorProvider : DevExpress.Xpf.DocumentViewer.BehaviorProvider {
        protected override List<double> DefaultZoomLevels {
            get {
                return PrintPreviewControl.PredefinedZoomValues;
            }
        }
    }
}
