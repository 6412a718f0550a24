/*
 * Adds a shortcut that finds the wizard customization service in a collection of wizard
 * registrations by resolving its IWizardCustomizationService instance.
 */
using System.Collections.Generic;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Xpf.DataAccess.DataSourceWizard.Native;
using DevExpress.Xpf.Reports.UserDesigner.ReportWizard;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Native {
	public static class EnumerableEntryExtensions {
		public static IWizardCustomizationService GetWizardCustomizationService(this IEnumerable<EntryBase> registrations) {
			return registrations.GetInstance<IWizardCustomizationService>();
		}
	}
}
