using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The rest of the Nx0 switch of the element manager: whether its agent answers.
    /// </summary>
    public abstract partial class Nx0xx
    {
        /// <summary>
        /// Asks the switch's agent for its up time (sysUpTime, SNMPv2-MIB); the result tells
        /// whether it answers.
        /// </summary>
        private void Ping(ref MethodResult result)
        {
            GetSnmpManager().Read<long>(GetIpAddress(), "1.3.6.1.2.1.1.3.0", SNMPType.TimeTicks, ref result);
        }
    }
}
