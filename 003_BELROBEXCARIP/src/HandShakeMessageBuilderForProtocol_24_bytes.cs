/*
 * Builds the 24-byte handshake frame. It holds two fixed lead bytes, the low byte of the subsystem
 * code, a fixed 0x04, ten zero bytes, and seven bytes of UTC or local time. A one-byte checksum
 * and two fixed trailing bytes end the frame.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class HandShakeMessageBuilderForProtocol_24_bytes : IHandShakeMessageBuilder
    {
        private int CheckSum(byte[] message, int length)
        {
            // Sums the first length bytes as an int; callers keep only its low 8 bits.
            int cs = 0;
            for (int i = 0; i < length; i++)
            {
                cs += message[i];
            }
            return cs;
        }

        public byte[] GetHandShakeMessage(int protocolVersion, bool time_utc, int subSystemCode)
        {
            byte[] message = null;
            DateTime now;
            if (time_utc)
                now = DateTime.UtcNow;
            else
                now = DateTime.Now;

            message = new byte[24];
            message[0] = (byte)0x10;
            message[1] = (byte)0x02;
            message[2] = (byte)(subSystemCode & 0xFF);
            message[3] = (byte)0x04;
            message[4] = (byte)0;
            message[5] = (byte)0;
            message[6] = (byte)0;
            message[7] = (byte)0;
            message[8] = (byte)0;
            message[9] = (byte)0;
            message[10] = (byte)0;
            message[11] = (byte)0;
            message[12] = (byte)0;
            message[13] = (byte)0;
            // The year takes two bytes, the century and then the year within it: 2024 gives 20,
            // then 24.
            message[14] = (byte)(now.Year / 100);
            message[15] = (byte)(now.Year % 100);
            message[16] = (byte)(now.Month);
            message[17] = (byte)(now.Day);
            message[18] = (byte)(now.Hour);
            message[19] = (byte)(now.Minute);
            message[20] = (byte)(now.Second);
            // The checksum covers bytes 0 to 20, so it must be set after the timestamp; a sum of
            // 300 stores 300 & 0xFF = 44.
            message[21] = (byte)(CheckSum(message, 21) & 0xff);
            message[22] = (byte)0x10;
            message[23] = (byte)0x03;
            return message;
        }
    }
}
