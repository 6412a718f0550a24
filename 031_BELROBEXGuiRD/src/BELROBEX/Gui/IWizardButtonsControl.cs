/*
 * Pairs a caption string with an ICommand for each of a wizard's add, delete and reset buttons, so
 * a view can bind both.
 */
using System.Windows.Input;

namespace BELROBEX.Gui
{
    public interface IWizardButtonsControl
    {
        string AddContent { get; }
        string DeleteContent { get; }
        string ResetContent { get; }

        ICommand AddCommand { get; }
        ICommand DeleteCommand { get; }
        ICommand ResetCommand { get; }
    }
}
