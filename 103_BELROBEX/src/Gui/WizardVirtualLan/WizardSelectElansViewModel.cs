/*
 * Runs the virtual LAN wizard page where the user ticks external LANs in two grids, sorted by the
 * connection's element type, each row also having a tagging checkbox. LoadPage fetches the stored
 * configuration once in modify mode, rebuilds both grids through a findConnectableExternalLans
 * wizard step, and queues the inserted ports in a content holder. The graph's RequestInit event
 * later draws those ports and replays the stored selections onto the grid rows. Each selection
 * toggle updates the wizard data, runs a checkLoops step, rebuilds the grids and raises or clears
 * a loop warning. State is carried in ItsGuiWizard.WizardData, which each successful step replaces
 * with the returned data.
 */
namespace BELROBEX.Gui.WizardVirtualLan
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Input;
	using BELROBEX.Common;
	using BELROBEX.GUIModel;
	using BELROBEX.GuiRD;
	using BELROBEX.WizardVirtualLan;

	/// <summary>
	/// Class for Select External LAN Wizard Page
	/// </summary>
	public class WizardSelectElansViewModel : WizardBasePageViewModel
	{
		/// <summary>
		/// Elements meant for the graph: LoadPage fills it with inserted ports, selection changes
		/// add or remove connections, and RequestInit reads the nodes back out.
		/// </summary>
		private readonly IViewContent content;
		/// <summary>
		/// True once the loop dialog has been shown, so further loop detections only add the graph
		/// notification; reset when no loop remains.
		/// </summary>
		private bool loopNotified;

		/// <summary>
		/// Gets the network control viewmodel to be used in the view
		/// </summary>
		public IGraphControlVM NetworkControlViewModel { get; private set; }

		/// <summary>
		/// Gets the external LAN table viewmodel to be used in the view
		/// </summary>
		public DDataGridVM ELanTable { get; private set; }

		/// <summary>
		/// Gets the service only LAN table viewmodel to be used in the view
		/// </summary>
		public DDataGridVM SLanTable { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="WizardSelectElansViewModel" /> class.
		/// </summary>
		/// <param name="gWiz">The parent class GuiWizard</param>
		public WizardSelectElansViewModel(GuiWizard gWiz) : base(gWiz)
		{
			this.NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, this.DisplayName, 3);
			this.content = gWiz.AppControlFactory.CreateContent();
			// Unsubscribed again in OnDispose.
			this.NetworkControlViewModel.RequestInit += this.NetworkControlViewModel_RequestInit;

			// Both grids share the column layout: index 0 is the selection checkbox and index 1
			// the tagging checkbox, and the rest of the class addresses cells by these indexes.
			this.ELanTable = new DDataGridVM(true);
			List<DataGridColumn> columnsELan = new List<DataGridColumn>();
			columnsELan.Add(new DataGridColumn(GuiTranslation.Translate("WizardSelectExtlanColumnHeader"), true));
			columnsELan.Add(new DataGridColumn(GuiTranslation.Translate("WizardSelectTagColumnHeader"), GuiTranslation.Translate("WizardSelectTagColumnHeaderTooltip"), true));
			this.ELanTable.InitColumns(columnsELan, true);

			this.SLanTable = new DDataGridVM(true);
			this.SLanTable.InitColumns(columnsELan, true);

			this.loopNotified = false;
		}

		/// <summary>
		/// Called to dispose - Unsubscribe from events
		/// </summary>
		protected override void OnDispose()
		{
			// Any exception while unsubscribing is logged rather than thrown out of dispose.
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
				return GuiTranslation.Translate("TitleWizardVlanElanSelectionPage");
			}
		}

		/// <summary>
		/// Checks if any ports or external LANs have been inserted and enables the "Next" button in wizard
		/// </summary>
		/// <returns>True if and only if at least 1 port or external LAN has been inserted</returns>
		public override bool IsValid()
		{
			// Reads the current wizard data on each call, so with zero ports and one selected
			// external LAN the result is true.
			VirtualLanWizardDataHandler wd = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			return wd.InsertedPorts.Count > 0 || wd.InsertedExternalLans.Count > 0;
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
			// The stored configuration is fetched only once per wizard run in modify mode;
			// WizardDataFetched keeps later visits from overwriting the user's changes.
			if (this.ItsGuiWizard.ModifyAction && !this.ItsGuiWizard.WizardDataFetched)
			{
				MethodResult result;
				// Starts from a fresh handler named after the wizard type, not from the current
				// WizardData.
				VirtualLanWizardDataHandler wd = new VirtualLanWizardDataHandler(typeof(VirtualLanWizard).Name);
				wd.CreatedVirtualLan = this.ItsGuiWizard.ElementAddress;
				wd.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.getVirtualLanConfiguration;
				WCFWizardData loadedWiz = Statics.ItsIModel.WizardStep(wd.WizardData, out result);

				// Was it OK? - then save it
				if (!result.Success)
				{
					Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));

					// On failure the grids and graph content are left as they were.
					return;
				}

				this.ItsGuiWizard.WizardData = loadedWiz;
				this.ItsGuiWizard.WizardDataFetched = true;
			}

			// Runs before WizardData is read below, because it replaces WizardData with the step's
			// output.
			this.FillElanSlanTables();

			VirtualLanWizardDataHandler wizardData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			// Cleared first so revisiting the page does not add the same ports twice.
			this.content.ContentClear();

			foreach (Address a in wizardData.InsertedPorts)
			{
				Port insertedPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(a);
				// Addresses with no configured port are skipped.
				if (insertedPort != null)
				{
					this.content.ContentAddElement(insertedPort);
				}
			}
		}

		/// <summary>
		/// The wizard is always successful
		/// </summary>
		/// <returns>Always True</returns>
		public override bool IsSuccess()
		{
			return true;
		}

		public override void PageLoaded()
		{
			////// not relevant
		}

		/// <summary>
		/// Performs action before going to next page
		/// </summary>
		public override void NextPage()
		{
			// The wait cursor stays on until a graph RequestInit handler clears it, as this page's
			// own handler does.
			Mouse.OverrideCursor = Cursors.Wait;
			this.NetworkControlViewModel.RemoveGraphModel();
		}

		/// <summary>
		/// Performs action before going to previous page
		/// </summary>
		public override void PrevPage()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			this.NetworkControlViewModel.RemoveGraphModel();
		}

		/// <summary>
		/// Draws the queued ports plus a temporary Vlan element, then walks the available external
		/// LANs and reapplies their stored selection and tagging state to the matching grid rows.
		/// </summary>
		private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
		{
			// add inserted ports of the LAN.
			List<IElement> ports = this.content.ContentGetNodes();
			this.NetworkControlViewModel.GraphAddElements(ports);

			// add the new port as a temporary port to force the graph to be better placed.
			this.NetworkControlViewModel.GraphCreateTempElement(typeof(Vlan), this.content.ContentGetNewPortsAnd(PortLocation.North));

			VirtualLanWizardDataHandler wizardData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);
			foreach (Address a in wizardData.AvailableExternalLans)
			{
				Connection c = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(a);
				if (c != null)
				{
					DataGridLine line = null;
					// The same variable is passed to both grids, since FillElanSlanTables puts
					// each connection in at most one of them.
					this.ELanTable.GetLine(c, ref line);
					this.SLanTable.GetLine(c, ref line);
					if (line != null)
					{
						// The cell is set directly and UpdateSelectedExtLans is called explicitly,
						// so the connection is added to the content and graph and the checkLoops
						// step runs.
						if (wizardData.IsExternalLanlected(c.ElementAddress))
						{
							line.CellContent[0].ItsContent.StringValue = "true";
							this.UpdateSelectedExtLans(line.CellContent[0]);
						}

						if (wizardData.IsExternalLanlectedForTagging(c.ElementAddress))
						{
							line.CellContent[1].ItsContent.StringValue = "true";
							this.UpdateTagging(line.CellContent[1]);
						}

						// Tagging is editable only when the row is selected and the LAN is
						// available for tagging; a selected LAN that is not available gets a
						// disabled tagging cell.
						line.CellContent[1].ItsContent.ContentIsEnabled = Convert.ToBoolean(line.CellContent[0].ItsContent.StringValue) && wizardData.IsExternalLanAvailableForTagging(c.ElementAddress);
					}
				}
			}

			// Ends the busy cursor set when the page change started.
			Mouse.OverrideCursor = null;
		}

		private void FillElanSlanTables()
		{
			// The grids are rebuilt from scratch on every call, including after each selection
			// toggle.
			this.ELanTable.Clear();
			this.SLanTable.Clear();
			MethodResult result;
			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			inData.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findConnectableExternalLans;
			WCFWizardData outData = Statics.ItsIModel.WizardStep(inData.WizardData, out result);

			if (!result.Success)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
				// On failure both grids stay empty and WizardData is not replaced.
				return;
			}

			this.ItsGuiWizard.WizardData = outData;

			VirtualLanWizardDataHandler outWizardData = new VirtualLanWizardDataHandler(outData);
			List<Address> allELANAdds = outWizardData.AvailableExternalLans;
			// Sorted by address so row order stays the same across rebuilds.
			allELANAdds.Sort(Statics.ElementAddressCompare);
			foreach (Address a in allELANAdds)
			{
				Connection c = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(a);
				if (c != null)
				{
					List<BaseXContentControl> cellContent = new List<BaseXContentControl>();
					ContentSimpleVM extLansCheckBox = new ContentSimpleVM(new GuiCheckBox());
					// Initial checkbox states come from the step's output data.
					if (outWizardData.InsertedExternalLans.Contains(a))
					{
						extLansCheckBox.ItsContent.StringValue = "true";
					}

					// Fresh checkbox viewmodels get fresh handlers on every rebuild.
					extLansCheckBox.BaseRequestChange += this.ExtLanSelection;
					cellContent.Add(extLansCheckBox);

					ContentSimpleVM extLansForTaggingCheckBox = new ContentSimpleVM(new GuiCheckBox());
					if (outWizardData.InsertedExternalLansForTagging.Contains(a))
					{
						extLansForTaggingCheckBox.ItsContent.StringValue = "true";
					}

					extLansForTaggingCheckBox.BaseRequestChange += this.TagSelection;
					cellContent.Add(extLansForTaggingCheckBox);

					// Rows go to the ELAN or SLAN grid by element type; connections of any other
					// type are shown in neither grid.
					switch (c.ElementType)
					{
						case "ELAN":
							this.ELanTable.AddLine(c.ElementAddressName, cellContent, c);
							break;

						case "SLAN":
							this.SLanTable.AddLine(c.ElementAddressName, cellContent, c);
							break;

						default:
							break;
					}

					// Here the tagging cell's enabled state depends on tagging availability only.
					extLansForTaggingCheckBox.ItsContent.ContentIsEnabled = outWizardData.IsExternalLanAvailableForTagging(c.ElementAddress);
				}
			}
		}

		/// <summary>
		/// Order matters: the data is updated first, the grids are rebuilt from the updated data,
		/// then loops are checked.
		/// </summary>
		private void ExtLanSelection(object sender, EventArgs e)
		{
			ContentSimpleVM content = sender as ContentSimpleVM;
			if (content != null)
			{
				this.UpdateSelectedExtLans(content);
				this.FillElanSlanTables();
				this.CheckIfThereIsALoop();
			}
		}

		private void CheckIfThereIsALoop()
		{
			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);
			// Loop state is read from the stored WizardData, as left by the checkLoops step.
			if (inData.HasLoops)
			{
				// The notification is added on each detection; the dialog appears only on the
				// first.
				this.NetworkControlViewModel.AddNotification(GuiTranslation.Translate("VlanWizardLoopDetectedNotification"));
				if (!this.loopNotified)
				{
					string title = GuiTranslation.Translate(this.ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("VlanWizardLoopDetectedTitle");
					string message = GuiTranslation.Translate("VlanWizardLoopDetectedMessage");

					var loopDetectionDialog = new ToolWindowViewModel(title, string.Empty, GuiTranslation.Translate("ButtonOK"), message, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
					loopDetectionDialog.ShowWindow(Statics.MainWindow);

					this.loopNotified = true;
					// The custom action flag is set together with the first dialog and cleared
					// again once no loop remains.
					this.ItsGuiWizard.PageCustomActionNeeded(4, true);
				}
			}
			else
			{
				this.ItsGuiWizard.PageCustomActionNeeded(4, false);
				this.loopNotified = false;
				this.NetworkControlViewModel.RemoveNotification(GuiTranslation.Translate("VlanWizardLoopDetectedNotification"));
			}
		}

		/// <summary>
		/// A tagging toggle only updates the tagging list; it neither rebuilds the grids nor checks
		/// loops.
		/// </summary>
		private void TagSelection(object sender, EventArgs e)
		{
			ContentSimpleVM content = sender as ContentSimpleVM;
			if (content != null)
			{
				this.UpdateTagging(content);
			}
		}

		/// <summary>
		/// This method is called when the user selects an external lan from the tables
		/// </summary>
		/// <param name="item">The tabel cell that is selected</param>
		private void UpdateSelectedExtLans(BaseXContentControl item)
		{
			// Holds the wait cursor for the whole update, including the server step.
			using (new OverrideCursor(Cursors.Wait))
			{
				// The row tag is the Connection passed to AddLine when the grids were filled.
				Connection c = item.ParentRow.ItsTag as Connection;
				if (c == null)
				{
					return;
				}

				VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

				// The checkbox value is the string "true" or "false", parsed here.
				if (Convert.ToBoolean(item.ItsContent.StringValue))
				{
					// The contains checks prevent inserting or removing the same address twice.
					if (!inData.InsertedExternalLans.Contains(c.ElementAddress))
					{
						inData.InsertConnection(c.ElementAddress);
					}

					this.content.ContentAddElement(c);
					this.NetworkControlViewModel.GraphAddElement(c);
				}
				else
				{
					if (inData.InsertedExternalLans.Contains(c.ElementAddress))
					{
						inData.RemoveExternalLan(c.ElementAddress);
					}

					this.content.ContentRemoveElement(c);
					this.NetworkControlViewModel.GraphRemoveElement(c);
				}

				// Tagging is brought in line with the new selection before the checkLoops step is
				// sent.
				this.ChangeRelatedTagging(item);

				inData.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.checkLoops;
				MethodResult result;
				// On success the step's output replaces WizardData; on failure it is only logged.
				WCFWizardData outData = Statics.ItsIModel.WizardStep(inData.WizardData, out result);

				if (result.Success)
				{
					this.ItsGuiWizard.WizardData = outData;
				}
				else
				{
					Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
				}

				// Reads inData, the handler built before the step, not the step's output.
				if (inData.HasLoops)
				{
					this.NetworkControlViewModel.AddNotification(GuiTranslation.Translate("VlanWizardLoopDetectedNotification"));
				}
			}
		}

		/// <summary>
		/// Adds or removes the connection in the tagging list according to the checkbox, with no
		/// server step.
		/// </summary>
		private void UpdateTagging(BaseXContentControl item)
		{
			Connection c = item.ParentRow.ItsTag as Connection;
			if (c == null)
			{
				return;
			}

			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			if (Convert.ToBoolean(item.ItsContent.StringValue))
			{
				if (!inData.InsertedExternalLansForTagging.Contains(c.ElementAddress))
				{
					inData.InsertConnectionForTagging(c.ElementAddress);
				}
			}
			else
			{
				if (inData.InsertedExternalLansForTagging.Contains(c.ElementAddress))
				{
					inData.RemoveExternalLanForTagging(c.ElementAddress);
				}
			}
		}

		/// <summary>
		/// Keeps the tagging cell in step with the selection cell of the same row; for example,
		/// unticking an available LAN whose tagging is ticked unchecks and disables the tagging
		/// cell and removes the address from the tagging list.
		/// </summary>
		private void ChangeRelatedTagging(BaseXContentControl item)
		{
			Connection c = item.ParentRow.ItsTag as Connection;
			if (c == null)
			{
				return;
			}

			VirtualLanWizardDataHandler inData = new VirtualLanWizardDataHandler(this.ItsGuiWizard.WizardData);

			item.ParentRow.CellContent[1].ItsContent.ContentIsEnabled = Convert.ToBoolean(item.ItsContent.StringValue) && inData.IsExternalLanAvailableForTagging(c.ElementAddress);
			// The value is set directly, so this also updates the tagging list that TagSelection
			// would otherwise have updated.
			if (inData.IsExternalLanAvailableForTagging(c.ElementAddress) && !Convert.ToBoolean(item.ItsContent.StringValue))
			{
				// it's actually a clone of tagging change, but no checkbox change event is called
				item.ParentRow.CellContent[1].ItsContent.StringValue = "false";
				if (inData.InsertedExternalLansForTagging.Contains(c.ElementAddress))
				{
					inData.RemoveExternalLanForTagging(c.ElementAddress);
				}
			}
		}
	}
}
