/*
 * Keeps a list view's multi-selection of first digits in step with the view model found in
 * DataContext. On load it copies the view model's chosen digits into the list's selection before
 * subscribing to SelectionChanged, so that preselection is not sent back. After that, each
 * selection change pushes the selection to the view model, and unload removes the handler.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Interaction logic for CreateValidInputPattern.xaml
    /// </summary>
    public partial class CreateValidInputPattern : UserControl
    {
        public CreateValidInputPattern()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CreateValidInputPatternVM;
            // When DataContext is null or another type, nothing is preselected, yet the handler is
            // still attached below.
            if (vm != null)
            {
                foreach (var first in vm.GetSelectedFirstDigitsOfInternalNumberingScheme())
                {
                    FirstDigitsOfInternalNumberingSchemeListView.SelectedItems.Add(first);
                }
            }

            FirstDigitsOfInternalNumberingSchemeListView.SelectionChanged += FirstDigitsOfInternalNumberingSchemeListView_OnSelectionChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again after the control re-enters the visual tree, so removing the
            // handler here keeps handlers from stacking.
            FirstDigitsOfInternalNumberingSchemeListView.SelectionChanged -= FirstDigitsOfInternalNumberingSchemeListView_OnSelectionChanged;
        }

        private void FirstDigitsOfInternalNumberingSchemeListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as CreateValidInputPatternVM;
            if(vm != null)
            {
                // The whole current selection is sent, not the added or removed items in e, and
                // any selected item that is not an int is dropped.
                var firstDigitsOfInternalNumberingSchemeCollection = FirstDigitsOfInternalNumberingSchemeListView.SelectedItems.OfType<int>().ToList();
                vm.SetSelectedFirstDigitsOfInternalNumberingScheme(firstDigitsOfInternalNumberingSchemeCollection);
            }
        }
    }
}
