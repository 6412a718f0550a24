/*
 * Last wizard page: it lists the chosen ports in a view content and shows their nodes and a
 * temporary Slan in a network graph. On Next it sends the create or modify step to the model. The
 * graph's RequestInit handler reads the content that LoadPage filled. That handler also marks the
 * page valid and clears the wait cursor. NextPage stores the returned wizard data and sets
 * success. On failure it marks the page invalid and shows an error window with the result code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.WizardExternalLan;

namespace BELROBEX.Gui.WizardExternalLan
{
	public class WizardSummaryPageViewModel : WizardBasePageViewModel
	{
		public IGraphControlVM NetworkControlViewModel
		{
			get
			{
				return this.networkControlViewModel;
			}
		}

		public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
		{
			this.networkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, this.DisplayName, 3);
			this.content = gWiz.AppControlFactory.CreateContent();
			this.networkControlViewModel.RequestInit += this.NetworkControlViewModel_RequestInit;
		}

		protected override void OnDispose()
		{
			try
			{
				// Detaching stops the graph from calling back into this page after disposal. Any
				// failure is only logged, so disposal carries on.
				this.networkControlViewModel.RequestInit -= this.NetworkControlViewModel_RequestInit;
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", new object[]
				{
					base.GetType().Name,
					ex.ToString()
				});
			}
		}

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("TitleWizardSummaryPage");
			}
		}

		public override bool IsValid()
		{
			// False until RequestInit has run, and false again after a failed create or modify.
			return this.isValid;
		}

		public override bool IsPreviousPageValid()
		{
			return true;
		}

		public override void LoadPage()
		{
			new MethodResult(MethodResult.OK);
			ExternalLanWizardDataHandler externalLanWizardDataHandler = new ExternalLanWizardDataHandler(base.ItsGuiWizard.WizardData);
			// Cleared first, so reloading the page does not keep ports from an earlier visit.
			this.content.ContentClear();
			foreach (Address element in externalLanWizardDataHandler.InsertedPorts)
			{
				Port item = Statics.ItsIModel.ModelGetConfiguredElement<Port>(element);
				// Addresses that the model does not resolve to a Port are skipped.
				if (item != null)
				{
					this.content.ContentAddElement(item);
				}
			}
		}

		public override bool IsSuccess()
		{
			return this.success;
		}

		public override void PageLoaded()
		{
		}

		/// <summary>
		/// Sets the wait cursor, which the RequestInit handler resets on success and this method on failure. Modify or
		/// create is chosen from the wizard's action.
		/// </summary>
		public override void NextPage()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			MethodResult result;
			ExternalLanWizardDataHandler externalLanWizardDataHandler = new ExternalLanWizardDataHandler(base.ItsGuiWizard.WizardData);
			if (base.ItsGuiWizard.ModifyAction)
			{
				externalLanWizardDataHandler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.modifyExternalLanConfiguration;
			}
			else
			{
				externalLanWizardDataHandler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.createExternalLanStep;
			}
			externalLanWizardDataHandler.LoadBehavior = LoadBehavior.None;
			WCFWizardData result2;
			try
			{
				result2 = Statics.ItsIModel.WizardStep(externalLanWizardDataHandler.WizardData, out result);
			}
			catch
			{
				// The cursor is reset before rethrowing, so a thrown call does not leave the wait
				// cursor on.
				Mouse.OverrideCursor = null;
				throw;
			}
			if (result.Success)
			{
				// The returned data replaces the wizard's, so the address the step wrote becomes
				// part of the wizard data.
				base.ItsGuiWizard.WizardData = result2;
				this.success = true;
				this.NetworkControlViewModel.RemoveGraphModel();
				return;
			}
			this.isValid = false;
			this.success = false;
			Mouse.OverrideCursor = null;
			// The title joins the wizard name, Modify or Create, and Failed. The body shows the
			// simple error code and the translated result text.
			ToolWindowViewModel toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate(base.ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(base.ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed"), "", GuiTranslation.Translate("ButtonOK"), GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(result.ToString()), ToolWindowViewModel.ToolWindowType.Result, Statics.Icon);
			toolWindowViewModel.ShowWindow(Statics.MainWindow);
		}

		public override void PrevPage()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			this.NetworkControlViewModel.RemoveGraphModel();
		}

		private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
		{
			// Adds the nodes of the listed ports, then a temporary Slan element over those ports,
			// before marking the page valid.
			this.networkControlViewModel.GraphAddElements(this.content.ContentGetNodes());
			this.networkControlViewModel.GraphCreateTempElement(typeof (Slan), this.content.ContentGetPorts());
			Mouse.OverrideCursor = null;
			this.isValid = true;
		}

		private IGraphControlVM networkControlViewModel;

		private IViewContent content;

		private bool isValid;

		private bool success;
	}
}
