/*
 * A view built on BaseView rather than UserControl; its own constructor only builds the content
 * declared in its XAML.
 */
using DevExpress.Xpf.Bars;
using BELROBEX.EvveLia.View.Base;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ManageGenericDevicesTool.xaml
    /// </summary>
    public partial class ManageGenericDevicesTool : BaseView
    {
        #region Public Methods

        public ManageGenericDevicesTool()
        {
            InitializeComponent();
        }

        #endregion Public Methods
    }
}
