/*
 * Row view-model for one path of an LSP in a protection-action table. It takes its status from an
 * IPropertyGui given through AddStatus, listens to that property's change event, and re-raises
 * ColumnStatus on the UI thread so bindings refresh. Choosing a protection action stores the index
 * and queues protectionCommand on the dispatcher with this row as its parameter. Rows with an
 * EdgeNode show the node address and raw status text; other rows show a translated working- or
 * protection-path label and an active marker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class LspActionRowTag : StringRowTag
  {
    #region private data
    private int selectedProtection;
    private ICommand protectionCommand;
    private IPropertyGui statusSource;
    private IPropertyGui statusDest;
    private int selectedIndexEdgeNode;
    #endregion

    #region public data
    public LSPInfo LspInfo { get; set; }
    public int SelectedProtection
    {
      get { return this.selectedProtection; }
      set
      {
        this.selectedProtection = value;
        // BeginInvoke queues the command, so it runs after this setter has raised its
        // notification, not inline; protectionCommand must be non-null by then.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          protectionCommand.Execute(this);
        }), null);
        OnPropertyChanged("SelectedProtection");
      }
    }
    delegate void StatusChangedDelegate(object sender, System.EventArgs e);

    public bool StatusActive
    {
      get
      {
        if (statusSource == null)
        {
          return false;
        }
        // Active means the status index matches the path kind: worked for a working path,
        // protection for a protection path. Without a status property the result is false.
        if (!LspInfo.IsProtection  &&
            statusSource.PropertyImplementationGUI.GetSelectedVisibleItemsIndex() == (int)LspStatusItems.worked)
        {
          return true;
        }
        else if (LspInfo.IsProtection &&
                 statusSource.PropertyImplementationGUI.GetSelectedVisibleItemsIndex() == (int)LspStatusItems.protection)
        {
          return true;
        }
        return false;
      }
    }

    public ConfiguredNode EdgeNode { get; set; }

    public string ColumnName
    {
      get
      {
        if (EdgeNode != null)
        {
          return EdgeNode.ElementAddress.ToString();
        }
        if (LspInfo != null)
        {
          if (LspInfo.IsProtection)
          {
            return GuiTranslation.Translate("ConnectionActionProtectionPath", ModuleType.Wizard);
          }
          else
          {
            return GuiTranslation.Translate("ConnectionActionWorkingPath", ModuleType.Wizard);
          }
        }
        return "";
      }
    }
    public string ColumnStatus
    {
      get
      {
        // Edge-node rows show the status text as it is; they need a status property from AddStatus
        // first.
        if (EdgeNode != null)
        {
          return statusSource.PropertyImplementationGUI.VisibleInfoValue;
        }
        if (StatusActive)
        {
          return GuiTranslation.Translate("ConnectionActionActive", ModuleType.Wizard);
        }
        return "";
      }
    }

    public List<Address> EdgeNodes { get; private set; }

    public int SelectedIndexEdgeNode
    {
      get { return this.selectedIndexEdgeNode; }
      set
      {
        selectedIndexEdgeNode = value;
        OnPropertyChanged("SelectedIndexEdgeNode");
      }
    }
    #endregion

    #region methods
    public LspActionRowTag(string lspName, LSPInfo lspInfo, ICommand protectionCommand)
            : base(lspName)
    {
      this.LspInfo = lspInfo;
      this.protectionCommand = protectionCommand;
      this.selectedProtection = -1;
      EdgeNodes = new List<Address>();
      // The addresses are copied into a new list, so later changes to lspInfo.EdgeNodes do not
      // reach EdgeNodes.
      foreach (var edgeNode in lspInfo.EdgeNodes)
      {
        EdgeNodes.Add(edgeNode);
      }
      if (EdgeNodes.Count > 0)
      {
        SelectedIndexEdgeNode = 0;
      }
    }

    protected override void OnDispose()
    {
      try
      {
        if (statusSource != null)
        {
          // A new EventHandler for the same method and target removes the earlier subscription,
          // because delegate equality compares both.
          statusSource.GuiBaseContent.PropertyChanged -= new EventHandler(StatusChanged);
        }
        if (statusDest != null)
        {
          statusDest.GuiBaseContent.PropertyChanged -= new EventHandler(StatusChanged);
        }
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
      }
    }

    public void AddStatus(IPropertyGui property)
    {
      // Dropping the previous subscription first keeps each row listening to one status property
      // at a time.
      if (statusSource != null)
      {
        statusSource.GuiBaseContent.PropertyChanged -= new EventHandler(StatusChanged);
      }
      statusSource = property;
      property.GuiBaseContent.PropertyChanged += new EventHandler(StatusChanged);
    }

    private void StatusChanged(object sender, EventArgs e)
    {
      // Events may arrive on a worker thread; the handler re-posts itself to the dispatcher and
      // raises ColumnStatus only on the UI thread.
      if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
      {
        Application.Current.Dispatcher.BeginInvoke(
          System.Windows.Threading.DispatcherPriority.Normal,
          new StatusChangedDelegate(StatusChanged),
          sender,
          e);
        return;
      }
      OnPropertyChanged("ColumnStatus");
    }

    #endregion
  }
}
