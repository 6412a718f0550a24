namespace BELROBEX.EvveLia
{
    using System.Windows.Media;

    /// <summary>
    /// Class to model one item in a legend list
    /// </summary>
    public class LegendListItem : BELROBEX.GuiRD.BaseControl
    {
        /// <summary>
        /// The legend character
        /// </summary>
        public string LegendChar { get; set; }

        /// <summary>
        /// The text in the legend
        /// </summary>
        public string LegendExplanation { get; set; }

        /// <summary>
        /// The color of the legend character
        /// </summary>
        public Brush LegendCharColor { get; set; }

        /// <summary>
        /// Constructor for the <see cref="LegendListItem"/> class
        /// </summary>
        /// <param name="legendchar">Legend character</param>
        /// <param name="legendExplanation">Legend text</param>
        /// <param name="brush">Color of legend character</param>
        public LegendListItem(string legendchar, string legendExplanation, Brush brush = null)
        {
            this.LegendChar = legendchar;
            this.LegendExplanation = legendExplanation;
            // A null brush falls back to gray, so LegendCharColor is never null after
            // construction.
            this.LegendCharColor = brush ?? Brushes.Gray;
        }
    }
}
