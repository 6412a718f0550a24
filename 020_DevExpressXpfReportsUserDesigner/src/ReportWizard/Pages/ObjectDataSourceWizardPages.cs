/*
 * Three object data source wizard pages that hide the finish button and instead send the user to
 * column selection. Each overrides CanFinish so its getter reports false while its setter stores
 * the value the base page assigns in a private flag. NavigateToNextPage reads that flag to choose
 * between running OnFinish and opening SelectColumnsPage, or the base page order. The constructor
 * page and member page always allow moving forward; the type page does so only once an item is
 * selected.
 */
using System;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.Mvvm;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Mvvm.DataAnnotations;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
	public class ChooseObjectConstructorPageEx : ChooseObjectConstructorPage {
		bool canChooseColumns = false;

		readonly ReportWizardModel reportWizardModel;

		public ChooseObjectConstructorPageEx(DataSourceWizardModel model, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}

		/// <summary>
		/// The setter keeps whether the base page considers this step finishable, while the getter
		/// hides finishing so the wizard cannot end here.
		/// </summary>
		public override bool CanFinish {
			get { return false; }
			protected internal set { canChooseColumns = value; }
		}

		public override bool CanGoForward {
			get { return true; }
			// Assignments are ignored so forward navigation stays enabled whatever the base page
			// sets.
			protected internal set { }
		}

		protected override void NavigateToNextPage() {
			if(canChooseColumns) {
				// OnFinish runs before the jump so this page's finishing work is done before
				// SelectColumnsPage opens; when the flag is false, the base navigation is used
				// instead.
				OnFinish();
				Navigate<SelectColumnsPage>();
				return;
			}
			base.NavigateToNextPage();
		}
	}

	[POCOViewModel]
	public class ChooseObjectMemberPageEx : ChooseObjectMemberPage {
		readonly ReportWizardModel reportWizardModel;
		bool canChooseColumns = false;

		public ChooseObjectMemberPageEx(DataSourceWizardModel model, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}

		public override bool CanFinish {
			get { return false; }
			protected internal set { canChooseColumns = value; }
		}

		/// <summary>
		/// As on the constructor page, forward is always allowed and the setter discards values.
		/// </summary>
		public override bool CanGoForward {
			get { return true; }
			protected internal set { }
		}

		protected override void NavigateToNextPage() {
			if(canChooseColumns) {
				OnFinish();
				Navigate<SelectColumnsPage>();
				return;
			}
			base.NavigateToNextPage();
		}
	}

	[POCOViewModel]
	public class ChooseObjectTypePageEx : ChooseObjectTypePage {
		bool canSelectColumnsPage;
		readonly ReportWizardModel reportWizardModel;

		public ChooseObjectTypePageEx(DataSourceWizardModel model, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}

		/// <summary>
		/// Like the other two pages, this one runs the finish step before going to column
		/// selection.
		/// </summary>
		public override bool CanFinish {
			get { return false; }
			protected internal set { canSelectColumnsPage = value; }
		}

		public override bool CanGoForward {
			// The cast to object makes this a plain reference null check, independent of any
			// equality operator on the selected item's type.
			get { return (object)SelectedItem != null; }
			protected internal set { }
		}

		protected override void NavigateToNextPage() {
			if(canSelectColumnsPage) {
				OnFinish();
				Navigate<SelectColumnsPage>();
				return;
			}
			base.NavigateToNextPage();
		}
	}
}
