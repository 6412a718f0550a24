/*
 * Sets out what every wizard shares: an init call, two page-number tables keyed by string, and
 * page constructors in a SortedDictionary. The SortedDictionary enumerates pages in ascending page
 * number. It also covers a XAML resource dictionary, a first page, and per-page tracking of loaded
 * content and custom actions.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interface containing common properties and methods for all wizards.
    /// </summary>
    public interface IGuiWizardBase
    {
        void InitGuiWizard();

        Dictionary<string, int> FemWizardPageDefinitions { get; }
        Dictionary<string, int> XTranWizardPageDefinitions { get; }
        SortedDictionary<int, ConstructorInfo> PagesConstructInfo { get; }
        ResourceDictionary WizardXamlResourceDict { get; set; }
        int FirstPage { get; }

        bool IsPageCustomActionRequired(int pageNr);
        void PagesUnLoaded(int nrOfPages);
        int GetWizardPageNumber(string pageTypeName);
        void PageContentLoaded(int pageNr, bool loaded);
        bool IsPageContentLoaded(int pageNr);
        bool UseNewMethodToSkipDisabledAndCollapsedPages();
    }
}
