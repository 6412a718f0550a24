/*
 * Builds the 24-byte alarm frame: fixed lead bytes, subsystem, active flag, big-endian node
 * number, slot, node code and severity code. Then come the 12-bit alarm code, a rolling sequence
 * number, two zero bytes, seven time bytes, a checksum over bytes 0 to 20, and fixed trailing
 * bytes. Unlike protocols 1 to 3, it ignores nodeNumberMode and always sends both node number and
 * node code.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class MessageBuilderForProtocol_4 : IMessageBuilder
    {
        /// <summary>
        /// Static, so every instance and every call draw from one sequence; it holds values from 0
        /// to 255.
        /// </summary>
        private static int alarm_sequence_number;

        private int CheckSum(byte[] message, int length)
        {
            int cs = 0;
            for(int i = 0; i < length; i++)
            {
                cs += message[i];
            }
            return cs;
        }

        public byte[] GetPayloadBytes(int subSystemCode, int nodeNumber, int nodeCode, int slotNumber, int casAlarmCode, bool cleared,
            BELROBEX.Common.AlarmSeverity alarmSeverity, int nodeNumberMode, bool timeUTC)
        {
            DateTime now;
            if (timeUTC) now = DateTime.UtcNow;
            else now = DateTime.Now;
            byte[] payload = new byte[24];
            payload[0] = 0x10;
            payload[1] = 0x02;
            payload[2] = (byte)((subSystemCode & 0xff));
            // The active flag is its own byte here, 1 for active and 0 for cleared, rather than a
            // bit beside the alarm code.
            if (cleared) payload[3] = 0x00;
            else payload[3] = 0x01;
            payload[4] = (byte)((nodeNumber >> 8) & 0xff);
            payload[5] = (byte)(nodeNumber & 0xff);
            payload[6] = ((byte)(slotNumber & 0xff));
            payload[7] = (byte)(nodeCode & 0xff);
            // Critical gives 1 and Warning gives 2. Major, Minor and Indeterminate give 3, and
            // None or any other value gives 0.
            if (alarmSeverity == AlarmSeverity.Critical)
                payload[8] = 0x01;
            else if (alarmSeverity == AlarmSeverity.Major)
                payload[8] = 0x03;
            else if (alarmSeverity == AlarmSeverity.Warning)
                payload[8] = 0x02;
            else if (alarmSeverity == AlarmSeverity.Minor)
                payload[8] = 0x03;
            else if (alarmSeverity == AlarmSeverity.None)
                payload[8] = 0x00;
            else
                if (alarmSeverity == AlarmSeverity.Indeterminate)
                    payload[8] = 0x03;
                else
                    payload[8] = 0x00;
            payload[9] = ((byte)((casAlarmCode >> 8) & 0x0f));
            payload[10] = ((byte)(casAlarmCode & 0xff));
            // The current number is sent and then advanced, wrapping after 255, so successive
            // calls send 0, 1, up to 255, then 0 again.
            payload[11] = (byte)(alarm_sequence_number & 0xff);
            alarm_sequence_number++;
            if (alarm_sequence_number > 255) alarm_sequence_number = 0;
            payload[12] = (byte)(0x00);
            payload[13] = (byte)(0x00);
            payload[14] = ((byte)(now.Year / 100) );
            payload[15] = ((byte)(now.Year % 100));
            payload[16] = ((byte)now.Month);
            payload[17] = ((byte)now.Day);
            payload[18] = ((byte)now.Hour);
            payload[19] = ((byte)now.Minute);
            payload[20] = ((byte)now.Second);
            // Set after bytes 0 to 20 are all filled, since it sums them; only the low 8 bits are
            // kept.
            payload[21] = (byte)(CheckSum(payload,21)&0xff);
            payload[22] = (byte)(0x10);
            payload[23] = (byte)(0x03);
            return payload;
        }
    }
}
