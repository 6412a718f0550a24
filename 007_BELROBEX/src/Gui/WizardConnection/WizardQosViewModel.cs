/*
 * Wizard page view model for the QoS step of a connection wizard. It exposes an HQoS on/off switch
 * and an application priority. Both are read and written through a new ConnectionWizardDataHandler
 * wrapped around the wizard's shared ConnectionWizardData on every access, so nothing is cached in
 * this class. LoadPage pulls the priority back into range, and NextPage sends the HQOS step to the
 * wizard only when the feature toggle is on, restoring the priority if the step fails. The
 * page-diff methods choose how many wizard pages to jump based on topology, modify mode and
 * protection.
 */
using BELROBEX.NetworkConfigurator;
using System.ComponentModel;
using System.Windows;

using System.Windows.Input;


using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.WizardConnection;

using BELROBEX.NetworkConfigurator.Connection.Xtran;

using GalaSoft.MvvmLight.CommandWpf;

namespace BELROBEX.Gui.WizardConnection
{
  public class WizardQosViewModel : WizardConnectionPageViewModel
  {
    private bool success = false;
    private string pageMessage;
   

    public bool UseHQos
    {
      get
      {
        return new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).UseHQos;
      }
      set
      {
        // The comparison reads the stored value through the getter, so assigning the same value
        // raises no notifications and leaves the priority alone.
        if (UseHQos != value)
        {
          new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).UseHQos = value;
          OnPropertyChanged("UseHQos");
          // IsHQosAppPrioEnabled is computed from UseHQos, so its binding must be told it changed
          // as well.
          OnPropertyChanged("IsHQosAppPrioEnabled");
          // Toggling can expose a stored priority outside the allowed range, such as the -1
          // written by NextPage or PrevPage when HQoS was off, if that lies outside it; such a
          // value is replaced by the default here.
          MakeHQosPrioValueValid();
        }
      }
    }


    /// <summary>
    /// Any priority below HQosMinAppPriority or above HQosMaxAppPriority becomes
    /// HQosDefaultAppPriority, while the bounds themselves are kept. With a range of 1 to 7, a
    /// stored 0 or 8 becomes the default, but 1 and 7 stay.
    /// </summary>
    void MakeHQosPrioValueValid()
    {
      if (HQosAppPriority < HQosMinAppPriority || HQosAppPriority > HQosMaxAppPriority)
      {
        HQosAppPriority = HQosDefaultAppPriority;
      }
    }

    public int HQosAppPriority
    {
      get
      {
        return new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).HQosApplicationPriority;
      }
      set
      {
        if (HQosAppPriority != value)
        {
          new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).HQosApplicationPriority = value;
          OnPropertyChanged("HQosAppPriority");
        }
      }
    }

    public int HQosMinAppPriority
    {
      get
      {
        return new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).HQosMinAppPriority;
      }
    }

    public int HQosMaxAppPriority
    {
      get
      {
        return new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).HQosMaxAppPriority;
      }
    }

    int HQosDefaultAppPriority
    {
      get
      {
        return new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).HQosDefaultAppPriority;
      }
    }

    /// <summary>
    /// Builds a translated message that names both bounds, for display beside an out-of-range
    /// priority.
    /// </summary>
    public string HQosAppPriorityErrorText
    {
      get
      {
        return GuiTranslation.Translate("ValueOutOfRange") + ", "
                + GuiTranslation.Translate("MinValue") + " = " + HQosMinAppPriority + " / "
                + GuiTranslation.Translate("MaxValue") + " = " + HQosMaxAppPriority;
      }
    }

    public bool IsHQosFeatureToggleEnabled
    {
      get
      {
        return TxcareFeatureToggle.IsFeatureEnabled<FeatureHQos>();
      }
    }

    /// <summary>
    /// The priority input is active only when HQoS is chosen and the feature toggle is on.
    /// </summary>
    public bool IsHQosAppPrioEnabled
    {
      get
      {
        return UseHQos && IsHQosFeatureToggleEnabled;
      }
    }

    public WizardQosViewModel(GuiWizard gWiz) : base (gWiz)
    {
    }

    public override string DisplayName
    {
      get { return GuiTranslation.Translate("TitleConnectionWizardQos", ModuleType.Wizard); }
    }


    public override bool IsValid()
    {
      return true;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    /// <summary>
    /// success is assigned only in NextPage, so it stays false until a forward step has run.
    /// </summary>
    public override bool IsSuccess()
    {
      return success;
    }

    public override void LoadPage()
    {
      // Copies the wizard's modify flag into the shared data before the priority is checked
      // against the range read from that data.
      new ConnectionWizardDataHandler((ItsGuiWizard.WizardData as ConnectionWizardData)).IsModifying = ItsGuiWizard.ModifyAction;
      MakeHQosPrioValueValid();
    }

    public override void NextPage()
    {
      int tempPriority = HQosAppPriority; // save value in case wizard step to server is unsuccessful
      if (!UseHQos) // remove current value if HQOS is turned off
      {
        // The -1 stays stored when the step succeeds or the toggle is off; it is replaced by the
        // saved value only when the server step fails.
        HQosAppPriority = -1;
      }
      if (IsHQosFeatureToggleEnabled)
      {
        // pageMessage is passed by reference so the step can write into it.
        success = (ItsGuiWizard as GuiConnectionWizard).DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep.HQOS, ref pageMessage, true);
      }
      else
      {
        success = true; // no server communication if HQOS-feature toggle is disabled
      }

      if (!success) // wizard step to server was not successful, restore old value
      {
        HQosAppPriority = tempPriority;
      }
    }

    public override void PrevPage()
    {
      // Going back clears the priority in the same way but contacts no server and keeps no saved
      // copy, so -1 remains in the shared data.
      if (!UseHQos) // remove current value if HQOS is turned off
      {
        HQosAppPriority = -1;
      }
    }

    public override void PageLoaded()
    {
      System.Windows.Input.Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// Returns how many pages to move forward. For point-to-point and ring topologies it returns 1
    /// only when modifying a connection that uses shared LSPs, and 2 otherwise. For other
    /// topologies it returns 4 when modifying, 3 when protection is off, and 1 otherwise. For
    /// example, a new connection of another topology with protection off moves 3 pages.
    /// </summary>
    public override int GetNextPageDiff()
    {
      ConnectionWizardDataHandler cData = new ConnectionWizardDataHandler(
          ItsGuiWizard.WizardData as ConnectionWizardData);
      NCDefinitions.TopologyTypes topology = (NCDefinitions.TopologyTypes)cData.SelectedTopology;
      if (topology == NCDefinitions.TopologyTypes.Point2Point
        || topology == NCDefinitions.TopologyTypes.Ring)
      {
        if (ItsGuiWizard.ModifyAction && cData.UseSharedLsps)
          return 1;
        else
          return 2; // skip disjoint page
      }
      else
      {
        if (ItsGuiWizard.ModifyAction)
          return 4; // skip path selection page
        if (!(ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff)
          return 3; // skip disjoint page
        else
          return 1;
      }
    }

    /// <summary>
    /// Backward moves ignore topology, unlike GetNextPageDiff: 5 pages when modifying, 2 when
    /// protection is off, and 1 otherwise.
    /// </summary>
    public override int GetPrevPageDiff()
    {
      if (ItsGuiWizard.ModifyAction)
        return 5; // skip section page
      if (!(ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff)
        return 2; // skip disjoint page
      else
        return 1;
    }
  }
}
