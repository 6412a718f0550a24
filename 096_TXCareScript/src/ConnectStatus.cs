/*
 * Connection state of a scripting context: not yet connected, connected, or failed.
 */
namespace TXCare_Script
{
    public enum ConnectStatus
    {
        NotConnected,
        Connected,
        ConnectionFailed
    }
}
