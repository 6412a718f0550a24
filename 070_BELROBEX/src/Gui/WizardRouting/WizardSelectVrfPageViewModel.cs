/*
 * Wizard page for choosing the VRF instance used by static routing. On first load it runs a wizard
 * step to retrieve the available VRFs, keeps the returned wizard data, lists the VRFs in sorted
 * order and preselects the first one. Later loads restore the choice already stored in the wizard
 * data.
 */
namespace BELROBEX.Gui.WizardRouting {
  using System;
  using System.Collections.ObjectModel;
  using System.Windows.Input;
  using Common;
  using GUIModel;
  using GuiRD;
  using NetworkConfigurator.Wizard;
  using Mouse = System.Windows.Input.Mouse;
  using System.Linq;

  public class WizardSelectVRFPageViewModel : WizardBasePageViewModel {
    #region Public Attributes

    public ObservableCollection<string> VrfSelection { get; set; }

    #endregion

    #region Private Attributes

    /// <summary>
    /// Set only when the first load finds at least one VRF; IsValid reports it.
    /// </summary>
    private bool isValid;
    private string selectedVrf;

    #endregion

    #region Ctor

    public WizardSelectVRFPageViewModel(GuiWizard gWiz) : base(gWiz) {
      VrfSelection = new ObservableCollection<string>();
    }

    #endregion

    #region Method

    protected override void OnDispose() {
    }

    #endregion

    public string SelectedVrf {
      get {
        return selectedVrf;
      }
      set {
        // Null and unchanged values are ignored, so clearing the list selection never reaches the
        // wizard data.
        if (selectedVrf == value || value == null) {
          return;
        }

        selectedVrf = value;

        // Parses the string back into an Address and hands it to a handler built over the current
        // wizard data.
        var dh = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
        dh.SelectedVrfInstance = Address.FromString(value);
      }
    }

    public override string DisplayName {
      get {
        return GuiTranslation.Translate("TitleWizardRoutingSelectVrfPage");
      }
    }

    public override bool IsSuccess() {
      return true;
    }
    public override bool IsValid() {
      return isValid;
    }

    public override bool IsPreviousPageValid() {
      return true;
    }

    public override void LoadPage() {
      // After PageLoaded has run, revisiting the page only restores the stored selection and does
      // not query the model again.
      if (Loaded) {
        var d = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
        SelectedVrf = d.SelectedVrfInstance?.ToString();

        return;
      }

      var handler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);

      handler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveAvailableVRFs;

      var ret = Statics.ItsIModel.WizardStep(handler.WizardData, out var res);

      // A failed step leaves the list empty and the page invalid.
      if (!res.Success) {
        return;
      }

      ItsGuiWizard.WizardData = ret;
      handler.LoadWizardData(ret);

      var vrfs = handler.AvailableVRFs;

      vrfs.Sort(Statics.ElementAddressCompare);

      FillVrfTable(vrfs);

      /// important! first call 'FillVrfTable()' and then set the property 'SelectedVrf'. Otherwise it will not work.
      SelectedVrf = VrfSelection.FirstOrDefault();

      // An empty VRF list leaves selectedVrf null, so the page stays invalid.
      if (selectedVrf != null) {
        isValid = true;
      }
    }

    /// <summary>
    /// Wait until load is finished.
    /// Dont remove this method !!
    /// </summary>
    public override void PageLoaded() {
      Loaded = true;
      Mouse.OverrideCursor = null;
    }

    public override void NextPage() {
      var dh = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
      dh.SelectedVrfInstance = Address.FromString(SelectedVrf);

      Mouse.OverrideCursor = Cursors.Wait;
    }

    private void FillVrfTable(System.Collections.Generic.List<Address> vrfs) {
      foreach (var vrf in vrfs) {
        VrfSelection.Add(vrf.ToString());
      }
    }
  }
}
