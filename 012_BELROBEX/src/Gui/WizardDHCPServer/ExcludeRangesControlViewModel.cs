using System.Collections.ObjectModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// The excluded ranges dialog of a pool: lists the pool's excluded ranges; the option page copies
    /// the list into the pool's row when the dialog is closed with OK.
    /// </summary>
    public class ExcludeRangesControlViewModel : BaseControl
    {
        private readonly DHCPPool pool;

        public ExcludeRangesControlViewModel(DHCPServerDataHandler dataHandler, DHCPPool pool)
        {
            this.pool = pool;
        }

        public ObservableCollection<ExcludeRangeRowTag> RangeCollection { get; } = new ObservableCollection<ExcludeRangeRowTag>();

        /// <summary>
        /// Fills the list from the pool's excluded ranges when the view is shown.
        /// </summary>
        public void FormLoaded()
        {
            RangeCollection.Clear();
            if (pool.ExcludedRanges == null)
            {
                return;
            }
            foreach (DHCPExcludedRange range in pool.ExcludedRanges)
            {
                RangeCollection.Add(new ExcludeRangeRowTag(range.StartIPAddress, range.EndIPAddress));
            }
        }
    }
}
