using System;
using System.Windows;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Holds a lower and an upper slider value inside a min/max range. Only ReCalculate keeps lower
    /// not above upper and raises ZoomSwapLevelChanged; the property setters only store values.
    /// </summary>
    public class ZoomSliderControlViewModel : BaseControl
    {
        double minValueSlider;
        double maxValueSlider;
        double valueLowerSlider;
        double valueUpperSlider;
        double valueZoomSlider;
        bool swapLevelsVisible;

        /// <summary>
        /// Event for zoom and swap level change
        /// </summary>
        public event EventHandler ZoomSwapLevelChanged;
        /// <summary>
        /// For setting visibility for swap buttons
        /// </summary>
        public bool SwapLevelsVisible
        {
            get { return swapLevelsVisible; }
            // Unlike the other setters, this raises PropertyChanged on every set, even when the
            // value is unchanged.
            set
            {
                swapLevelsVisible = value;
                this.OnPropertyChanged(nameof(SwapLevelsVisible));
            }
        }

        /// <summary>
        /// Gets or sets minimal value for slider
        /// </summary>
        public double MinValueSlider
        {
            get { return minValueSlider; }
            set
            {
                // Setting the same value raises no PropertyChanged. The same holds for the other
                // slider values.
                if (minValueSlider != value)
                {
                    minValueSlider = value;
                    this.OnPropertyChanged(nameof(MinValueSlider));
                }
            }
        }

        /// <summary>
        /// Gets or sets maximal value for slider
        /// </summary>
        public double MaxValueSlider
        {
            get { return maxValueSlider; }
            set
            {
                if (maxValueSlider != value)
                {
                    maxValueSlider = value;
                    this.OnPropertyChanged(nameof(MaxValueSlider));
                }
            }
        }
        /// <summary>
        /// For lower value of control on slider
        /// </summary>
        public double ValueLowerSlider
        {
            get { return valueLowerSlider; }
            set
            {
                if (valueLowerSlider != value)
                {
                    valueLowerSlider = value;
                    this.OnPropertyChanged(nameof(ValueLowerSlider));
                }
            }
        }
        /// <summary>
        /// For upper value of content on slider
        /// </summary>
        public double ValueUpperSlider
        {
            get { return valueUpperSlider; }
            set
            {
                if (valueUpperSlider != value)
                {
                    valueUpperSlider = value;
                    this.OnPropertyChanged(nameof(ValueUpperSlider));
                }
            }
        }
        public double ValueZoomSlider
        {
            get { return valueZoomSlider; }
            set
            {
                if (valueZoomSlider != value)
                {
                    valueZoomSlider = value;
                    this.OnPropertyChanged(nameof(ValueZoomSlider));
                }
            }
        }

        /// <summary>
        /// Translated again on each read. No change notification is raised, so bindings do not
        /// refresh on their own.
        /// </summary>
        public string ToolTipValue
        {
            get { return GuiTranslation.Translate("ToolTipValue"); }
        }
        public string ToolTipSwap1
        {
            get { return GuiTranslation.Translate("ToolTipSwap1"); }
        }
        public string ToolTipSwap2
        {
            get { return GuiTranslation.Translate("ToolTipSwap2"); }
        }

        #region Constructor
        /// <summary>
        /// Constructor for class zoom slider view model
        /// </summary>
        /// <param name="minLower">Minimal value for lower slider</param>
        /// <param name="valueLower">Actual value for lower slider</param>
        /// <param name="valueUpper">Actual value for upper slider</param>
        /// <param name="maxUpper">Maximal value for upper slider</param>
        public ZoomSliderControlViewModel(double minLower, double valueLower, double valueUpper, double maxUpper)
        {
            // The values are stored as given, with no ordering check. The zoom value starts at the
            // lower value.
            MinValueSlider = minLower;
            MaxValueSlider = maxUpper;
            ValueLowerSlider = valueLower;
            ValueUpperSlider = valueUpper;
            ValueZoomSlider = valueLower;
        }
        #endregion Constructor
        #region Methods
        /// <summary>
        /// Method for reCalculation value for lower and upper sliderss
        /// </summary>
        /// <param name="upperSliderChanged">True if upper slider is changed</param>
        public void ReCalculate(bool upperSliderChanged)
        {
            // The slider that moved is clamped to the other one, which stays fixed. For example,
            // with lower 4, moving upper to 2 sets upper to 4.
            if(upperSliderChanged)
            {
                // When both are equal, the assignment changes nothing, because the setter ignores
                // equal values.
                if(ValueUpperSlider <= ValueLowerSlider)
                {
                    ValueUpperSlider = ValueLowerSlider;
                }
            }
            else
            {
                if(ValueLowerSlider >= ValueUpperSlider)
                {
                    ValueLowerSlider = ValueUpperSlider;
                }
            }
            // Raised on every call, even when no value was clamped.
            ZoomSwapLevelChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion Methods
    }
}
