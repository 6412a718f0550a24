using BELROBEX.ElementManager;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// A link of the OMS between two ports.
    /// </summary>
    public interface ILink
    {
        /// <summary>
        /// The OMS's own address of the link.
        /// </summary>
        string OmsAddress { get; }

        string LinkType { get; }

        AlarmStateProperty.Values LinkState { get; set; }

        /// <summary>
        /// Takes the link state from its end ports (ETS links, whose ports report it).
        /// </summary>
        void UpdateLinkState();
    }
}
