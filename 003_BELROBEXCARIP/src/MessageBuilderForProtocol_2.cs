/*
 * Builds the 14-byte alarm payload. It matches protocol 1's layout except for a fixed 0xFF at byte
 * 6, which pushes the seven time bytes to positions 7 to 13.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class MessageBuilderForProtocol_2 : IMessageBuilder
    {
        public byte[] GetPayloadBytes(int subSystemCode, int nodeNumber, int nodeCode, int slotNumber, int casAlarmCode, bool cleared,
            BELROBEX.Common.AlarmSeverity alarmSeverity, int nodeNumberMode, bool timeUTC)
        {
            DateTime now;
            if (timeUTC) now = DateTime.UtcNow;
            else now = DateTime.Now;
            byte[] payload = new byte[14];
            payload[0] = (byte)((subSystemCode & 0xff));
            // With mode 2 the node number fills both bytes, high byte first, and nodeCode is not
            // sent. Any other mode sends nodeCode then nodeNumber, one low byte each.
            if (nodeNumberMode == 2) // Use  the 4 digit code (nodeNumber is 0-9999)
            {
                payload[1] = (byte)((nodeNumber >> 8) & 0xff); // 高位在前
                payload[2] = (byte)(nodeNumber & 0xff);
            }
            else  // Use 2 digit plus 2 digit code
            {
                payload[1] = (byte)((nodeCode & 0xff));
                payload[2] = (byte)((nodeNumber & 0xff));
            }
            payload[3] = (byte)((slotNumber & 0xff));
            // The low nibble holds alarm-code bits 8 to 11, and 0x10 is set only when the alarm is
            // not cleared; code 0x5FF active gives 0x15.
            payload[4] = (byte)((casAlarmCode >> 8) & 0x0f);
            if (cleared) payload[4] |= 0x00;
            else payload[4] |= 0x10;
            payload[5] = (byte)(casAlarmCode & 0xff);
            // This fixed byte is the only difference from protocol 1 and shifts every time byte by
            // one.
            payload[6] = (byte)(0xFF);
            payload[7] = ((byte)(now.Year / 100) );
            payload[8] = ((byte)(now.Year % 100));
            payload[9] = ((byte)now.Month);
            payload[10] = ((byte)now.Day);
            payload[11] = ((byte)now.Hour);
            payload[12] = ((byte)now.Minute);
            payload[13] = ((byte)now.Second);
            return payload;
        }
    }
}
