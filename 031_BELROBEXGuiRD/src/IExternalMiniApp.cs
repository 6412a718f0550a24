/*
 * Describes a loadable mini app with a name, a view model and its own resource dictionary.
 */
using System.Windows;

namespace BELROBEX.GuiRD
{
    public interface IExternalMiniApp
    {
        string Name { get; }
        ExternalMiniAppViewModel ViewModel { get; }
        ResourceDictionary ResourceDictionary { get; }

        void LoadMiniApp();
    }
}
