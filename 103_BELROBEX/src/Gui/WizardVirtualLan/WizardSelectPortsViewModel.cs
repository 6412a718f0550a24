using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.WizardVirtualLan;
using System.Windows.Input;


namespace BELROBEX.Gui.WizardVirtualLan
{
	/// <summary>
	/// Description of WizardSelectPortsViewModel
	/// </summary>
	public class WizardSelectPortsViewModel : WizardBasePageViewModel
	{
		/// <summary>
		/// TreeView <see cref="ElementTreeViewControlViewModel"/> with Loan/Vlan <see cref="NetworkElementGui">Element</see>s to show
		/// </summary>
		public ElementTreeViewControlViewModel TreeViewControlViewModel { get; private set; }
		
		/// <summary>
		/// Vlan name <see cref="TextBoxControlViewModel"/>
		/// </summary>
		public TextBoxControlViewModel VlanName { get; private set; }
		
		/// <summary>
		/// Vlan id <see cref="NumericCounterControlViewModel"/>
		/// </summary>
		NumericCounterControlViewModel tbVlanId;
		/// <summary>
		/// Binds the view to the validating wrapper when one exists, so input errors show on the
		/// field and IsValid reads the same object.
		/// </summary>
		public BaseContentControl VlanId {
			get {
        		// return contoll if TexboxControlViewModel has the property ValidateReference 
        		if(tbVlanId.DoValidation && tbVlanId.ValidationRef != null) return tbVlanId.ValidationRef;
				return tbVlanId;
            }
		}

		/// <summary>
		/// WizardLabelLanName
		/// </summary>
		public string WizardLabelLanName {get {return GuiTranslation.Translate("WizardLabelName");}}
		
		/// <summary>
		/// WizardLabelLanId
		/// </summary>
		public string WizardLabelLanId {get {return GuiTranslation.Translate("WizardLabelLanId");}}
		
		/// <summary>
		/// WizardLabelLanSelect
		/// </summary>
		public string WizardLabelLanSelect {get {return GuiTranslation.Translate("WizardLabelLanSelect");}}

		/// <summary>
		/// Builds no controls. They are created in LoadPage, so every control property is null
		/// until the page is first loaded.
		/// </summary>
		public WizardSelectPortsViewModel(GuiWizard gWiz) : base(gWiz) {}
		
		/// <summary>
		/// Unregister event handlers
		/// </summary>
		protected override void OnDispose()
		{
			// Dispose can run before LoadPage, so each handler is removed only if its control
			// exists. A failure is logged rather than thrown.
			try
			{
				if(VlanName!=null)
            	{
            		VlanName.BaseRequestChange-=new EventHandler(VlanNameChange);
            	}
				if(tbVlanId!=null)
            	{
            		tbVlanId.BaseRequestChange-=new EventHandler(VlanIdChange);
            	}
				if (TreeViewControlViewModel != null) {
					TreeViewControlViewModel.CheckedChanged -= TreeViewControlViewModelCheckedChanged;
				}
			}
			catch(Exception ex)
			{
				Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name,ex.ToString());
			}
		}

		#region Page Commands

		/// <summary>
		/// DisplayName "TitleWizardVlanPortSelectionPage"
		/// </summary>
		public override string DisplayName {get {return GuiTranslation.Translate("TitleWizardVlanPortSelectionPage");}}
		/// <summary>
		/// this page is always "success"
		/// </summary>
		public override bool IsSuccess() {return true;}
		
