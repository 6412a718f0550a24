/*
 * A plain user control whose constructor only builds the content declared in its XAML, with no
 * theme set.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ModuleLogInfoTool.xaml
    /// </summary>
    public partial class ModuleLogInfoTool : UserControl
    {
        public ModuleLogInfoTool()
        {
            InitializeComponent();
        }
    }
}
