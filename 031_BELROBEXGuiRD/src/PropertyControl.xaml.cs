using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// The view of a PropertyControlViewModel: the property's label button and its content. The view
    /// model replays the button's storyboard when the property's behaviour changes.
    /// </summary>
    public partial class PropertyControl : UserControl
    {
        public PropertyControl()
        {
            InitializeComponent();
        }

        private void PropertyControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyControlViewModel oldViewModel && oldViewModel.ItsView == this)
            {
                oldViewModel.ItsView = null;
            }
            if (e.NewValue is PropertyControlViewModel newViewModel)
            {
                newViewModel.ItsView = this;
            }
        }
    }
}
