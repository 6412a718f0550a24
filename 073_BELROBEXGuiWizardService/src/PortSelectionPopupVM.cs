using DevExpress.Xpf.Grid;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System.Collections.ObjectModel;
using System.Windows;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Holds the rows of the port selection popup; it keeps no backend data, so dispose has nothing
    /// to release.
    /// </summary>
    public class PortSelectionPopupVM : BaseControl
    {
        public ObservableCollection<ElementRowTag> Rows { get; private set; }

        public PortSelectionPopupVM()
        {
            Rows = new ObservableCollection<ElementRowTag>();
        }

        /// <summary>
        /// This method gets called by the <see cref="BaseControl"/> and the <see cref="MonitoringControlVM"/>
        /// to free all backend-data related to this view model. Therefore any instances used inside of this view model must be released here.
        /// </summary>
        protected override void OnDispose()
        {
        }
    }
}
