/*
 * Releasing the mouse on a slider makes that slider's view model recalculate, told whether the
 * upper slider was used.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// ZoomSlider GUI as a user control
    /// </summary>
    public partial class ZoomSliderControl : UserControl
    {
        public  ZoomSliderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Senders that are not sliders, or whose DataContext is not this view model, are ignored.
        /// </summary>
        private void TestPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Slider slider = sender as Slider;
            if (slider != null)
            {
                ZoomSliderControlViewModel viewModel = slider.DataContext as ZoomSliderControlViewModel;
                if (viewModel != null)
                {
                    // The flag is true only for the slider named exactly UpperSlider.
                    viewModel.ReCalculate(slider.Name.Equals("UpperSlider"));
                }
            }
        }
    }
}
