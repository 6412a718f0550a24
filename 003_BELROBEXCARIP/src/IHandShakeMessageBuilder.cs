/*
 * Builds handshake bytes for a protocol version, subsystem and time base.
 */
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public interface IHandShakeMessageBuilder
    {
        byte[] GetHandShakeMessage(int protocolVersion,
            bool time_utc, int subSystemCode); 
    }
}
