/*
 * Backs a grid row for a measurement element, showing its type, its status as translated text and
 * its scheduling information. UpdateRow re-reads the status from the element's measurement
 * parameters. The status setter raises changes for both the status and its display text, and only
 * when the value differs.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class MeasurmentRowTag : ElementRowTag
    {
        private string measurementScheduled = "-";
        private MeasurementStatus measurementStatus;
        private int numScheduledRunsInit;

        public string EmptyScheduleInfo
        {
            get { return "-"; }
        }

        public MeasurementStatus MeasurementStatus
        {
            get { return measurementStatus; }
            set
            {
                if (measurementStatus != value)
                {
                    measurementStatus = value;
                    OnPropertyChanged("MeasurementStatus");
                    OnPropertyChanged("MeasurementStatusDisplay");
                }
            }
        }

        public string MeasurementStatusDisplay
        {
            // Translates the enum member's name, so each status needs a translation key spelled
            // like that name.
            get { return GuiTranslation.Translate(MeasurementStatus.ToString()); }
        }

        public string MeasurementType { get; private set; }

        public string MeasurementIsScheduled
        {
            get
            {
                // With zero initial scheduled runs the schedule shows "-" whatever text is stored;
                // the stored text appears only once MeasurementScheduledNumRunsInit is non-zero.
                if (MeasurementScheduledNumRunsInit == 0)
                {
                    return EmptyScheduleInfo;
                }
                else
                {
                    return measurementScheduled;
                }
            }
            set
            {
                measurementScheduled = value;
                OnPropertyChanged("MeasurementIsScheduled");
            }
        }

        public int MeasurementScheduledNumRunsInit
        {
            get { return numScheduledRunsInit; }
            set
            {
                numScheduledRunsInit = value;
                OnPropertyChanged("MeasurementScheduledNumRunsInit");
                OnPropertyChanged("MeasurementScheduledRunsInfo");
            }
        }

        public override void UpdateRow()
        {
            // Requires the row's element to be a GuiMeasurement with parameters and a summary.
            MeasurementStatus = (ItsElement as GuiMeasurement).MeasurementParameters.Summary.Status;
        }

        public MeasurmentRowTag(IElement itsElement, string measurementType, MeasurementStatus status)
            : base(itsElement, null, false, false, "", "")
        {
            MeasurementType = measurementType;
            this.MeasurementStatus = status;
        }
    }
}
