/*
 * Holds one PDF tab's remembered page and zoom, starting at page 1, zoom 1.0.
 */
namespace BELROBEX.EvveLia
{
    public class PdfPageProps
    {
        public PdfPageProps()
        {
            this.PdfPageNumber = 1;
            this.PdfZoomFactor = 1.0;
        }

        public int PdfPageNumber { get; set; }
        public double PdfZoomFactor { get; set; }
    }
}
