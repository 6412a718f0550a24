/*
 * Builds the read-only properties summary for an optical low-speed serial service wizard. The
 * constructor wraps the wizard data in a handler, turns it into a single-row table named
 * OpticalLowSpeedSerial and adds that table to the inherited Tables. Every value in the row comes
 * from the handler. Building the row also sets isAsynchronous, which drives IsAsynchronous and
 * IsSynchronous.
 */
namespace BELROBEX.Gui.WizardService
{
  using System.Collections.ObjectModel;
  using System.Windows;
  using GUIModel;
  using EvveLia;
  using EvveLia;
  using EvveLia.ViewModel.UserControls;
  using GuiRD;
  using BELROBEX.Common;
  using BELROBEX.NetworkConfigurator.Service;
  using BELROBEX.NetworkConfigurator.ServiceWizard;
  using BELROBEX.NetworkConfigurator.ServiceWizard;

  public class OpticalLowSpeedSerialServicePropertiesControlVM : ServicePropertiesControlVM
  {
    #region Attributes
    #endregion

    #region Properties

    public bool ExpertMode
    {
      get { return Statics.ItsIModel.AppExpertMode; }
    }

    public bool IsAsynchronous
    {
      get { return isAsynchronous; }
    }

    public bool IsSynchronous
    {
      get { return !isAsynchronous; }
    }

    public Monitoring OpticalLowSpeedSerial { get; set; }
    #endregion

    #region Constructors
    public OpticalLowSpeedSerialServicePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
          : base(data, graph, false)
    {
      var handler = new OpticalLowSpeedSerialWizardDataHandler(data);

      OpticalLowSpeedSerial = new Monitoring("OpticalLowSpeedSerial")
      {
        Collection = this.GetOpticalLowSpeedSerialTable(handler)
      };

      this.Tables.Add(OpticalLowSpeedSerial);

      // The base constructor is given false, so the refresh runs here only after the table has
      // been added to Tables; passing performRefresh as false leaves both calls to the caller.
      if (performRefresh)
      {
        this.Refresh();
        this.CheckFirstTable();
      }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Derives the looped E1 port under the same parent as the optical port by adding 2 to its
    /// number; optical port 1 gives port 3, named "P3".
    /// </summary>
    private Address InternalLoopedE1PortAddres(Address opticalAddress)
    {
      var portNumber = opticalAddress.Number + 2;
      return Address.CreatePortAddress(opticalAddress.ParentAddress, portNumber, "P" + portNumber, portNumber);
    }

    /// <summary>
    /// Starts true and is overwritten while the constructor builds the table.
    /// </summary>
    private bool isAsynchronous = true;

    private ObservableCollection<ElementPropertyRowTag> GetOpticalLowSpeedSerialTable(OpticalLowSpeedSerialWizardDataHandler handler)
    {
      // fill the collection
      var collection = new ObservableCollection<ElementPropertyRowTag>();

      var ItsTag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService));

      isAsynchronous = handler.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous;
      // Reads InsertedPorts[0] and [1], so the handler must hold at least two inserted ports.
      ItsTag.AddValue("OpticalPort1", handler.InsertedPorts[0].ToString());
      ItsTag.AddValue("OpticalPort2", handler.InsertedPorts[1].ToString());
      ItsTag.AddValue("E1Port1", InternalLoopedE1PortAddres(handler.InsertedPorts[0]).ToString());
      ItsTag.AddValue("E1Port2", InternalLoopedE1PortAddres(handler.InsertedPorts[1]).ToString());
      // LoopbackMode always shows the translated InternalLoopback value, not the handler's
      // LoopBackMode.
      ItsTag.AddValue("LoopbackMode", BELROBEX.GuiRD.GuiTranslation.Translate(OpticalLowSpeedSerialDefines.OLSLoopbackMode.InternalLoopback.ToString(), ModuleType.Common));
      ItsTag.AddValue("Synchronisation", BELROBEX.GuiRD.GuiTranslation.Translate(handler.Synchronisation.ToString(), ModuleType.Wizard));
      ItsTag.AddValue("Bitrate", handler.Baudrate.ToString());
      // Clocking and FM0 follow the mode: asynchronous shows ClockingAsync and a translated "NA"
      // for FM0, while synchronous shows ClockingSync and Fm0Mode.
      ItsTag.AddValue("ClockingMode", isAsynchronous ? handler.ClockingAsync.ToString() : handler.ClockingSync.ToString());
      ItsTag.AddValue("Fm0Mode", BELROBEX.GuiRD.GuiTranslation.Translate(isAsynchronous ? "NA" : handler.Fm0Mode.ToString(), ModuleType.Wizard));
      ItsTag.AddValue("ShortHaulPort1", handler.IsShortHaulLink(handler.InsertedPorts[0]));
      ItsTag.AddValue("ShortHaulPort2", handler.IsShortHaulLink(handler.InsertedPorts[1]));
      collection.Add(ItsTag);

      return collection;
    }
    #endregion
  }
}
