/*
 * Shows the schedule of one element as a one-row table. The constructor builds that single row
 * from the element and its schedule configuration. UpdateData later pushes a new configuration
 * into that same row.
 */
using GalaSoft.MvvmLight;
using BELROBEX.Common;
using BELROBEX.CommonDatabase;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace BELROBEX.EvveLia
{
    public class MeasurementSchedulerViewControlVM : BaseControl
    {
        /// <summary>
        /// Entry for data row in the table
        /// </summary>
        public ObservableCollection<MeasurementScheduleViewRowTag> AllScheduleParameters { get; private set; }
        private IScheduleConfigData scheduleConfigData;
        /// <summary>
        /// Constructor: Initialy load data into page
        /// </summary>
        public MeasurementSchedulerViewControlVM(IElement element, IScheduleConfigData scheduleConfigData)
        {
            // The setter is private, so after construction the collection holds exactly the one
            // row added below unless it is changed from within this class.
            AllScheduleParameters = new ObservableCollection<MeasurementScheduleViewRowTag>();

            this.scheduleConfigData = scheduleConfigData;

            MeasurementScheduleViewRowTag tempObj = new MeasurementScheduleViewRowTag(element, scheduleConfigData);

            AllScheduleParameters.Add(tempObj);
        }

        /// <summary>
        /// Sets the schedule for an element
        /// </summary>
        /// <param name="scheduleConfigData"></param>
        public void UpdateData(IScheduleConfigData scheduleConfigData)
        {
            if ((AllScheduleParameters[0] != null))
            {
                AllScheduleParameters[0].UpdateSchedule(scheduleConfigData);
            }
        }
    }
}
