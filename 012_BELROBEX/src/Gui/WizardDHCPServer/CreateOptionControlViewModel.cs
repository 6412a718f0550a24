using System.Collections.ObjectModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// The options dialog of a pool: lists the pool's options; the option page copies the list into
    /// the pool's row when the dialog is closed with OK.
    /// </summary>
    public class CreateOptionControlViewModel : BaseControl
    {
        private readonly DHCPPool pool;

        public CreateOptionControlViewModel(DHCPServerDataHandler dataHandler, DHCPPool pool)
        {
            this.pool = pool;
        }

        public ObservableCollection<OptionRowTag> OptionCollection { get; } = new ObservableCollection<OptionRowTag>();

        /// <summary>
        /// Fills the list from the pool's options when the view is shown.
        /// </summary>
        public void FormLoaded()
        {
            OptionCollection.Clear();
            if (pool.Options == null)
            {
                return;
            }
            foreach (DHCPOption option in pool.Options)
            {
                OptionCollection.Add(new OptionRowTag(option.Number, option.Value, option.Type.ToString()));
            }
        }
    }
}