		/// <summary>
		/// Checks if the ViewModel is Valid
		/// </summary>
		/// <returns></returns>
		public override bool IsValid()
		{
            // Relies on LoadPage having created VlanName and tbVlanId. An empty name keeps the
            // page invalid.
            if(VlanName.TextValue.Equals(string.Empty)) return false;
			// if the tb_VlanId has Errors -> return false (avoid empty or wrong input)
			if(tbVlanId.DoValidation && tbVlanId.ValidationRef.ValidateResult != null) return false;
			return true;
		}
		/// <summary>
		/// Checks if the ViewModel of the previous page is Valid
		/// </summary>
		/// <returns></returns>
		public override bool IsPreviousPageValid() {return true;}
		/// <summary>
		/// Loads the <see cref="NetworkElementGui">Element</see>s of the <see cref="IModelAccess.GetConfiguredNodes()">Model</see>
		/// and inits modify values (if nedded)
		/// </summary>
		public override void LoadPage()
		{
			// The Loaded guard means returning to this page keeps the user's entries and does not
			// attach the handlers a second time.
			if(!Loaded)
			{
				Loaded = true;
				TreeViewControlViewModel = new ElementTreeViewControlViewModel(false,null);
				TreeViewControlViewModel.TreeViewLoadChildrenHandler = new TreeViewHandler(ItsGuiWizard);					
				TreeViewControlViewModel.AddElements(Statics.ItsIModel.GetConfiguredNodes());
				TreeViewControlViewModel.SetCheckboxVisibility(true);
				TreeViewControlViewModel.CheckedChanged += new EventHandler(TreeViewControlViewModelCheckedChanged);
				VlanName = new TextBoxControlViewModel(true);
				VlanName.BaseRequestChange += new EventHandler(VlanNameChange);
				MethodResult methodResult;
				// The model is asked with a findFreeVlanIds request. The answer supplies a
				// proposed id (UsedVLanID) and the ids the counter may offer (AvailableVIDs).
				VirtualLanWizardDataHandler virtualLanWizardDataHandlerFVlans = new VirtualLanWizardDataHandler(ItsGuiWizard.WizardData);
				virtualLanWizardDataHandlerFVlans.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findFreeVlanIds;
				VirtualLanWizardDataHandler virtualLanWizardDataHandler = new VirtualLanWizardDataHandler(Statics.ItsIModel.WizardStep(virtualLanWizardDataHandlerFVlans.WizardData, out methodResult));
				// Only a new VLAN gets the free-id counter. When modifying, the id starts at 0 and
				// is set from the loaded configuration below.
				if (!ItsGuiWizard.ModifyAction) {
					tbVlanId  = new NumericCounterControlViewModel(virtualLanWizardDataHandler.UsedVLanID, virtualLanWizardDataHandler.AvailableVIDs, true);
					tbVlanId.BaseRequestChange += new EventHandler(VlanIdChange);
					// Stores the proposed id through a handler on the wizard's data, the same way
					// the change handlers store user edits.
					VirtualLanWizardDataHandler virtualLanWizardDataHandler1 = new VirtualLanWizardDataHandler(ItsGuiWizard.WizardData);
					virtualLanWizardDataHandler1.UsedVLanID = virtualLanWizardDataHandler.UsedVLanID; }
				else	tbVlanId = new NumericCounterControlViewModel(0);
			}
				
			//load modify values
			#region
			if(ItsGuiWizard.ModifyAction && !ItsGuiWizard.WizardDataFetched)
			{
				MethodResult methodResult;
    			// Runs outside the Loaded guard but only once per wizard, because
    			// WizardDataFetched is set at the end. It asks the model for the configuration of
    			// the element being modified.
    			VirtualLanWizardDataHandler modifyVirtualLanWizardData = new VirtualLanWizardDataHandler(typeof(VirtualLanWizard).Name);
    			modifyVirtualLanWizardData.CreatedVirtualLan = ItsGuiWizard.ElementAddress;
    			modifyVirtualLanWizardData.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.getVirtualLanConfiguration;
    			WCFWizardData wizardData = Statics.ItsIModel.WizardStep(modifyVirtualLanWizardData.WizardData, out methodResult);
    			// On failure WizardDataFetched stays false, so the next LoadPage retries and the
    			// fields keep their defaults.
    			if(!methodResult.Success) return;
    			// Replaces the wizard data, so handlers created later on ItsGuiWizard.WizardData
    			// work on the loaded configuration.
    			ItsGuiWizard.WizardData = wizardData;
    			modifyVirtualLanWizardData.LoadWizardData(wizardData);
				List<Address> isSelectedNode = new List<Address>();
    			VlanName.StringValue = modifyVirtualLanWizardData.VirtualLanName;
    			tbVlanId.StringValue = modifyVirtualLanWizardData.UsedVLanID.ToString();
					// Refreshes the children of each tree node that is the parent of a configured
					// port. Nodes are matched by name against the parent address string, and
					// isSelectedNode makes sure a parent shared by several ports is refreshed
					// once.
					foreach (Address address in modifyVirtualLanWizardData.InsertedPorts) {
	    				foreach (TreeViewItemViewModel iNode in this.TreeViewControlViewModel.TreeViewElements) {
		    				if (iNode.ItemName == address.ParentAddress.ToString ()
		    				    && !isSelectedNode.Contains (address.ParentAddress)) {
		    					iNode.RefreshChildren ();
		    					isSelectedNode.Add (address.ParentAddress);
		    				}
		    			}
    			}
				ItsGuiWizard.WizardDataFetched = true;
			}
			#endregion
		}
		/// <summary>
		/// Used to check after the Page is loaded
		/// </summary>
		public override void PageLoaded() {Mouse.OverrideCursor = null;}
		/// <summary>
		/// Used to mark what happen after the page change to the next one
		/// </summary>
		public override void NextPage() {Mouse.OverrideCursor = Cursors.Wait;}
		/// <summary>
		/// Used to mark what happen after the page change to the previous one
		/// </summary>
		public override void PrevPage() {Mouse.OverrideCursor = Cursors.Wait;}
		#endregion
		
