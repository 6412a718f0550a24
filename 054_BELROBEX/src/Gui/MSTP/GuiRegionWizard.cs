using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.MSTP.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// The MSTP region wizard, opened from the MSTP protocol list on an instance of the region:
    /// renames the region and changes its revision, interface modules and L2CP ports, four pages.
    /// </summary>
    public class GuiRegionWizard : GuiMstpWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(WizardModifyRegionPageVM).Name, 1 },
            { typeof(WizardSelectCardPageVM).Name, 2 },
            { typeof(WizardSummaryRegionPageVM).Name, 3 },
            { typeof(WizardMstpLoadPageViewModel).Name, 4 }
        };

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public GuiRegionWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(GuiRegionWizard).Name)
        {
        }

        /// <summary>
        /// The wizard is opened on an instance of the region (ElementAddress): the instance names its
        /// region, whose settings the server reads from the region's CIST.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            if (!base.RetrieveData(out objectData))
            {
                return false;
            }
            var dataHandler = new MstpDataHandler(objectData) { WizardStep = MstpDataHandler.WizardSteps.RetrieveRegionInstance };
            return RetrieveStep(dataHandler, out objectData);
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiRegionInfo();
        }
    }
}
