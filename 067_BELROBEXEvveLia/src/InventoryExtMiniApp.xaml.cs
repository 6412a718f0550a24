/*
 * Code-behind for a view based on View.Base.BaseView. Its only logic is the constructor, which
 * loads the layout declared in the XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PdfViewer;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Windows.Controls;
using DragEventArgs = System.Windows.DragEventArgs;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;

namespace BELROBEX.EvveLia
{
    public partial class InventoryExtMiniApp : View.Base.BaseView
    {
        #region C'tor

        public InventoryExtMiniApp()
        {
            // Builds the view's elements from the XAML, so named elements can't be used until this
            // call has run.
            InitializeComponent();
        }

        #endregion C'tor
    }
}
