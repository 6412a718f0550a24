/*
 * Builds the 9-byte handshake: a fixed 0xFF, the subsystem's low byte, then century, year, month,
 * day, hour, minute and second. For example, 14:07:09 on 5 March 2024 gives 20, 24, 3, 5, 14, 7,
 * 9.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class HandShakeMessageBuilderForProtocol_9_bytes : IHandShakeMessageBuilder
    {
        public byte[] GetHandShakeMessage(int protocolVersion, bool time_utc, int subSystemCode)
        {
            DateTime now;
            if (time_utc)
                now = DateTime.UtcNow;
            else
                now = DateTime.Now;

            return new byte[] { (byte)0xFF, (byte)(subSystemCode & 0xFF), (byte)(now.Year / 100), (byte)(now.Year % 100), (byte)(now.Month),
                        (byte)(now.Day), (byte)(now.Hour), (byte)(now.Minute), (byte)(now.Second)};
        }
    }
}
