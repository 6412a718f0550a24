/*
 * View-model types for picking one LSP among several candidates that run over the same shared
 * path, with display strings precomputed for the wizard. SharedLspInfo holds the candidate LspInfo
 * entries for one SharedLspId and keeps at most one of them selected. Selecting a candidate first
 * asks the owning view model's LabelsChanged to accept its link labels. If it is accepted, the
 * candidate marks itself selected and hands itself to its group's SelectedLsp. The group then
 * clears the previous selection and raises change notifications.
 */
using GuiModel;
using BELROBEX.Common;
using BELROBEX.Gui.WizardConnection;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses
{
    [DebuggerDisplay("({Lsp.LspId}) Selected={IsSelected} For {MyConnectionString()}")]
    public class LspInfo : INotifyPropertyChanged
    {
        private bool isSelected;
        public SharedLspInfo TheSharedLsp { get; private set; }

        public LSPInfo Lsp { get; private set; }

        public string Id { get; private set; }

        public bool AllowEditing { get; private set; }

        public bool IsSharedWithMoreThenOne { get; private set; }

        public string IsShareableLspString { get; private set; }
        public string BfdInterval { get; private set; }
        public string ConnectionsString { get; private set; }
        public string ConnectionString { get; private set; }
        public string OthersString { get; private set; }
        public string ShareWithString { get; private set; }
        public string ShortName { get; private set; }

        /// <summary>
        /// Nullable so it can bind to a checkbox; null is stored as false. Only selecting runs the
        /// labels check, so deselecting never fails.
        /// </summary>
        public bool? IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }
                // If the owner refuses the labels, the field stays unchanged and no notification
                // is raised.
                if (value == true && !TheSharedLsp.OwnerVm.LabelsChanged(LspLinkLabels))
                {
                    return;
                }
                isSelected = value == true;
                if (value == true)
                {
                    // This reaches the group setter, which clears the previous selection in the
                    // group.
                    TheSharedLsp.SelectedLsp = this;
                }

                OnPropertyChanged("IsSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts empty in the constructor and is what the owner checks when this entry is
        /// selected.
        /// </summary>
        public List<LspLinkLabelInfo> LspLinkLabels { get; private set; }

        public LspInfo(SharedLspInfo owner, LSPInfo lsp, bool selected)
        {
            TheSharedLsp = owner;
            LspLinkLabels = new List<LspLinkLabelInfo>();
            isSelected = selected;
            Lsp = lsp;
            // An LspId of -1 marks a new, editable entry and always gets "00". Otherwise the id is
            // joined to the group id, e.g. LspId 5 in group "G" gives "5_G".
            Id = Lsp.LspId == -1 ? "00" : Lsp.LspId + "_" + TheSharedLsp.Id;
            ConnectionsString = lsp.IsShareableLsp ? lsp.ConnectionList.Count.ToString() : "-";
            AllowEditing = lsp.LspId == -1;
            // The stored interval is divided by ten and shown with one decimal place, e.g. 35
            // becomes "3.5" followed by the translated "ms" unit.
            BfdInterval = (lsp.BfdInterval / 10f).ToString("n1") + " " + GuiTranslation.Translate("ms", ModuleType.Wizard);
            OthersString = string.Format(GuiTranslation.Translate("SharedLspShareWithOthers", ModuleType.Wizard), lsp.ConnectionList.Count);
            ConnectionString = AllowEditing
                ? string.Format(GuiTranslation.Translate("SharedLspShareWithNew", ModuleType.Wizard))
                : string.Join<Address>("\r\n", lsp.ConnectionList);
            IsSharedWithMoreThenOne = lsp.ConnectionList.Count > 1;
            IsShareableLspString = GuiTranslation.Translate(lsp.IsShareableLsp ? "Yes" : "No", ModuleType.MainApp);
            // Counts the connections after the first, which is shown by name. Three connections
            // give the first address plus "2" others; a single connection uses the "None" texts.
            int otherCount = lsp.ConnectionList.Count - 1;
            ShareWithString = AllowEditing
                ? string.Format(GuiTranslation.Translate("SharedLspShareWithNewBfd", ModuleType.Wizard), BfdInterval)
                : otherCount == 0
                    ? string.Format(GuiTranslation.Translate("SharedLspShareWithNone", ModuleType.Wizard), lsp.ConnectionList[0], BfdInterval)
                    : string.Format(GuiTranslation.Translate("SharedLspShareWith", ModuleType.Wizard), lsp.ConnectionList[0], otherCount, BfdInterval);
            ShortName = AllowEditing
                ? string.Format(GuiTranslation.Translate("SharedLspShareWithNewBfd", ModuleType.Wizard), BfdInterval)
                : otherCount == 0
                    ? string.Format(GuiTranslation.Translate("SharedLspShareWithNoneShortName", ModuleType.Wizard), lsp.ConnectionList[0], BfdInterval)
                    : string.Format(GuiTranslation.Translate("SharedLspShareWithShortName", ModuleType.Wizard), lsp.ConnectionList[0], otherCount, BfdInterval);
        }

        /// <summary>
        /// Equality and hash use only LspId, so entries with the same id count as equal even when
        /// their other data differs. The Except and Single calls in SharedLspInfo.SelectedLsp
        /// depend on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            LspInfo theLsp = obj as LspInfo;
            if (theLsp == null)
            {
                return false;
            }
            return Equals(theLsp);
        }

        protected bool Equals(LspInfo other)
        {
            return Lsp.LspId == other.Lsp.LspId;
        }

        public override int GetHashCode()
        {
            return Lsp.LspId;
        }

        /// <summary>
        /// Used only by the DebuggerDisplay attribute.
        /// </summary>
        private string MyConnectionString()
        {
            return Lsp.ConnectionList.ToCommaSeparatedString();
        }
    }
    [DebuggerDisplay("#{EligibleLsps.Count}: {SharedLspId.SourceNode} --> {SharedLspId.DestinationNode} via {Links()}")]
    public class SharedLspInfo : INotifyPropertyChanged
    {
        public WizardMPLSLabelSelectionViewModel OwnerVm { get; private set; }

        public SharedLspId SharedLspId { get; private set; }

        public string Id { get; private set; }

        public List<LspInfo> EligibleLsps { get; private set; }
        public bool IsSharedLsp { get; set; }

        public LspInfo SelectedLsp
        {
            // SingleOrDefault throws if more than one entry is selected, so the setter must keep
            // at most one selected.
            get { return EligibleLsps.SingleOrDefault(lsp => lsp.IsSelected == true); }
            set
            {
                // Except removes the new value by LspId, so previousLsp is any other entry that is
                // already selected.
                LspInfo previousLsp = EligibleLsps.Except(new[] { value })
                    .FirstOrDefault(lsp => lsp.IsSelected == true);
                // A null value is ignored, so the selection cannot be cleared through this setter.
                if (value == null || value.Equals(previousLsp))
                {
                    return;
                }
                // Single throws if the value is not one of this group's entries.
                LspInfo me = EligibleLsps.Single(lsp => lsp.Equals(value));
                // When reached from LspInfo.IsSelected, the entry is already selected and this is
                // skipped. Otherwise the entry's setter runs the labels check and re-enters this
                // setter.
                if (me.IsSelected != true)
                {
                    // force call to setter for labels check
                    me.IsSelected = true;
                }
                // False when the labels check refused the entry, and then nothing changes.
                if (me.IsSelected == true)
                {
                    if (previousLsp != null)
                    {
                        // The old selection is cleared only once the new path is accepted, so a
                        // refused path leaves it in place.
                        previousLsp.IsSelected = false;
                    }

                    OnPropertyChanged("SelectedLsp");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handlers = PropertyChanged;
            if (handlers != null)
            {
                handlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public SharedLspInfo(WizardMPLSLabelSelectionViewModel ownerVm, LSPInfo lsp)
        {
            EligibleLsps = new List<LspInfo>();
            OwnerVm = ownerVm;
            // The group's identity comes from the LSP it was created from, and Id is its string
            // form.
            SharedLspId = new SharedLspId(lsp);
            Id = SharedLspId.ToString();
            IsSharedLsp = lsp.IsShareableLsp;
        }

        public LspInfo GetEligibleLspByLspInfo(LSPInfo lsp)
        {
            // Single throws unless exactly one entry wraps an LSPInfo that equals the argument.
            return EligibleLsps.Single(e => e.Lsp.Equals(lsp));
        }

        private string Links()
        {
            return SharedLspId.Links.ToCommaSeparatedString();
        }
    }
}
