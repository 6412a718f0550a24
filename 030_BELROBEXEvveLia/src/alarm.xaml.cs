/*
 * Code-behind for the alarm view, a BaseView subclass whose constructor only builds the
 * XAML-defined content and adds no logic of its own.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.EvveLia.ViewModel;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for Alarm.xaml
    /// </summary>
    public partial class Alarm : BaseView
    {
        public Alarm()
        {
            this.InitializeComponent();
        }


    }
}
