/*
 * Exposes the alarm server's calls to retrieve alarm ids, retrieve alarms and acknowledge alarms
 * through the HTTP service base class. Each override forwards its arguments to the AlarmServer
 * given at construction and returns its result unchanged, keeping no state of its own.
 */
using System.Collections.Generic;
using BELROBEX.Alarms;
using BELROBEX.Common;

namespace BELROBEX.LogServer
{
  public class AlarmServerHttp : WCFAlarmServerHttp
  {
    private AlarmServer alarmServer;

    public AlarmServerHttp(AlarmServer alarmServer)
    {
      this.alarmServer = alarmServer;
    }

    public override List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result)
    {
      return alarmServer.RetrieveAlarmIDs(cookie, out result);
    }

    public override List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie,
      out MethodResult result)
    {
      return alarmServer.RetrieveAlarms(alarmIDs, cookie, out result);
    }

    public override void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
    {
      alarmServer.AcknowledgeAlarms(alarmIDs, cookie, out result);
    }
  }
}
