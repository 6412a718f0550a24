/*
 * Enumerations whose members, cast to Int32, form the module and alarm numbers of alarm codes.
 */
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager.TestNode
{
  public enum ModuleId
  {
    TestNode = 999
  };


  public enum AlarmCodes
  {
    /// <summary>
    /// Unknown alarm.
    /// </summary>
    UnknownAlarm,
    TestNodeDatabasePropertyStringAlarm,
    TestPortReadingStringWithRowIndex2Alarm
  }
}
