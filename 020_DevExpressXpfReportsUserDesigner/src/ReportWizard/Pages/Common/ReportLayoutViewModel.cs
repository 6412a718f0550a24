/*
 * Pairs a report layout choice with a preview image and a display label, all set once in the
 * constructor.
 */
using System.Windows.Media;
using DevExpress.XtraReports.Wizards;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages.Common {
	public class ReportLayoutViewModel {
		public ReportLayout Layout { get; private set; }
		public ImageSource Image { get; private set; }
		public string DisplayName { get; private set; }

		public ReportLayoutViewModel(ReportLayout layout, ImageSource image, string displayName) {
			Layout = layout;
			Image = image;
			// A null or empty name falls back to the layout's ToString text.
			DisplayName = string.IsNullOrEmpty(displayName) ? Layout.ToString() : displayName;
		}
	}
}
