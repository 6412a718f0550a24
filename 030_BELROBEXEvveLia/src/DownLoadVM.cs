using System;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using GalaSoft.MvvmLight.Command;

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
        private ICommand upgradeAllCommand;
        private ICommand commitAllCommand;
        private ICommand acceptAllCommand;
        private ICommand resetAllCommand;
        private ICommand fallbackAllCommand;

        /// <summary>
        /// The views of the wizards' pages (the dialog merges it once into the application's resources).
        /// </summary>
        private static ResourceDictionary wizardPageViews;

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

        /// <summary>
        /// The bar's Upgrade all, Commit all, Accept all, Reset all and Fallback all: each opens its wizard over the
        /// version tree's network.
        /// </summary>
        public ICommand UpgradeAllCommand => upgradeAllCommand ?? (upgradeAllCommand = new RelayCommand(() => ShowWizard(new UpgradeWizard.GuiUpgradeWizard(VersionTree.Network))));

        public ICommand CommitAllCommand => commitAllCommand ?? (commitAllCommand = new RelayCommand(() => ShowWizard(new CommitWizard.GuiCommitWizard(VersionTree.Network))));

        public ICommand AcceptAllCommand => acceptAllCommand ?? (acceptAllCommand = new RelayCommand(() => ShowWizard(new AcceptWizard.GuiAcceptWizard(VersionTree.Network))));

        public ICommand ResetAllCommand => resetAllCommand ?? (resetAllCommand = new RelayCommand(() => ShowWizard(new ResetWizard.GuiResetWizard(VersionTree.Network))));

        public ICommand FallbackAllCommand => fallbackAllCommand ?? (fallbackAllCommand = new RelayCommand(() => ShowWizard(new FallbackWizard.GuiFallbackWizard(VersionTree.Network))));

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
        /// Shows the wizard in its dialog; the version tree is read again when it has ended.
        /// </summary>
        private void ShowWizard(GuiWizard wizard)
        {
            wizard.WizardXamlResourceDict = wizardPageViews ?? (wizardPageViews = new ResourceDictionary { Source = new Uri("/EvveLia;component/Wizard/RDDownloadWizards.xaml", UriKind.Relative) });
            new WizardDialogViewModel(wizard, Statics.Icon).ShowWindow(Statics.MainWindow);
            RefreshDataManual();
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
