namespace BELROBEX.Alarms
{
    /// <summary>
    /// The module part of the syslog alarm code (1, 8), the alarm server's SyslogAlarmCode.
    /// </summary>
    public static class Compound
    {
        public const int EventRelay = 1;
    }

    /// <summary>
    /// The code part of the syslog alarm code (1, 8).
    /// </summary>
    public static class ManagedEvents
    {
        public const int SystemLog = 8;
    }
}
