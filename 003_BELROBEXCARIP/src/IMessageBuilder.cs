/*
 * Turns one alarm's node, slot, code, cleared flag and severity into one protocol's payload bytes.
 */
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public interface IMessageBuilder
    {
        byte[] GetPayloadBytes(int subSystemCode, int nodeNumber, int nodeCode, int slotNumber, int casAlarmCode, bool cleared, BELROBEX.Common.AlarmSeverity alarmSeverity, int nodeNumberMode, bool time_UTC);
    }
}
