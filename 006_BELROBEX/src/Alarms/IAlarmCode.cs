/*
 * Contract for an alarm code: numeric code, module id, text form, and conversion through
 * ToOmsCode.
 */
namespace BELROBEX.Alarms
{
    public interface IAlarmCode
    {
        int Code { get; }
        int ModuleId { get; }
        string TextualRepresentation { get; }
        int ToOmsCode();
        bool Equals(object obj);
        string ToString();
        int GetHashCode();
    }
}
