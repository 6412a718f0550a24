/*
 * Sets up a measurement view from parameters, schedule data and a graph view model, updates its
 * schedule, and clears it.
 */
namespace BELROBEX.GuiRD
{
    public interface IMeasurementViewControlVM
    {
        void InitControl(BELROBEX.MeasurementParameters parameters, object scheduleConfigData, object graphVM);
        void UpdateScheduleParameters(object scheduleConfigData);
        void ClearControl(bool viewRemove = false);
    }
}
