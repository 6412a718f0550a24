/*
 * Holds the bindable state of a progress bar: current value, maximum, status text and visibility,
 * with each setter raising PropertyChanged under the property's own name.
 */
namespace BELROBEX.GuiRD
{
    public class ProgressBarControlViewModel : BaseControl
    {
        private int progressValue = 100;
        private string progressStatus;
        private bool progressBarVisible = false;

        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                this.progressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }

        public int ProgressMaxValue
        {
          get
          {
            return this.progressMaxValue;
          }

          set
          {
            this.progressMaxValue = value;
            this.OnPropertyChanged("ProgressMaxValue");
          }
        }

        public string ProgressStatus
        {
            get
            {
                return this.progressStatus;
            }

            set
            {
                this.progressStatus = value;
                this.OnPropertyChanged("ProgressStatus");
            }
        }

        public bool ProgressBarVisible
        {
            get
            {
                return this.progressBarVisible;
            }

            // Only this class and its subclasses can show or hide the bar.
            protected set
            {
                this.progressBarVisible = value;
                this.OnPropertyChanged("ProgressBarVisible");
            }
        }

        /// <summary>
        /// This field is declared after the properties, but like every field initializer it runs
        /// before the constructor body, so the maximum starts at 100.
        /// </summary>
        private int progressMaxValue = 100;

        public ProgressBarControlViewModel()
        {
            // The constructor overrides the field's initial 100 so the bar starts at zero, and it
            // writes the fields directly, so no change notifications are raised.
            this.progressValue = 0;
            this.progressBarVisible = false;
        }
    }
}
