using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Finds a wizard's page classes by the short names of its page list (GuiWizard.LoadWizardPages). The wizard
    /// parts are built into one library, where several wizards hold pages of the same short name
    /// (WizardInfoPageViewModel, WizardSummaryPageVM, ...): a wizard takes only its own pages, those of the
    /// namespaces its page list names, that is the namespace of each listed page that one namespace alone holds,
    /// and of its own namespace (the last segment: BELROBEX.WizardPIM owns BELROBEX.Gui.WizardPIM).
    /// </summary>
    public static class WizardPageLookup
    {
        /// <summary>
        /// The page class of each listed name that the wizard owns, by name; a name no own namespace holds is left out.
        /// </summary>
        public static Dictionary<string, Type> FindPages(string wizardNamespace, ICollection<string> pageNames, IEnumerable<Type> pageTypes)
        {
            string ownSegment = LastSegment(wizardNamespace);
            var candidates = pageTypes.Where(type => pageNames.Contains(type.Name)).GroupBy(type => type.Name).ToList();
            var pageNamespaces = new HashSet<string>(candidates.Where(group => group.Count() == 1).Select(group => group.First().Namespace));

            var pages = new Dictionary<string, Type>();
            foreach (var group in candidates)
            {
                Type page = group.OrderBy(type => LastSegment(type.Namespace) == ownSegment ? 0 : 1)
                    .FirstOrDefault(type => LastSegment(type.Namespace) == ownSegment || pageNamespaces.Contains(type.Namespace));
                if (page != null)
                {
                    pages.Add(group.Key, page);
                }
            }
            return pages;
        }

        private static string LastSegment(string ns)
        {
            return ns?.Split('.').Last();
        }
    }
}
