/*
 * Builds the 13-byte alarm payload: the subsystem byte, two node bytes, the slot, two bytes
 * carrying the 12-bit alarm code and active flag, then seven bytes of UTC or local time.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class MessageBuilderForProtocol_1 : IMessageBuilder
    {
        public byte[] GetPayloadBytes(int subSystemCode, int nodeNumber, int nodeCode, int slotNumber, int casAlarmCode, bool cleared,
            BELROBEX.Common.AlarmSeverity alarmSeverity, int nodeNumberMode, bool timeUTC)
        {
            DateTime now;
            if (timeUTC) now = DateTime.UtcNow;
            else now = DateTime.Now;
            byte[] payload = new byte[13];
            payload[0] = (byte)((subSystemCode & 0xff));
            // Mode 2 sends the node number as a big-endian 16-bit value; for example, 1234 =
            // 0x04D2 gives 0x04, 0xD2. Any other mode sends the low bytes of nodeCode and then
            // nodeNumber.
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
            // Bits 8 to 11 of the alarm code go in the low nibble, and 0x10 marks an alarm that is
            // not cleared. Code 0x3A7 gives 0x13 when active and 0x03 when cleared; bits above 11
            // are dropped.
            payload[4] = (byte)((casAlarmCode >> 8) & 0x0f);
            if (cleared) payload[4] |= 0x00;
            else payload[4] |= 0x10;
            payload[5] = ((byte)(casAlarmCode & 0xff));
            payload[6] = ((byte)(now.Year / 100) );
            payload[7] = ((byte)(now.Year % 100));
            payload[8] = ((byte)now.Month);
            payload[9] = ((byte)now.Day);
            payload[10] = ((byte)now.Hour);
            payload[11] = ((byte)now.Minute);
            payload[12] = ((byte)now.Second);
            return payload;
        }
    }
}
