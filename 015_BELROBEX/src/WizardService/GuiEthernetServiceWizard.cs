/*
 * Ethernet service wizard. The constructor starts from fresh Ethernet wizard data, names the
 * wizard and protocol, attaches the service-type control, loads the pages from the executing
 * assembly and tries to load the wizard's resource dictionary. The page sequence lives in static
 * tables per platform, with the FEM table left empty. The VLAN-based and back-end-port flags are
 * read by wrapping the current wizard data in a new handler on each access, so they follow later
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Gui.Service;
using BELROBEX.Gui.WizardService;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.WizardService {
  public class GuiEthernetServiceWizard : GuiServiceWizard {
    /// <summary>
    /// With no entries, no FEM pages are defined for this wizard.
    /// </summary>
    private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

    public override Dictionary<string, int> FemWizardPageDefinitions => GuiEthernetServiceWizard.femWizardPageDefinitions;

    /// <summary>
    /// Each view-model name maps to its page position, from the info page at 1 to routing load at
    /// 13, with the summary at 12.
    /// </summary>
    private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int> {
      {
        typeof (WizardInfoPageViewModel).Name,
        1
      },
      {
        typeof (WizardTypeSelectionViewModel).Name,
        2
      },
      {
        typeof (WizardEthernetPortSelectionViewModel).Name,
        3
      },
      {
        typeof (WizardL3VlanSelectionViewModel).Name,
        4
      },
      {
        typeof (WizardVlanTagUntagSelectionViewModel).Name,
        5
      },
      {
        typeof (WizardXtranSelectionViewModel).Name,
        6
      },
      {
        typeof (WizardQosQuestionPageViewModel).Name,
        7
      },
      {
        typeof (WizardQosParamsPageViewModel).Name,
        8
      },
      {
        typeof (WizardL3BackEndPortSelectionViewModel).Name,
        9
      },
      {
        typeof (WizardPseudoWireLabelSelectionViewModel).Name,
        10
      }, {
        typeof (WizardMstpRegionSelectionVM).Name,
        11
      },
      {
        typeof (WizardSummaryPageViewModel).Name,
        12
      },
      {
        typeof (WizardRoutingLoadPageViewModel).Name,
        13
      }
    };

    public override Dictionary<string, int> XTranWizardPageDefinitions => GuiEthernetServiceWizard.xTranWizardPageDefinitions;

    public override WizardDataHandler GetDataHandler() {
      // WizardType is stamped on the shared WizardData before wrapping, so every handler built
      // over it sees the Ethernet type.
      WizardData.WizardType = "ServiceWizardEthernet";
      return new DatahandlerServiceWizardEthernet(WizardData);
    }

    public GuiEthernetServiceWizard(IModel owner)
      : base(owner) {
      // Only the wizard data of a new handler is kept, giving the wizard default Ethernet data.
      WizardData = new DatahandlerServiceWizardEthernet().WizardData;
      WizardName = typeof (ServiceWizardEthernet).Name;
      ProtocolType = typeof (NetworkConfigurator.Service.Ethernet).Name;
      ServiceTypeControl = new EthernetServiceTypeControlVM(this);
      LoadWizardPages(Assembly.GetExecutingAssembly());
      try {
        // The relative pack URI is built from the assembly's simple name. If loading fails, the
        // error is only written to the console and WizardXamlResourceDict stays unset.
        WizardXamlResourceDict = new ResourceDictionary {
          Source = new Uri(string.Format("/{0};component/Wizard/RDEthernetServiceWizard.xaml", (object) Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative)
        };
      }
      catch (Exception ex) {
        Console.WriteLine(@"Error loading resource dictionary" + ex.Message);
      }
    }

    public override IWizardInfo GetWizardInfo() => new GuiEthernetServiceInfo();

    public override bool IsVlanBasedIcoEthernet => new DatahandlerServiceWizardEthernet(WizardData).VlanBased;

    public override bool NeedsBackEndPorts => new DatahandlerServiceWizardEthernet(WizardData).NeedsBackEndPorts;
  }
}
