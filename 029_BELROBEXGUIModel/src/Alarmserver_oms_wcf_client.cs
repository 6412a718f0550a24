using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The GUI's client of a further alarm server that the boot daemon names (any but the first):
    /// not critical, so a silent one neither fails the GUI's start nor its ping round.
    /// </summary>
    public class Alarmserver_oms_wcf_client : WCFAlarmServerQueuedCallbackClient
    {
        public Alarmserver_oms_wcf_client(string endpoint, string language)
            : base(endpoint, language)
        {
        }

        public override bool IsCritical()
        {
            return false;
        }
    }
}
