/*
 * Row view-model for one element row in a protection-action table. Choosing an action stores its
 * index and queues protectionCommand on the dispatcher with this row as its parameter. The status
 * text comes from an IPropertyGui attached with AddStatus, whose change events are re-posted to
 * the UI thread before StatusValue is re-raised.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
  public class RingActionRowTag : ElementRowTag
  {
    delegate void StatusChangedDelegate(object sender, System.EventArgs e);

    #region private data
    private int selectedProtection;
    private IPropertyGui status;
    private ICommand protectionCommand;
    #endregion

    #region public data
    public int SelectedProtection
    {
      get { return this.selectedProtection; }
      set
      {
        // selectedProtection starts at -1; the command is queued, so it runs after the
        // notification below.
        this.selectedProtection = value;
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          protectionCommand.Execute(this);
        }), null);
        OnPropertyChanged("SelectedProtection");
      }
    }

    public string StatusValue
    {
      get
      {
        // Without an attached status the text is empty.
        if (status == null)
        {
          return string.Empty;
        }
        return status.PropertyImplementationGUI.VisibleInfoValue;
      }
    }
    #endregion

    public RingActionRowTag(IElement itsElement, ICommand protectionCommand, IElement parent = null)
            : base(itsElement, parent, false, false, "", "")
    {
      this.protectionCommand = protectionCommand;
      this.selectedProtection = -1;
    }

    protected override void OnDispose()
    {
      try
      {
        if (status != null)
        {
          status.GuiBaseContent.PropertyChanged -= new EventHandler(StatusChanged);
        }
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
      }
    }

    public void AddStatus(IPropertyGui property)
    {
      // Only one status property is observed: the previous subscription is dropped before the new
      // one is added.
      if (status != null)
      {
        status.GuiBaseContent.PropertyChanged -= new EventHandler(StatusChanged);
      }
      status = property;
      property.GuiBaseContent.PropertyChanged += new EventHandler(StatusChanged);
    }

    private void StatusChanged(object sender, System.EventArgs e)
    {
      // Calls from other threads are posted back with the same arguments and return; only the
      // UI-thread call raises StatusValue.
      if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
      {
        Application.Current.Dispatcher.BeginInvoke(
          System.Windows.Threading.DispatcherPriority.Normal,
          new StatusChangedDelegate(StatusChanged),
          sender,
          e);
        return;
      }
      OnPropertyChanged("StatusValue");
    }

  }
}
