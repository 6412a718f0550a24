/*
 * Extends the shared wizard base with what configuration wizards need. This includes category and
 * usage, the element address and address type being configured, a modify flag, and page counts and
 * entry pages. Data is retrieved either as raw WCF wizard data or through a data handler. The
 * wizard also reports involved elements, connection and wizard info, optional counter properties
 * and a tree view handler. Callers can mark several pages at once as content-loaded or needing a
 * custom action.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Collections.Generic;
using System.Reflection;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interface containing common properties and methods for configuration wizards.
    /// </summary>
    public interface IGuiWizard : IGuiWizardBase
    {
        /// <summary>
        /// Category and usage come from enums nested in GuiWizard.
        /// </summary>
        GuiWizard.EnumWizardCategory WizardCategory { get; set; }
        GuiWizard.EnumWizardUsage WizardUsage { get; set; }
        bool ClearData { get; set; }
        string ProtocolType { get; set; }
        AddressSubtypes AddressSubtype { get; set; }
        bool WizardDataFetched { get; set; }
        BELROBEX.WCFWizardData WizardData { get; set; }
        ConstructorInfo Layer3Constructor { get; set; }
        IAppControlFactory AppControlFactory { get; set; }
        Address WizardTag { get; }
        string WizardIcon { get; }
        int ReviewPageDiff { get; }
        bool PrevButtonEnabled { get; set; }
        AddressType AddressType { get; }
        Address ElementAddress { get; set; }
        bool ModifyAction { get; set; }
        int NumberOfPages { get; set; }
        int ModifyPageEntry { get; }
        string WizardName { get; }

        /// <summary>
        /// The two out overloads return the fetched data either as raw wizard data or wrapped in a
        /// data handler.
        /// </summary>
        bool RetrieveData(out BELROBEX.WCFWizardData objectData);
        bool RetrieveData(out BELROBEX.WizardDataHandler dataHandler);
        /// <summary>
        /// Hands out counter properties through an out parameter alongside the bool result.
        /// </summary>
        bool MonitorCountersAvailable(out ICounterProperties counterProperties);
        ITreeViewHandler RetrieveTreeViewhandler();
        bool RetrieveLayer3Data();
        string RetrieveInfoPicture();
        List<IElement> GetInvolvedElements(BELROBEX.WCFWizardData objectData);
        ConnectionInfo GetConnectionInfo();
        IWizardInfo GetWizardInfo();
        int GetSummaryPageNumber();
        BELROBEX.WizardDataHandler GetDataHandler();
        /// <summary>
        /// These batch calls take a list of page numbers and set one flag for all of them.
        /// </summary>
        void MultiplePageContentLoaded(List<int> pageNumbers, bool loaded);
        void PageCustomActionNeeded(int pageNr, bool customAction);
        void MultiplePageCustomActionNeeded(List<int> pageNumbers, bool customAction);
    }
}
