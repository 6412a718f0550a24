/*
 * Numeric identifiers for element manager alarms; Setting reports GenericMismatchAlarm and fetches
 * its message, text and help by this code.
 */
namespace BELROBEX.ElementManager
{
    public enum AlarmCodes
    {
        UnknownAlarm = 0,
        GenericMismatchAlarm = 1,
        GenericInvalidAlarm = 2,
        ConnectionAlarm = 3,
        RollbackRequiredAlarm = 4,
        TimestampAlarm = 5,
        LinkAlarm = 6,
        PersistConfigurationRequiredAlarm = 7,
        SysLogAlarm = 8,
        CardRollbackRequiredAlarm = 10,
        CardConnectionAlarm = 11
    }
}
