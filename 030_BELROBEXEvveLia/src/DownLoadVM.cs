using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The download mini app: the version tree of the measured nodes and their cards (one Card a
    /// MeasuredCard, its properties linked), the row the view selects, and the element the view
    /// expands the tree to when another mini app navigates here.
    /// </summary>
    public class DownLoadVM : MiniAppVM, IDownLoadVMNavigator
    {
        private Address navigateToAddress;
        private object selectedObject;

        public DownLoadVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_DownLoad;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
            VersionTree = new VersionTree();
            RefreshDataManual();
        }

        public VersionTree VersionTree { get; private set; }

        /// <summary>
        /// The view, set by the view when it is loaded with this view model.
        /// </summary>
        public DownLoad DownLoadView { get; set; }

        public DownLoad MyDownLoad { get; set; }

        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                selectedObject = value;
                OnPropertyChanged("SelectedObject");
            }
        }

        public Address NavigateToAddress
        {
            get { return navigateToAddress; }
            private set
            {
                navigateToAddress = value;
                OnPropertyChanged("NavigateToAddress");
            }
        }

        public void NavigateToElement(Address elementAddress)
        {
            NavigateToAddress = elementAddress;
        }

        /// <summary>
        /// Rebuilds the network part of the version tree from the model's measured nodes: a Node
        /// a node, a Card a measured card below it.
        /// </summary>
        public void RefreshDataManual()
        {
            if (Statics.ItsIModelIsNull)
            {
                return;
            }

            var network = VersionTree.Network;
            foreach (IElement measuredNode in Statics.ItsIModel.GetMeasuredNodes())
            {
                var node = new Node();
                if (!network.TryGetNode(measuredNode.ElementAddress, ref node))
                {
                    node = new Node { ElementAddress = measuredNode.ElementAddress };
                    network.AddNode(node);
                }

                MethodResult result = MethodResult.OK;
                foreach (var measuredCard in measuredNode.GetListChildren(ref result))
                {
                    var card = measuredCard as MeasuredCard;
                    if (card == null)
                    {
                        continue;
                    }

                    Card row = null;
                    if (!node.TryGetCard(card.ElementAddress, ref row))
                    {
                        row = new Card { ElementAddress = card.ElementAddress };
                        node.AddCard(row);
                    }
                    row.LinkProperties(card);
                }
            }
        }
    }
}
