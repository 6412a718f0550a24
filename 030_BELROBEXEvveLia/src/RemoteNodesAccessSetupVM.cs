/*
 * Builds a table of remote nodes and lets the user mark which ones are selected. FillTable asks
 * the model's IWCF_IM for a map from node address to a selected flag, looks up the measured node
 * element for each address and adds a row per network-address element, pre-selecting rows whose
 * flag is true. Every toggle goes through ElementSelected, which keeps the elementSelected list,
 * the row's ElementSelected flag and the bool in remoteNodeList in step. RemoteNodeList exposes
 * that same dictionary, and validation always succeeds.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;

    using Common;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using GUIModel;

    using GuiRD;

    public class RemoteNodesAccessSetupVM : BaseControl
    {
        /// <summary>
        /// One row per element; used to skip duplicates and to find an element's row when toggling.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Elements currently selected; membership decides whether ElementSelected adds or removes.
        /// </summary>
        private List<IElement> elementSelected = new List<IElement>();

        /// <summary>
        /// Replaced in FillTable with the server's dictionary, or with an empty one on failure;
        /// ElementSelected writes the user's choices straight into it.
        /// </summary>
        private Dictionary<Address, bool> remoteNodeList = new Dictionary<Address, bool>();

        private ICommand singleSelectCommand;

        #region TranslatedStrings

        public string BootDaemonIpAddress
        {
            get
            {
                return GuiTranslation.Translate("BootDaemonIpAddress");
            }
        }

        public string RemoteGuiNodesSetup
        {
            get
            {
                return GuiTranslation.Translate("RemoteGuiNodesSetup");
            }
        }

        #endregion

        #region Properties

        public Dictionary<Address, bool> RemoteNodeList
        {
            get
            {
                return this.remoteNodeList;
            }
        }

        /// <summary>
        /// Created empty in FillTable and not filled by this class; Select and Deselect act on
        /// whatever rows it holds.
        /// </summary>
        public ObservableCollection<ElementRowTag> SelectionElementsSelection { get; set; }

        public ObservableCollection<ElementRowTag> AllElements { get; set; }

        #endregion Properties

        public RemoteNodesAccessSetupVM()
        {
            this.FillTable();
        }

        private void FillTable()
        {
            MethodResult result = MethodResult.OK;
            this.AllElements = new ObservableCollection<ElementRowTag>();
            this.SelectionElementsSelection = new ObservableCollection<ElementRowTag>();

            // this is needed to show a the busy cursor when the tables are filling up
            this.AllElements.CollectionChanged += (a, b) => { Mouse.OverrideCursor = Cursors.Wait; };

            // Both failure paths, a null model and a failed or null fetch, show the same message;
            // only the second continues, with an empty list, so no rows are added.
            if (!Statics.ItsIModelIsNull)
            {
                this.remoteNodeList = Statics.ItsIModel.IWCF_IM.GetRemoteNodeList(out result);
                if (!result.Success || this.remoteNodeList == null)
                {
                    this.remoteNodeList = new Dictionary<Address, bool>();
                    DXMessageBox.Show(
                        Application.Current.MainWindow,
                        GuiTranslation.Translate("ServersNotReachable"),
                        GuiTranslation.Translate("ServersNotReachableTitle"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }

                foreach (var elem in this.remoteNodeList)
                {
                    // Addresses with no measured node element are skipped, but their entry stays
                    // in remoteNodeList with the server's value.
                    IElement nodeElement = Statics.ItsIModel.ModelGetMeasuredElement<MeasuredNode>(elem.Key);
                    if (nodeElement != null)
                    {
                        this.AddElementToTableX(nodeElement, elem.Value);
                    }
                }
            }
            else
            {
                DXMessageBox.Show(
                    Application.Current.MainWindow,
                    GuiTranslation.Translate("ServersNotReachable"),
                    GuiTranslation.Translate("ServersNotReachableTitle"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }

            // Restores the default cursor that each row addition overrode, also when nothing was
            // added.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Adds a row only for elements whose address is a network address and that have no row
        /// yet, so a repeated call does nothing. A selected element is put in elementSelected and
        /// its row flag set directly, without touching remoteNodeList.
        /// </summary>
        public void AddElementToTableX(IElement element, bool selected)
        {
            if (element.ElementAddress.AddressType == AddressType.NetworkAddress)
            {
                ElementRowTag rowTag = new ElementRowTag(element, null, false, false, string.Empty, string.Empty);
                if (!this.elementRowTag.ContainsKey(element))
                {
                    // Each row gets the shared SingleSelectCommand, which expects the row itself
                    // as its parameter.
                    rowTag.SelectCommand = this.SingleSelectCommand;
                    this.AllElements.Add(rowTag);
                    this.elementRowTag.Add(element, rowTag);
                    if (selected)
                    {
                        this.elementSelected.Add(element);
                        this.elementRowTag[element].ElementSelected = true;
                    }
                }
            }
        }

        #region Commands

        #region RelayCommands

        #region SingleSelect

        public ICommand SingleSelectCommand
        {
            get
            {
                // Created once; SingleSelect ignores any parameter that is not an ElementRowTag
                // with an element.
                return this.singleSelectCommand ?? (this.singleSelectCommand = new RelayCommand<object>(param => { SingleSelect(param); }));
            }
        }

        protected void SingleSelect(object tag)
        {
            var rowTag = tag as ElementRowTag;
            if (rowTag == null || rowTag.ItsElement == null)
            {
                return;
            }

            this.ElementSelected(rowTag.ItsElement);
        }
        #endregion SingleSelect

        #region Select

        public ICommand SelectCommand
        {
            get
            {
                return selectCommand ?? (selectCommand = new RelayCommand(Select));
            }
        }
        private ICommand selectCommand;

        /// <summary>
        /// Toggles only elements not yet selected, so Select never deselects anything.
        /// </summary>
        protected void Select()
        {
            foreach (ElementRowTag tag in this.SelectionElementsSelection) {
                if (!this.elementSelected.Contains(tag.ItsElement)) {
                    this.ElementSelected(tag.ItsElement);
                }
            }
        }
        #endregion Select

        #region Deselect

        public ICommand DeselectCommand
        {
            get
            {
                return deselectCommand ?? (deselectCommand = new RelayCommand(Deselect));
            }
        }
        private ICommand deselectCommand;

        /// <summary>
        /// The reverse of Select: only elements currently selected are toggled off.
        /// </summary>
        protected void Deselect()
        {
            foreach (ElementRowTag tag in this.SelectionElementsSelection) {
                if (this.elementSelected.Contains(tag.ItsElement)) {
                    this.ElementSelected(tag.ItsElement);
                }
            }
        }
        #endregion Deselect
        #endregion RelayCommands

        /// <summary>
        /// Toggles the element. Example: a node that came back true from the server becomes false
        /// in remoteNodeList after one click and true again after a second. The row and dictionary
        /// updates are skipped for an element with no row or no dictionary entry, while the list
        /// still changes.
        /// </summary>
        protected void ElementSelected(IElement element)
        {
            if (this.elementSelected.Contains(element))
            {
                this.elementSelected.Remove(element);
                if (this.elementRowTag.ContainsKey(element))
                {
                    if (this.elementRowTag[element].ElementSelected == true)
                    {
                        this.elementRowTag[element].ElementSelected = false;
                    }
                }

                if (this.remoteNodeList.ContainsKey(element.ElementAddress))
                {
                    this.remoteNodeList[element.ElementAddress] = false;
                }
            }
            else
            {
                this.elementSelected.Add(element);
                if (this.elementRowTag.ContainsKey(element))
                {
                    if (this.elementRowTag[element].ElementSelected == false)
                    {
                        this.elementRowTag[element].ElementSelected = true;
                    }
                }

                if (this.remoteNodeList.ContainsKey(element.ElementAddress))
                {
                    this.remoteNodeList[element.ElementAddress] = true;
                }
            }
        }

        #endregion Commands

        public override bool ControlValid
        {
            get
            {
                return this.IsValid();
            }

            set
            {
            }
        }

        /// <summary>
        /// Always valid: any selection, including none, is accepted.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }
    }
}
