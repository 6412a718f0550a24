using BELROBEX.EvveLia.View.Base;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public partial class DashBoard : BaseView
    {
        /// <summary>
        /// Header buttons and tiles are declared in XAML only.
        /// </summary>
        public DashBoard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Key presses go to the view model's KeyDownCommand.
        /// </summary>
        private void DashBoard_KeyDown(object sender, KeyEventArgs e)
        {
            (DataContext as DashBoardVM)?.KeyDownCommand.Execute(e);
        }
    }
}
