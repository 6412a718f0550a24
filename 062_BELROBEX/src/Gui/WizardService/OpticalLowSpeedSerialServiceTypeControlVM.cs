/*
 * Backs the wizard page where the optical low-speed serial service's synchronisation, baud rate,
 * clocking, loopback and FM0 options are chosen. The constructor fills every option list.
 * InitControl and LoadControl copy the values stored in the wizard data into the backing fields
 * directly, so they raise no change notifications and write nothing back. After that, each
 * Selected setter ignores null, raises its notification and writes the choice into the wizard data
 * through a new OpticalLowSpeedSerialWizardDataHandler. Choosing a synchronisation mode also swaps
 * the baud rate list and selects that mode's default rate.
 */
namespace BELROBEX.Gui.WizardService
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using GUIModel;
  using EvveLia;
  using EvveLia;
  using GuiRD;
  using NetworkConfigurator.Service;
  using NetworkConfigurator.ServiceWizard;
  using NetworkConfigurator.ServiceWizard;
  using System.Linq;

  /// <summary>
  /// Provides UI elements for service configuration of <see cref="OpticalLowSpeedSerial"/>.
  /// </summary>
  public class OpticalLowSpeedSerialServiceTypeControlVM : BaseControl, IServiceTypeControl
  {
    #region Fields
    /// <summary>
    /// Supplies WizardData; every setter wraps it in a fresh handler instead of keeping one, so
    /// each write goes through whatever WizardData the wizard holds at that moment.
    /// </summary>
    private readonly IGuiWizard guiWizard;
    /// <summary>
    /// Set by InitControl to the owner page; it is a separate store from the ParentPage
    /// auto-property.
    /// </summary>
    private WizardBasePageViewModel parentPage;
    private IntComboItem selectedLoopbackMode;
    private IntComboItem selectedSynchronisation;
    private IntComboItem selectedFm0Mode;
    private IntComboItem selectedBaudRate;
    private IntComboItem selectedClockingAsync;
    private IntComboItem selectedClockingSync;
    #endregion
    #region Specific Properties
    /// <summary>
    /// Both rate lists are built once in the constructor; the async items have empty labels while
    /// the sync items carry an "n x 64k (mk)" text.
    /// </summary>
    public ObservableCollection<IntComboItem> AvailableBaudRatesAsync { get; private set; }
    public ObservableCollection<IntComboItem> AvailableBaudRatesSync { get; private set; }
    /// <summary>
    /// Picks the list from SelectedSynchronisation: an IntValue of 0 gives the synchronous rates,
    /// anything else the asynchronous ones. Its change notification is raised by
    /// ConfigureDefaultBaudrateAfterSynchronisationChange.
    /// </summary>
    public ObservableCollection<IntComboItem> AvailableBaudRates {
      get { return SelectedSynchronisation.IntValue == 0 ? AvailableBaudRatesSync : AvailableBaudRatesAsync; }
    }
    public ObservableCollection<IntComboItem> AvailableClockingAsync { get; set; }
    public ObservableCollection<IntComboItem> AvailableClockingSync { get; set; }
    public ObservableCollection<IntComboItem> AvailableSynchronisation { get; set; }
    public ObservableCollection<IntComboItem> AvailableLoopbackMode { get; set; }
    public ObservableCollection<IntComboItem> AvailableFm0Mode { get; set; }

    public IntComboItem SelectedLoopbackMode
    {
      get { return selectedLoopbackMode; }
      set 
      {
        // A null selection is ignored, so the field and the stored loopback mode keep their last
        // value.
        if (value == null)
        {
          return;
        }

        selectedLoopbackMode = value;
        OnPropertyChanged("SelectedLoopbackMode");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
        // The item's IntValue is the enum's integer value, so the cast restores the chosen mode.
        dataHandler.LoopBackMode = (OpticalLowSpeedSerialDefines.OLSLoopbackMode)SelectedLoopbackMode.IntValue;
      }
    }

    public IntComboItem SelectedBaudRate
    {
      get { return selectedBaudRate; }
      set 
      {
        if (value == null)
        {
          return;
        }

        selectedBaudRate = value;
        OnPropertyChanged("SelectedBaudRate");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData); 
        // Stores the item's integer rate unchanged.
        dataHandler.Baudrate = value.IntValue;
      }
    }

    /// <summary>
    /// Runs on every synchronisation change. It first tells the view to re-read AvailableBaudRates,
    /// then sets SelectedBaudRate to the new mode's default; that setter also writes the rate into
    /// the wizard data. First throws if the default rate is not in the matching list, so
    /// GetDefaultBaudrate and GetAvailableBaudrates must agree.
    /// </summary>
    private void ConfigureDefaultBaudrateAfterSynchronisationChange()
    {
      OnPropertyChanged("AvailableBaudRates");
      if (this.SelectedSynchronisation.IntValue == (int)OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous)
      {
        int baudrate = OpticalLowSpeedSerial.GetDefaultBaudrate(OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous);
        SelectedBaudRate = AvailableBaudRatesAsync.First(x => x.IntValue == baudrate);
      }
      else
      {
        int baudrate = OpticalLowSpeedSerial.GetDefaultBaudrate(OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous);
        SelectedBaudRate = AvailableBaudRatesSync.First(x => x.IntValue == baudrate);
      }
    }

    public IntComboItem SelectedSynchronisation
    {
      get { return selectedSynchronisation; }
      set
      {
        if (value == null)
        {
          return;
        }

        // Order matters here. The field is set first because
        // ConfigureDefaultBaudrateAfterSynchronisationChange and AvailableBaudRates read it. The
        // new default baud rate is written before the synchronisation itself is stored. The mode
        // flags and both clocking selections are then re-announced so bindings that depend on the
        // mode refresh.
        selectedSynchronisation = value;
        OnPropertyChanged("SelectedSynchronisation");
        ConfigureDefaultBaudrateAfterSynchronisationChange();
        OnPropertyChanged("IsSynchronous");
        OnPropertyChanged("IsAsynchronous");
        OnPropertyChanged("SelectedClockingAsync");
        OnPropertyChanged("SelectedClockingSync");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
        dataHandler.Synchronisation = (OpticalLowSpeedSerialDefines.OLSSynchronisation)selectedSynchronisation.IntValue;
      }
    }

    /// <summary>
    /// Both flags are false until a synchronisation has been selected or loaded.
    /// </summary>
    public bool IsSynchronous
    {
      get
      {
        return selectedSynchronisation != null && selectedSynchronisation.IntValue == (int)OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous;
      }
    }

    public bool IsAsynchronous
    {
      get
      {
        return selectedSynchronisation != null && selectedSynchronisation.IntValue == (int)OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous;
      }
    }

    /// <summary>
    /// Asynchronous and synchronous clocking are kept in separate fields and written to separate
    /// wizard values, so switching modes keeps each side's last choice.
    /// </summary>
    public IntComboItem SelectedClockingAsync
    {
      get { return selectedClockingAsync; }
      set 
      {
        if (value == null)
        {
          return;
        }

        selectedClockingAsync = value;
        OnPropertyChanged("SelectedClockingAsync");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
        dataHandler.ClockingAsync = (OpticalLowSpeedSerialDefines.OLSClockingAsync)selectedClockingAsync.IntValue;
      }
    }

    public IntComboItem SelectedClockingSync
    {
      get { return selectedClockingSync; }
      set 
      {
        if (value == null)
        {
          return;
        }

        selectedClockingSync = value;
        OnPropertyChanged("SelectedClockingSync");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
        dataHandler.ClockingSync = (OpticalLowSpeedSerialDefines.OLSClockingSync)selectedClockingSync.IntValue;
      }
    }

    public IntComboItem SelectedFm0Mode
    {
      get { return selectedFm0Mode; }
      set 
      {
        if (value == null)
        {
          return;
        }

        selectedFm0Mode = value;
        OnPropertyChanged("SelectedFm0Mode");
        var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
        dataHandler.Fm0Mode = (OpticalLowSpeedSerialDefines.OLSFm0Mode)selectedFm0Mode.IntValue;
      }
    }
    #endregion
    #region IServiceTypeControl Implementation
    public IGuiWizard ItsGuiWizard
    {
      get { return guiWizard; }
    }

    /// <summary>
    /// Read from the global model on each access; no change notification is raised for it.
    /// </summary>
    public bool ExpertMode
    {
      get { return BELROBEX.GUIModel.Statics.ItsIModel.AppExpertMode; }
    }

    public WizardBasePageViewModel ParentPage { get; set; }
    #endregion

    #region Properties

    /// <summary>
    /// Each access builds a new handler over the current WizardData.
    /// </summary>
    private OpticalLowSpeedSerialWizardDataHandler DataHandler
    {
      get
      {
        return new OpticalLowSpeedSerialWizardDataHandler(this.guiWizard.WizardData);
      }
    }
    #endregion

    #region Constructors & Destructors
    /// <summary>
    /// Builds every option list once; each item keeps the enum's integer value and a translated
    /// label, and the setters cast that integer back.
    /// </summary>
    public OpticalLowSpeedSerialServiceTypeControlVM(IGuiWizard gWiz)
    {
      this.guiWizard = gWiz;

      IEnumerable<int> availableAsyncBaudrates = OpticalLowSpeedSerial.GetAvailableBaudrates(OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous);
      AvailableBaudRatesAsync = new ObservableCollection<IntComboItem>();
      foreach (int rate in availableAsyncBaudrates)
      {
        AvailableBaudRatesAsync.Add(new IntComboItem(rate, ""));
      }

      IEnumerable<int> availableSyncBaudrates = OpticalLowSpeedSerial.GetAvailableBaudrates(OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous);
      AvailableBaudRatesSync = new ObservableCollection<IntComboItem>();
      foreach (int rate in availableSyncBaudrates)
      {
        // Labels use integer division: 128000 gives "2 x 64k (128k)", while 100000 gives "1 x 64k
        // (100k)" because the fraction is dropped.
        AvailableBaudRatesSync.Add(new IntComboItem(rate, string.Format("{0} x 64k ({1}k)", rate / 64000, rate / 1000)));
      }

      AvailableClockingAsync = new ObservableCollection<IntComboItem>
      {
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSClockingAsync.ReceiveClockE1, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSClockingAsync.ReceiveClockE1.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSClockingAsync.Internal, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSClockingAsync.Internal.ToString(), ModuleType.Common))
      };

      AvailableClockingSync = new ObservableCollection<IntComboItem>
      {
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSClockingSync.ReceiveClockOptical, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSClockingSync.ReceiveClockOptical.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSClockingSync.Internal, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSClockingSync.Internal.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSClockingSync.ReceiveClockE1, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSClockingSync.ReceiveClockE1.ToString(), ModuleType.Common))
      };

      AvailableSynchronisation = new ObservableCollection<IntComboItem>
      {
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous.ToString(), ModuleType.Common))
      };

      AvailableLoopbackMode = new ObservableCollection<IntComboItem>
      {
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSLoopbackMode.NoInternalLoopback, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSLoopbackMode.NoInternalLoopback.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSLoopbackMode.InternalLoopback, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSLoopbackMode.InternalLoopback.ToString(), ModuleType.Common))
      };

      AvailableFm0Mode = new ObservableCollection<IntComboItem>
      {
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled.ToString(), ModuleType.Common)),
        new IntComboItem((int)OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled, BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled.ToString(), ModuleType.Common))
      };
    }
    #endregion

    #region Methods
    /// <summary>
    /// Restores the selections from the wizard data by writing the fields directly. This bypasses
    /// the setters, so nothing is written back and no default baud rate is forced.
    /// </summary>
    public void InitControl(WizardBasePageViewModel ownerPage)
    {
      var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(this.guiWizard.WizardData);
      this.parentPage = ownerPage;
      // The local is true when the stored mode is Asynchronous, which selects the asynchronous
      // baud rate list for the lookup.
      bool sync = (dataHandler.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous);
      this.selectedBaudRate = sync ? AvailableBaudRatesAsync.GetComboItemById(dataHandler.Baudrate) : AvailableBaudRatesSync.GetComboItemById(dataHandler.Baudrate);
      this.selectedClockingAsync = AvailableClockingAsync.GetComboItemById((int)dataHandler.ClockingAsync);
      this.selectedClockingSync = AvailableClockingSync.GetComboItemById((int)dataHandler.ClockingSync);
      // Synchronisation is restored after the baud rate, but since the fields are set directly the
      // order has no side effects.
      this.selectedSynchronisation = AvailableSynchronisation.GetComboItemById((int)dataHandler.Synchronisation);
      this.selectedLoopbackMode = AvailableLoopbackMode.GetComboItemById((int)dataHandler.LoopBackMode);
      this.selectedFm0Mode = AvailableFm0Mode.GetComboItemById((int)dataHandler.Fm0Mode);
    }

    /// <summary>
    /// Sets fields only, like InitControl. A value with no matching item keeps the previous field.
    /// The baud rate is searched in the list of the stored synchronisation mode.
    /// </summary>
    public void LoadControl()
    {
      var dataHandler = new OpticalLowSpeedSerialWizardDataHandler(guiWizard.WizardData);
      foreach (IntComboItem item in (dataHandler.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous ? AvailableBaudRatesAsync : AvailableBaudRatesSync))
      {
        if (item.IntValue == dataHandler.Baudrate)
        {
          this.selectedBaudRate = item;
          break;
        }
      }

      foreach (IntComboItem item in AvailableClockingAsync)
      {
        if (item.IntValue == (int)dataHandler.ClockingAsync)
        {
          this.selectedClockingAsync = item;
          break;
        }
      }

      foreach (IntComboItem item in AvailableClockingSync)
      {
        if (item.IntValue == (int)dataHandler.ClockingSync)
        {
          this.selectedClockingSync = item;
          break;
        }
      }

      foreach (IntComboItem item in AvailableSynchronisation)
      {
        if (item.IntValue == (int)dataHandler.Synchronisation)
        {
          this.selectedSynchronisation = item;
          break;
        }
      }

      foreach (IntComboItem item in AvailableLoopbackMode)
      {
        if (item.IntValue == (int)dataHandler.LoopBackMode)
        {
          this.selectedLoopbackMode = item;
          break;
        }
      }

      foreach (IntComboItem item in AvailableFm0Mode)
      {
        if (item.IntValue == (int)dataHandler.Fm0Mode)
        {
          this.selectedFm0Mode = item;
        }
      }
    }

    /// <summary>
    /// No check is made; this control always reports itself valid.
    /// </summary>
    public bool IsValidControl()
    {
      return true;
    }

    /// <summary>
    /// Returns an empty map, so this control requests no visibility changes for other wizard pages.
    /// </summary>
    public Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
    {
      // no changes
      return new Dictionary<int, BasePageViewModel.PageVisibility>();
    }
    #endregion
  }
}
