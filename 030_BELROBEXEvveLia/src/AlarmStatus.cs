namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The life of an alarm in the alarm list, from its acknowledged and cleared flags: Created
    /// (neither), Acknowledged, Cleared, Dead (both).
    /// </summary>
    public enum AlarmStatus
    {
        Created,
        Acknowledged,
        Cleared,
        Dead
    }
}
