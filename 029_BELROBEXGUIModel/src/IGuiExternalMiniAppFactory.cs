using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Interface for external MiniApps factory
    /// </summary>
    public interface IGuiExternalMiniAppFactory
    {
        /// <summary>
        /// This method will load all external MiniApps
        /// </summary>
        void LoadExternalMiniApps();

        /// <summary>
        /// This method will get all external MiniApps
        /// </summary>
        IReadOnlyCollection<IExternalMiniApp> GetAllExternalMiniApps();
    }
}
