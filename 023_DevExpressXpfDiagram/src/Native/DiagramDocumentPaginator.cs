/*
 * Splits a diagram into printed pages for WPF printing, acting as both the DocumentPaginator and
 * its own IDocumentPaginatorSource. Page rectangles come from a DiagramPrintPages object built
 * from the page size and margin at scale 1.0. GetPage renders the diagram region behind one of
 * those rectangles into a visual. The diagram's page bounds are captured once at construction, so
 * the page count is valid only while those bounds stay the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Xpf.Diagram.Native {
    class DiagramDocumentPaginator : DocumentPaginator, IDocumentPaginatorSource {
        readonly DiagramControl diagram;
        Size pageSize;
        /// <summary>
        /// Snapshot of the diagram's page bounds taken at construction. It is used to place each
        /// page and to check whether the page count is still valid.
        /// </summary>
        readonly Rect LogicBounds;
        public IEnumerable<Rect> Pages { get { return PrintPages.Pages; } }
        public int TotalPageCount { get { return PrintPages.TotalPageCount; } }
        /// <summary>
        /// Offset added to each requested page number in GetPage.
        /// </summary>
        int FromPage { get; set; }
        public Thickness PageMargin { get; private set; }

        DiagramPrintPages PrintPages { get; set; }

        public DiagramDocumentPaginator(DiagramControl diagram, Size printableArea) :
            this(diagram, printableArea, diagram.PageMargin) { }

        internal DiagramDocumentPaginator(DiagramControl diagram, Size pageSize, Thickness pageMargin) {
            this.diagram = diagram;
            this.pageSize = pageSize;
            this.PageMargin = pageMargin;
            this.PrintPages = CreatePrintPages();
            this.LogicBounds = diagram.Controller.ActualPageBounds;
        }
 
        DiagramPrintPages CreatePrintPages() {
            return new DiagramPrintPages(diagram, PageSize, PageMargin.ToCoreThickness(), 1.0);
        }
       
        public override bool IsPageCountValid {
            get {
                return LogicBounds.Equals(diagram.Controller.ActualPageBounds);
            }
        }

        public override int PageCount {
            get { return TotalPageCount; }
        }

        void OnPageSizeChanged() {
            PrintPages = CreatePrintPages();
        }

        public override Size PageSize {
            get { return pageSize; }
            set {
                // Rebuilds the pages only on a real change, since an equal size would give the
                // same layout.
                if(!pageSize.Equals(value)) {
                    pageSize = value;
                    OnPageSizeChanged();
                }
            }
        }
        public override IDocumentPaginatorSource Source {
            get { return this; }
        }

        #region IDocumentPaginatorSource Members
        DocumentPaginator IDocumentPaginatorSource.DocumentPaginator {
            get { return this; }
        }
        #endregion

        public override DocumentPage GetPage(int pageNumber) {
            int pageIndex = FromPage + pageNumber;
            // Indexes outside the page list return DocumentPage.Missing instead of throwing.
            if(Pages.Count() <= pageIndex || pageIndex < 0)
                return DocumentPage.Missing;
            var margin = PageMargin.ToCoreThickness();
            Rect diagramPageBounds = Pages.ElementAt(pageIndex).InflateRect(margin)
                .OffsetRect(LogicBounds.Location.OffsetPoint(margin.GetOffset()));
            var drawingVisual = diagram.CreateDrawingVisual(diagramPageBounds);
            // The content box keeps the page region's size but starts at the origin of the
            // rendered visual.
            Rect bounds = diagramPageBounds.SetLocation(default(Point));
            return new DocumentPage(drawingVisual, PageSize, new Rect(PageSize), bounds);
        }

        public void SetPageRange(int pageFrom, int pageTo) {
            PrintPages.SetPrintRange(pageFrom, pageTo);
        }
    }
}
