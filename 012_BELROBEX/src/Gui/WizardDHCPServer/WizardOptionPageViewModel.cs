/*
 * Lets the user attach DHCP options and excluded address ranges to the pools of a DHCP server
 * wizard. LoadPage builds one row per pool from the data handler, and the user picks a row. Each
 * command then opens a tool window whose view model works on that row's pool. Pressing OK rewrites
 * the row's displayed text lists from the dialog's collections and marks the summary page for
 * reload. The wizard's page-loaded flag decides whether LoadPage rebuilds the table, and NextPage
 * and PageLoaded set and clear a wait cursor around page changes.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardOptionPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// One row per pool in DataHandler.DhcpPools, rebuilt by FillDhcpPoolTable; each row
        /// carries its pool in TagDhcpPool plus the text lists shown for options and excluded
        /// ranges.
        /// </summary>
        public ObservableCollection<DhcpRowTag> DhcpPoolRowTags { get; set; } = new ObservableCollection<DhcpRowTag>();
        /// <summary>
        /// Only ever cleared here, whenever a new single selection is set; nothing in this class
        /// adds to it.
        /// </summary>
        public ObservableCollection<DhcpRowTag> SelectedDhcpPoolRowTags { get; set; } = new ObservableCollection<DhcpRowTag>();

        private DHCPServerDataHandler dataHandler;

        private DhcpRowTag selectedDhcpPoolRowTag;

        private DHCPPool selectedDhcpPool;

        public WizardOptionPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        public DhcpRowTag SelectedDhcpPoolRowTag
        {
            get { return selectedDhcpPoolRowTag; }
            set
            {
                // A null value is ignored, so a binding that clears the selection leaves the
                // previous row and pool in place and both commands stay enabled.
                if (value == null) return;

                selectedDhcpPoolRowTag = value;
                // The row's pool is cached so both dialogs are handed that same pool object.
                selectedDhcpPool = selectedDhcpPoolRowTag.TagDhcpPool;
                SelectedDhcpPoolRowTags.Clear();
            }
        }

        public DHCPServerDataHandler DataHandler
        {
            get
            {
                // The handler is rebuilt whenever the wizard's data object has been replaced, so
                // it never works on an outdated object; if WizardData is not a
                // DHCPServerWizardData, the handler is given null.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new DHCPServerDataHandler(ItsGuiWizard.WizardData as DHCPServerWizardData);
                }
                return dataHandler;
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardDhcpPoolOptions", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Skips the rebuild while the wizard still marks this page as loaded. PageLoaded sets
            // the mark, and the pool config page clears it after adding or removing pools, so the
            // table is rebuilt only after such changes.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            FillDhcpPoolTable();
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            // Clears the wait cursor that NextPage set on the page that was left.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void FillDhcpPoolTable()
        {
            DhcpPoolRowTags.Clear();
            foreach (var pool in DataHandler.DhcpPools)
            {
                DhcpPoolRowTags.Add(new DhcpRowTag(pool));
            }
        }

        private void ReloadOtherPages()
        {
            // Only the summary page is reset, so its next LoadPage picks up the changed options or
            // ranges.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        #region CreateOptionCommand

        private ICommand createOptionCommand;
        public ICommand CreateOptionCommand
        {
            get { return createOptionCommand ?? (createOptionCommand = new RelayCommand(CreateOptionCommandExecute, () => CanCreateOptionCommand)); }
        }

        private bool CanCreateOptionCommand
        {
            get
            {
                if (SelectedDhcpPoolRowTag == null)
                    return false;
                return true;
            }
        }

        private void CreateOptionCommandExecute()
        {
            // The empty fallback pool is reached only when the selected row's TagDhcpPool is null,
            // since the command needs a selection.
            CreateOptionControlViewModel viewModel = new CreateOptionControlViewModel(DataHandler, selectedDhcpPool ?? new DHCPPool());

            ToolWindowViewModel toolVM = new ToolWindowViewModel(GuiTranslation.Translate("TitleWizardDhcpAddOptions", ModuleType.Wizard), viewModel, GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolVM.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), false, false);
            toolVM.OKButtonEvent += (s, e) =>
            {
                SelectedDhcpPoolRowTag.Options.Clear();

                foreach (var item in viewModel.OptionCollection)
                {
                    SelectedDhcpPoolRowTag.Options.Add(item.OptionNumber + " - " + item.OptionValue);
                }

                ReloadOtherPages();
            };

            toolVM.ShowWindow(null);
        }

        #endregion CreateOptionCommand

        #region ExcludeRangesCommand

        private ICommand excludeRangesCommand;
        public ICommand ExcludeRangesCommand
        {
            get { return excludeRangesCommand ?? (excludeRangesCommand = new RelayCommand(ExcludeRangesCommandExecute, () => CanExcludeRangesCommand)); }
        }

        private bool CanExcludeRangesCommand
        {
            get
            {
                if (SelectedDhcpPoolRowTag == null)
                    return false;
                return true;
            }
        }

        private void ExcludeRangesCommandExecute()
        {
            ExcludeRangesControlViewModel viewModel = new ExcludeRangesControlViewModel(DataHandler, selectedDhcpPool ?? new DHCPPool());

            ToolWindowViewModel toolVM = new ToolWindowViewModel(GuiTranslation.Translate("TitleWizardDhcpAddExcludeRanges", ModuleType.Wizard), viewModel, GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolVM.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), false, false);
            toolVM.OKButtonEvent += (s, e) =>
            {
                SelectedDhcpPoolRowTag.ExcludeRanges.Clear();

                foreach (var item in viewModel.RangeCollection)
                {
                    SelectedDhcpPoolRowTag.ExcludeRanges.Add(item.StartAddress + " - " + item.EndAddress);
                }

                ReloadOtherPages();
            };

            toolVM.ShowWindow(null);
        }
        #endregion
    }
}
