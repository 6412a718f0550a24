/*
 * Code-behind for a user control whose constructor loads its XAML markup and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;

namespace BELROBEX.EvveLia
{
	/// <summary>
	/// Interaction logic.
	/// </summary>
	public partial class MyPlotterBase: UserControl
	{
		#region Constructors
		public MyPlotterBase()
		{
            InitializeComponent();
		}
		#endregion
    }
}
