namespace BELROBEX.Gui.WizardVirtualLan
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Input;
	using BELROBEX.Common;
	using BELROBEX.GUIModel;
	using BELROBEX.GuiRD;
	using BELROBEX.WizardVirtualLan;

	/// <summary>
	/// Class for Summary Wizard Page
	/// </summary>
	public class WizardSummaryPageViewModel : WizardBasePageViewModel
	{
		/// <summary>
		/// Ports collected in LoadPage, drawn when the graph requests initialization.
		/// </summary>
		private IViewContent content;
		/// <summary>
		/// Set only once the graph has been built and cleared after a failed create or modify. This
		/// keeps the wizard from finishing before the graph is drawn or after a failure.
		/// </summary>
		private bool isValid;
		/// <summary>
		/// True only after the create or modify step succeeded.
		/// </summary>
		private bool success;

		/// <summary>
		/// Gets the network control viewmodel to be used in the view
		/// </summary>
		public IGraphControlVM NetworkControlViewModel { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="WizardSummaryPageViewModel"/> class.
		/// </summary>
		/// <param name="gWiz">The parent class GuiWizard</param>
		public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
		{
			this.NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, this.DisplayName, 3);
			this.content = gWiz.AppControlFactory.CreateContent();
			this.NetworkControlViewModel.RequestInit += this.NetworkControlViewModel_RequestInit;
		}

		/// <summary>
		/// Called to dispose - Unsubscribe from events
		/// </summary>
		protected override void OnDispose()
		{
			try
			{
				this.NetworkControlViewModel.RequestInit -= this.NetworkControlViewModel_RequestInit;
			}
			catch (Exception e)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, e.ToString());
			}
		}

		/// <summary>
		/// Gets the header for wizard page
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("TitleWizardSummaryPage");
			}
		}

		/// <summary>
		/// Is automatically called when previous page is done, the ItsGuiWizard.WizardData is just loaded
		/// </summary>
		/// <returns>True if wizard is succesfully done</returns>
		public override bool IsValid()
		{
			return this.isValid;
		}

		/// <summary>
		/// This page is always valid
		/// </summary>
		/// <returns>Always True</returns>
		public override bool IsPreviousPageValid()
		{
			return true;
		}

		/// <summary>
		/// Load the data when the page is shown
		/// </summary>
		public override void LoadPage()
		{
			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			this.content.ContentClear();

			// When a custom action was flagged for this page's number, Next becomes the button
			// that starts the spanning-tree wizard.
			if (this.ItsGuiWizard.IsPageCustomActionRequired(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
			{
				this.IsCustomPage = true;
				this.NextButtonCustomContent = GuiTranslation.Translate("WizardVlanMstpRequiredStartWizardButtonContent");
			}

			foreach (Address a in inData.InsertedPorts)
			{
				Port insertedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(a);
				if (insertedPort != null)
				{
					// add the port to the graph.
					this.content.ContentAddElement(insertedPort);
				}
			}
		}

		/// <summary>
		/// Is automaticaly called after valid is called
		/// </summary>
		/// <returns>True if wizard is successfully done</returns>
		public override bool IsSuccess()
		{
			return this.success;
		}

		public override void PageLoaded()
		{
			////// won't be used
		}

		/// <summary>
		/// Performs action right after user clicks the Custom button on last page
		/// </summary>
		public override bool PerformCustomAction()
		{
			// Returns false when no wizard named MstpWizard is registered. The spanning-tree
			// wizard shares this wizard's control factory and opens in modify mode only for an
			// MSTP instance that involves the resulting LAN.
			MethodResult result;
			VirtualLanWizardDataHandler wizDataHandler = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			GuiWizard mstpWiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("MstpWizard");
			if (mstpWiz != null)
			{
				mstpWiz.AppControlFactory = this.ItsGuiWizard.AppControlFactory;

				if (this.ItsGuiWizard.ModifyAction)
				{
					// To find already created MSTPs we need to iterate protocols
					Dictionary<Address, List<Address>> allProtcolTable = Statics.IWCF_NC.GetAllProtocols(new Cookie(), out result);

					if (result.Success)
					{
						// Walks the MSTP instances and stops at the first one whose involved
						// elements include the LAN this wizard produced.
						foreach (Address mstp in allProtcolTable[Address.FromString("PROTOCOL://MstpProtocol")])
						{
							// MSTPs need to be fetched to get bridges, as IWCValue has no reference to owner
							List<Address> involvedElements = Statics.IWCF_NC.GetProtocolConfiguration(mstp, new Cookie(), out result).GetInvolvedElements<Address>("(default)");
							foreach (Address node in involvedElements)
							{
								// We finaly found out that the ELAN we have created has been modified by MSTP
								if (node.Equals(wizDataHandler.ResultingAddress))
								{
									mstpWiz.ElementAddress = mstp;
									mstpWiz.ModifyAction = true;
									break;
								}
							}

							// Leaves the outer loop once a match has set ModifyAction.
							if (mstpWiz.ModifyAction)
							{
								break;
							}
						}
					}
				}
				else
				{
					// For a new LAN the spanning-tree wizard always starts in create mode.
					mstpWiz.ModifyAction = false;
				}

				var wizDialog = new WizardDialogViewModel(mstpWiz, Statics.Icon);
				wizDialog.ShowWindow(null);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Perform final action - create or modify the virtual LAN
		/// </summary>
		public override void NextPage()
		{
			Mouse.OverrideCursor = Cursors.Wait;

			MethodResult setResult;
			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			if (this.ItsGuiWizard.ModifyAction)
			{
				inData.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.modifyVirtualLan;
			}
			else
			{
				inData.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.createVirtualLanStep;
			}

			WCFWizardData setOutData = Statics.ItsIModel.WizardStep(inData.WizardData, out setResult);

			if (setResult.Success)
			{
				// The returned data holds ResultingAddress, which the spanning-tree lookup in
				// PerformCustomAction relies on.
				this.ItsGuiWizard.WizardData = setOutData;
				this.success = true;
				this.NetworkControlViewModel.RemoveGraphModel();

				return;
			}
			else
			{
				// Clearing isValid keeps the wizard from finishing. The dialog shows the numeric
				// error code and its translated text.
				this.isValid = false;
				this.success = false;
				string title = GuiTranslation.Translate(this.ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(this.ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
				string message = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + setResult.SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(setResult.ToString());

				var fail = new ToolWindowViewModel(title, string.Empty, GuiTranslation.Translate("ButtonOK"), message, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
				fail.ShowWindow(Statics.MainWindow);
			}
		}

		/// <summary>
		/// Perform action before going to previous page
		/// </summary>
		public override void PrevPage()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			this.NetworkControlViewModel.RemoveGraphModel();
		}

		private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
		{
			List<IElement> ports = this.content.ContentGetNodes();
			this.NetworkControlViewModel.GraphAddElements(ports);

			// add the new port as a temporary port to force the graph to be better placed.
			this.NetworkControlViewModel.GraphCreateTempElement(typeof(Vlan), this.content.ContentGetNewPortsAnd(PortLocation.North));

			VirtualLanWizardDataHandler wizardData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);
			// Unlike the selection page, only the LANs actually chosen are drawn.
			foreach (Address a in wizardData.InsertedExternalLans)
			{
				Connection c = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(a);
				if (c != null)
				{
					this.NetworkControlViewModel.GraphAddElement(c);
				}
			}

			Mouse.OverrideCursor = null;
			// The page becomes valid only now that the graph is complete.
			this.isValid = true;
		}
	}
}
