/*
 * Holds the report model and the start page type that customize how the report wizard opens.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraReports.Wizards;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard {
	public class ReportWizardCustomizationModel {
		XtraReportModel model;
		Type startPage;
		public XtraReportModel Model {
			get { return model; }
			set {
				Guard.ArgumentNotNull(value, "value");
				model = value;
			}
		}
		public Type StartPage {
			get { return startPage; }
			set {
				Guard.ArgumentNotNull(value, "value");
				startPage = value;
			}
		}
		public ReportWizardCustomizationModel(XtraReportModel model, Type startPage) {
			// The constructor goes through the setters, so a null model or start page is rejected
			// by Guard.ArgumentNotNull at construction as well.
			Model = model;
			StartPage = startPage;
		}
	}
}
