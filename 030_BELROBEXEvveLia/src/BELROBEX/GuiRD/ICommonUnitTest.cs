/*
 * Contract for a view model exposing a graph, a followed node row, two node selection collections,
 * and commands to add or remove graphs.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BELROBEX.EvveLia;

namespace BELROBEX.GuiRD {
    public interface ICommonUnitTest
    {
        IMyGraphBase MyGraphBase { get; }
        ElementRowTag NodeRowFollowMe { get; set; }
        ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }
        ObservableCollection<ElementRowTag> NodeSelectionElementsSelection { get; set; }
        ICommand AddGraphCommand { get; }
        ICommand RemoveGraphCommand { get; }
    }
}
