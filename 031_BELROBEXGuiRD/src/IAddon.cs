/*
 * Describes an add-on by name, with checks for enabled and visible, and a view model it
 * initializes.
 */
using BELROBEX.Common;
using System.Windows.Controls;

namespace BELROBEX.GuiRD
{
    public interface IAddon
    {
        string Name { get; }

        bool IsEnabled();
        bool IsVisible();

        void InitViewModel();
        AddonViewModel ViewModel { get; }
    }
}
