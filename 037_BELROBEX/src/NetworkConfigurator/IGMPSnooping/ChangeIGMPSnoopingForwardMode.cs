using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// Class representing the domain event triggered when igmp snooping mode is changed.
    /// </summary>
    public class ChangeIGMPSnoopingForwardMode : IDomainEvent
    {
        #region Properties (1)

        /// <summary>
        /// Carries the caller's result so that handlers can record failures and stop the mode
        /// change.
        /// </summary>
        public MethodResult Result { get; set; }

        #endregion
    }
}
