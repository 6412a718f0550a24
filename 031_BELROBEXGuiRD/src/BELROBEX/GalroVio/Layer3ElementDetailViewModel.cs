/*
 * Holds the values of a two-thumb range slider and a zoom slider for an element detail view. Each
 * slider value raises a change notification only when it actually changes. After the view moves a
 * thumb, it calls ReCalculate. That call keeps the lower value from passing the upper one and then
 * raises ZoomSwapLevelChanged for listeners.
 */
using System;

namespace BELROBEX.GuiRD
{
    public class Layer3ElementDetailViewModel : BaseControl
    {
        public event EventHandler ZoomSwapLevelChanged;

        private double minValueSlider;
        private double maxValueSlider;
        private double valueLowerSlider;
        private double valueUpperSlider;
        private double valueZoomSlider;

        #region PropertiesControl
        public double MinValueSlider
        {
            get { return minValueSlider; }
            set { if (minValueSlider != value) { minValueSlider = value; OnPropertyChanged("MinValueSlider"); } }
        }

        public double MaxValueSlider
        {
            get { return maxValueSlider; }
            set { if (maxValueSlider != value) { maxValueSlider = value; OnPropertyChanged("MaxValueSlider"); } }
        }

        public double ValueLowerSlider
        {
            get { return valueLowerSlider; }
            set { if (valueLowerSlider != value) { valueLowerSlider = value; OnPropertyChanged("ValueLowerSlider"); } }
        }

        public double ValueUpperSlider
        {
            get { return valueUpperSlider; }
            set { if (valueUpperSlider != value) { valueUpperSlider = value; OnPropertyChanged("ValueUpperSlider"); } }
        }

        public double ValueZoomSlider
        {
            get { return valueZoomSlider; }
            set { if (valueZoomSlider != value) { valueZoomSlider = value; OnPropertyChanged("ValueZoomSlider"); } }
        }

        /// <summary>
        /// Unlike the slider values, this setter notifies even when the value has not changed.
        /// </summary>
        private bool swapLevelsVisible;
        public bool SwapLevelsVisible
        {
            get { return swapLevelsVisible; }
            set { swapLevelsVisible = value; OnPropertyChanged("SwapLevelsVisible"); }
        }
        #endregion PropertiesControl

        #region ToolTips
        public String ToolTipValue
        {
            get { return GuiTranslation.Translate("ToolTipValue"); }
        }
        public String ToolTipSwap1
        {
            get { return GuiTranslation.Translate("ToolTipSwap1"); }
        }
        public String ToolTipSwap2
        {
            get { return GuiTranslation.Translate("ToolTipSwap2"); }
        }
        #endregion

        /// <summary>
        /// The zoom slider starts at the lower value. The arguments are stored as given, with no
        /// check of their order here.
        /// </summary>
        public Layer3ElementDetailViewModel(double minLower, double valueLower, double valueUpper, double maxUpper)
            : base()
        {
            this.MinValueSlider = minLower;
            this.MaxValueSlider = maxUpper;
            this.ValueLowerSlider = valueLower;
            this.ValueUpperSlider = valueUpper;
            this.ValueZoomSlider = valueLower;

        }

        /// <summary>
        /// Clamps whichever thumb moved so it never crosses the other. With lower 5 and upper moved
        /// to 3, upper becomes 5; with upper 5 and lower moved to 7, lower becomes 5.
        /// ZoomSwapLevelChanged is raised on every call, even when nothing was clamped.
        /// </summary>
        public void ReCalculate(bool upperSliderChanged)
        {

            if (upperSliderChanged)
            {
                if (ValueUpperSlider <= ValueLowerSlider)
                {
                    ValueUpperSlider = ValueLowerSlider;
                }
            }
            else
            {
                if (ValueLowerSlider >= ValueUpperSlider)
                {
                    ValueLowerSlider = ValueUpperSlider;
                }

            }

            if (ZoomSwapLevelChanged != null)
            {
                ZoomSwapLevelChanged(this, EventArgs.Empty);
            }
        }
    }

}
