/*
 * Lets the user choose an MSTP region for each pending MSTP modification in the service wizard.
 * LoadPage adds one row per modification, offering a translated default entry followed by the
 * sorted conflicting regions. It does nothing once PageLoaded has marked the page as loaded.
 * NextPage and PrevPage both write each row's choice back to the handler's modifications, storing
 * null for the default entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class WizardMstpRegionSelectionVM : WizardBasePageViewModel
    {
        /// <summary>
        /// One grid row: the modification's address text as its name, the region choices, and the
        /// current choice both as text and as an index, where index 0 is the default entry.
        /// </summary>
        public class MultipleSelectionTag : RowTag
        {
            public string DisplayName { get; }
            public List<string> Regions { get; }
            public string RegionSelection { get; set; }
            public int RegionSelectionIndex { get; set; }

            public MultipleSelectionTag(MstpModificationInfo info, List<string> regions)
            {
                string noRegionSelected = GuiTranslation.Translate("MSTPDefaultRegion");
                DisplayName = info.ElementAddress.ToString();
                Regions = new List<string>() { noRegionSelected };
                // Sorts the passed list itself rather than a copy.
                regions.Sort();
                Regions.AddRangeIfNotInList(regions);
                RegionSelection = info.SelectedRegion ?? noRegionSelected;
                // A stored region that is not among the choices gives index -1, and an empty
                // stored region gives index 0 while RegionSelection keeps the empty text.
                RegionSelectionIndex = string.IsNullOrEmpty(info.SelectedRegion) ? 0 : Regions.IndexOf(info.SelectedRegion);
            }
        }

        private string pageMessage;
        private bool isValid = true;

        public ObservableCollection<MultipleSelectionTag> MstpRegionModificationCollection { get; } = new ObservableCollection<MultipleSelectionTag>();

        public WizardMstpRegionSelectionVM(GuiWizard gWiz) : base(gWiz)
        {
        }

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardSelectMstpRegion"); } }
        public override bool IsValid()
        {
            return isValid;
        }

        public override string PageMessage()
        {
            if (!isValid)
                return pageMessage;
            return String.Empty;
        }
        public override bool IsPreviousPageValid()
        {
            return true;
        }
        public override bool IsSuccess()
        {
            return true;
        }

        // If the page has been "visited" once we should not reload it.
        public override void LoadPage()
        {

            // Rows are only ever added here, so this check is what stops a second visit from
            // adding them twice.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            var handler = GetDataHandler();
            
            foreach (var modification in handler.MstpModifications)
            {
                var item = new MultipleSelectionTag(modification, handler.ConflictingMstpRegions);
                MstpRegionModificationCollection.Add(item);
            }
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            // Resets the wait cursor that navigation sets, as NextPage and PrevPage do here.
            Mouse.OverrideCursor = null;
        }
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Choices are saved in both directions, so stepping back keeps them as well.
            SetRegions();
        }
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            SetRegions();
        }

        public override int GetPrevPageDiff()
        {
            var handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            
            var gWiz = ItsGuiWizard as GuiServiceWizard;
            if (gWiz == null)
                return base.GetPrevPageDiff();

            // Jumps 6 pages back to the restrictions page when the service stays on one node and
            // one card, or is a local service.
            if ((gWiz.OnlyOneNode && gWiz.OnlyOneCard) || handler.IsLocalService)
                return 6; //Back from region -> restrictions
            else
                return base.GetPrevPageDiff();
        }

        private ServiceWizardDataHandler GetDataHandler()
        {
            return new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
        }
        
        private void SetRegions()
        {
            var handler = GetDataHandler();

            foreach (var regionModification in MstpRegionModificationCollection)
            {
                // Index 0 is the default entry, stored as null so that no region is chosen.
                var region = (regionModification.RegionSelectionIndex == 0) ? null : regionModification.RegionSelection;
                // Rows are matched back to their modifications by comparing the address text used
                // as DisplayName.
                handler.MstpModifications.FirstOrDefault(m => m.ElementAddress.ToString().Equals(regionModification.DisplayName)).SelectedRegion = region;
            }
        }
    }
}
