using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Interface for external addons factory
    /// </summary>
    public interface IGuiAddonFactory
    {
        /// <summary>
        /// Loads the addons
        /// </summary>
        void LoadAddons();

        /// <summary>
        /// This method will get all addons
        /// </summary>
        IReadOnlyCollection<IAddon> GetAllAddons();
    }
}