		/// <summary>
		/// EventHandler for VlanName Text Changed event
		/// </summary>
		void VlanNameChange(object sender, EventArgs e)
		{
			TextBoxControlViewModel tb = sender as TextBoxControlViewModel;
			if(tb == null) return;
			VirtualLanWizardDataHandler virtualLanWizardDataHandler = new VirtualLanWizardDataHandler(ItsGuiWizard.WizardData);
			virtualLanWizardDataHandler.VirtualLanName = tb.TextValue;
		}
		
		/// <summary>
		/// EventHandler for Vlan Id Text Changed event
		/// </summary>
		void VlanIdChange(object sender, EventArgs e)
		{
			NumericCounterControlViewModel tb = sender as NumericCounterControlViewModel;
			if(tb == null) return;
			VirtualLanWizardDataHandler virtualLanWizardDataHandler = new VirtualLanWizardDataHandler(ItsGuiWizard.WizardData);
			virtualLanWizardDataHandler.UsedVLanID = tb.IntTextValue;
		}
		
		/// <summary>
		/// Eventhandler for TreeViewControlViewModel CheckedChanged event
		/// </summary>
		void TreeViewControlViewModelCheckedChanged(object sender, EventArgs e)
		{
			// Start of validation port settings
			ElementTreeViewItemViewModel elementvm = sender as ElementTreeViewItemViewModel;
			// Only port items change the selection. Checking a node or another element type is
			// ignored.
			if(elementvm == null) return;
			Port port = elementvm.Element as Port;
			if(port == null) return;
			
			VirtualLanWizardDataHandler virtualLanWizardDataHandler= new VirtualLanWizardDataHandler(ItsGuiWizard.WizardData);
			
			// The Contains checks keep InsertedPorts free of duplicates and avoid removing absent
			// ports. A checkbox state other than true or false leaves the list unchanged.
			if(!virtualLanWizardDataHandler.InsertedPorts.Contains(port.ElementAddress) && elementvm.CheckboxChecked == EnumCheckBox.Checked)
			{
				virtualLanWizardDataHandler.InsertPort(port.ElementAddress);
			}
			
			if(virtualLanWizardDataHandler.InsertedPorts.Contains(port.ElementAddress) && elementvm.CheckboxChecked == EnumCheckBox.NotChecked)
			{
				virtualLanWizardDataHandler.RemovePort(port.ElementAddress);
			}
		}
		
	}
}
