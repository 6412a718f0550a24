/*
 * Navigator that can also move to an alarm by its integer id.
 */
namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    public interface IAlarmVMNavigator : INavigator
    {
        void NavigateToAlarm(int alarmId);
    }
}
