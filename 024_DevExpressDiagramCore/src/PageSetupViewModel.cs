/*
 * Backs a page setup dialog. Init copies the diagram's page size, margins and line jump settings
 * into properties and keeps the originals as defaults. The public On...Changed methods push each
 * edited value back into the diagram through one Transaction. Two lockers gate these writes: one
 * keeps Init from writing anything, and the other keeps size and margin handlers quiet while a
 * size is being set. ApplyChanges commits only if something differs from the defaults and rolls
 * back otherwise; CancelChanges always rolls back.
 */
namespace DevExpress.Diagram.Core {
    using System;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Diagram.Core.InteractiveLayout.Native;
    using DevExpress.Internal;
    using DevExpress.Utils;
    public class PageSetupViewModel {
        private IDiagramControl diagram;
        /// <summary>
        /// Every write is recorded here. When Init receives a transaction, isExternalTransaction
        /// leaves the commit to the caller.
        /// </summary>
        private Transaction transaction;
        /// <summary>
        /// Held while SetPageSize assigns width, height and margins, so size and margin handlers
        /// never act on a half-updated state.
        /// </summary>
        private DiagramLocker sizeSetterLocker = new DiagramLocker();
        /// <summary>
        /// Held during Init, so loading values from the diagram records nothing in the transaction.
        /// </summary>
        private DiagramLocker propertiesLocker = new DiagramLocker();
        private ThicknessInfo defaultPageMargin;
        private ThicknessInfo defaultFitToDrawingMargin;
        private Size defaultPageSize;
        private Size defaultLineJumpSize;
        private LineJumpDescription defaultLineJumpStyle;
        private LineJumpPlacement defaultLineJumpPlacement;
        private bool isExternalTransaction;
        public PageSetupViewModel() {
        }
        public virtual PaperKind SelectedPaperKind { get; set; }
        public virtual double PageWidth { get; set; }
        public virtual double PageHeight { get; set; }
        public virtual double MinPageWidth { get; set; }
        public virtual double MinPageHeight { get; set; }
        public virtual OrientationKind PageOrientation { get; set; }
        public virtual bool IsPredefinedSize { get; set; }
        public virtual PageSetupTabs DefaultTab { get; set; }
        public virtual LineJumpDescription LineJumpStyle { get; set; }
        public virtual LineJumpPlacement LineJumpPlacement { get; set; }
        public virtual double LineJumpWidth { get; set; }
        public virtual double LineJumpHeight { get; set; }
        public virtual double LeftMargin { get; set; }
        public virtual double RightMargin { get; set; }
        public virtual double TopMargin { get; set; }
        public virtual double BottomMargin { get; set; }
        public virtual double MaxLeftMargin { get; set; }
        public virtual double MaxTopMargin { get; set; }
        public virtual double MaxRightMargin { get; set; }
        public virtual double MaxBottomMargin { get; set; }
        public virtual bool HasValidationError { get; set; }
        /// <summary>
        /// The diagram is stored before ReloadPageMargin runs, because that method reads through
        /// this.diagram. SelectedPaperKind starts as Letter, and SetParameters replaces it only
        /// when a matching paper kind is found. For example, an 800 by 600 page with no match keeps
        /// Letter and becomes Horizontal.
        /// </summary>
        public void Init(IDiagramControl diagram, PageSetupTabs tab = PageSetupTabs.PageSize, Transaction transaction = null) {
            isExternalTransaction = transaction != null;
            this.transaction = transaction ?? new Transaction();
            diagram.Do(x => {
                propertiesLocker.Lock();
                this.diagram = x;
                var size = x.PageSize;
                defaultPageSize = size;
                defaultPageMargin = x.PageMargin;
                defaultFitToDrawingMargin = x.PageMargin;
                defaultLineJumpSize = x.LineJumpSize;
                defaultLineJumpStyle = x.LineJumpStyle;
                defaultLineJumpPlacement = x.LineJumpPlacement;
                ReloadPageMargin();
                SelectedPaperKind = PaperKind.Letter;
                DefaultTab = tab;
                SetParameters(PaperSizeCalculator.GetPaperKindVerticalFirst(size, null, 0.5, PaperSizeCalculator.RotateExcludedPaperSizeTable), size.Width, size.Height);
                LineJumpWidth = x.LineJumpSize.Width;
                LineJumpHeight = x.LineJumpSize.Height;
                LineJumpPlacement = x.LineJumpPlacement;
                LineJumpStyle = x.LineJumpStyle;
                UpdateLimitValues();
                propertiesLocker.Unlock();
            });
        }
        public void OnPageWidthChanged() {
            OnPageSizeChangedCore();
        }
        public void OnPageHeightChanged() {
            OnPageSizeChangedCore();
        }
        /// <summary>
        /// Recomputes orientation and limits, then records the new size on the root item; it is
        /// skipped inside SetPageSize.
        /// </summary>
        void OnPageSizeChangedCore() {
            sizeSetterLocker.DoIfNotLocked(() => {
                SetPageOrientation(PageWidth, PageHeight);
                UpdateLimitValues();
                SetRootItemProperty(new Size(PageWidth, PageHeight), DiagramProperties.PageSizeProperty);
            });
        }
        public void OnSelectedPaperKindChanged() {
            SetPredefinedPageSize(SelectedPaperKind);
        }
        /// <summary>
        /// Swaps the sides when they disagree with the chosen orientation: 600 wide by 800 high set
        /// to Horizontal becomes 800 by 600. A square page never swaps.
        /// </summary>
        public void OnPageOrientationChanged() {
            if((PageWidth < PageHeight && PageOrientation == OrientationKind.Horizontal) || (PageWidth > PageHeight && PageOrientation == OrientationKind.Vertical))
                SetPageSize(PageHeight, PageWidth);
        }
        public void OnIsPredefinedSizeChanged() {
            propertiesLocker.DoIfNotLocked(() => {
                if(IsPredefinedSize)
                    SetPredefinedPageSize(SelectedPaperKind);
            });
        }
        public void OnLineJumpPlacementChanged() {
            SetDiagramProperty(LineJumpPlacement, DiagramProperties.LineJumpPlacementProperty);
        }
        public void OnLineJumpStyleChanged() {
            SetDiagramProperty(LineJumpStyle, DiagramProperties.LineJumpProperty);
        }
        public void OnLineJumpWidthChanged() {
            SetLineJumpSizeProperty();
        }
        public void OnLineJumpHeightChanged() {
            SetLineJumpSizeProperty();
        }
        public void OnLeftMarginChanged() {
            UpdatePageMargin();
        }
        public void OnTopMarginChanged() {
            UpdatePageMargin();
        }
        public void OnRightMarginChanged() {
            UpdatePageMargin();
        }
        public void OnBottomMarginChanged() {
            UpdatePageMargin();
        }
        /// <summary>
        /// Commits only when a value differs from its default and the transaction is owned here;
        /// with no change, the transaction is rolled back. Either way FitToDrawingMargin is reset
        /// to the value captured in Init.
        /// </summary>
        public void ApplyChanges() {
            diagram.Do(x => {
                if(HasModifiedProperties()) {
                    if(!isExternalTransaction)
                        x.UndoManagerCore().Commit(transaction, true);
                    x.FitToDrawingMargin = defaultFitToDrawingMargin;
                } else
                    RollbackChanges();
            });
        }
        public void CancelChanges() {
            RollbackChanges();
        }
        /// <summary>
        /// Rolls back the transaction even when it came from the caller.
        /// </summary>
        void RollbackChanges() {
            transaction.Rollback();
            diagram.Do(x => {
                x.FitToDrawingMargin = defaultFitToDrawingMargin;
            });
        }
        void SetParameters(PaperKind? kind, double width, double height) {
            if(kind != null) {
                var value = (PaperKind)kind;
                SelectedPaperKind = value;
                IsPredefinedSize = true;
            }
            SetPageSize(width, height);
            SetPageOrientation(width, height);
        }
        /// <summary>
        /// After assigning both sides, margins are reloaded from the diagram and the limits
        /// recomputed, so both match the new size.
        /// </summary>
        void SetPageSize(double width, double height) {
            sizeSetterLocker.Lock();
            PageWidth = width;
            PageHeight = height;
            SetRootItemProperty(new Size(width, height), DiagramProperties.PageSizeProperty);
            ReloadPageMargin();
            UpdateLimitValues();
            sizeSetterLocker.Unlock();
        }
        void SetPageOrientation(double width, double height) {
            PageOrientation = (width < height) ? OrientationKind.Vertical : OrientationKind.Horizontal;
        }
        void SetLineJumpSizeProperty() {
            SetDiagramProperty(new Size(LineJumpWidth, LineJumpHeight), DiagramProperties.LineJumpSizeProperty);
        }
        void UpdatePageMargin() {
            sizeSetterLocker.DoIfNotLocked(() => {
                SetDiagramProperty(new ThicknessInfo(LeftMargin, TopMargin, RightMargin, BottomMargin), DiagramProperties.PageMarginProperty);
                UpdateLimitValues();
            });
        }
        /// <summary>
        /// For example, width 500 with left margin 20 and right margin 30 gives MinPageWidth 55,
        /// MaxLeftMargin 465 and MaxRightMargin 475.
        /// </summary>
        void UpdateLimitValues() {
            MinPageWidth = RightMargin + LeftMargin + 5;
            MinPageHeight = TopMargin + BottomMargin + 5;
            MaxRightMargin = PageWidth - LeftMargin - 5;
            MaxTopMargin = PageHeight - BottomMargin - 5;
            MaxLeftMargin = PageWidth - RightMargin - 5;
            MaxBottomMargin = PageHeight - TopMargin - 5;
        }
        public void ReloadPageMargin() {
            diagram.Do(x => {
                LeftMargin = x.PageMargin.Left;
                TopMargin = x.PageMargin.Top;
                RightMargin = x.PageMargin.Right;
                BottomMargin = x.PageMargin.Bottom;
            });
        }
        /// <summary>
        /// Margins and line jump settings go to the diagram itself; nothing is recorded while
        /// propertiesLocker is held.
        /// </summary>
        void SetDiagramProperty(object value, PropertyDescriptor property) {
            propertiesLocker.DoIfNotLocked(() => {
                diagram.Do(x => {
                    PropertyActions.SetProperty(transaction, value, x, property, z => new FakeFinder<IDiagramControl>(z), null);
                });
            });
        }
        /// <summary>
        /// The page size is set on the root item rather than the diagram, through the same
        /// transaction and under the same lock.
        /// </summary>
        void SetRootItemProperty(object value, PropertyDescriptor property) {
            propertiesLocker.DoIfNotLocked(() => {
                diagram.Do(x => {
                    DiagramPropertyActions.SetItemProperty(transaction, x.RootItem(), value, property);
                });
            });
        }
        /// <summary>
        /// Sizes are compared with a 1e-10 tolerance, so tiny floating-point drift counts as
        /// unchanged; the other values use !=.
        /// </summary>
        public bool HasModifiedProperties() {
            return !MathHelper.AreEqual(defaultPageSize, new Size(PageWidth, PageHeight), 1e-10) ||
                LineJumpPlacement != defaultLineJumpPlacement ||
                defaultLineJumpStyle != LineJumpStyle ||
                !MathHelper.AreEqual(defaultLineJumpSize, new Size(LineJumpWidth, LineJumpHeight), 1e-10) ||
                defaultPageMargin != new ThicknessInfo(LeftMargin, TopMargin, RightMargin, BottomMargin);
        }
        /// <summary>
        /// Orientation decides which side becomes the width: a 600 by 800 paper is 600 wide when
        /// Vertical and 800 wide when Horizontal, whatever order GetPixelSize returns.
        /// </summary>
        void SetPredefinedPageSize(PaperKind paperKind) {
            var size = DevExpress.Diagram.Core.Native.PaperSizeCalculator.GetPixelSize(paperKind);
            if(PageOrientation == OrientationKind.Vertical)
                SetPageSize(Math.Min(size.Width, size.Height), Math.Max(size.Width, size.Height));
            else
                SetPageSize(Math.Max(size.Width, size.Height), Math.Min(size.Width, size.Height));
        }
    }
}
