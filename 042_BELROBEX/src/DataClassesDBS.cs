/*
 * Carries database-service notifications to WCF callback clients: each change is wrapped in a
 * CallbackDataDBS subclass that DbsNotificationHandler hands to its inherited DoCallback. Each
 * object's DoCallback(client) then calls the matching method on IWCFDbsServerCallback with the
 * stored values.
 */
using System.ServiceModel;
using BELROBEX;

#pragma warning disable 1591
namespace BELROBEX
{
  public abstract class CallbackDataDBS : ICallbackData<IWCFDbsServerCallback>
  {
    public virtual void Clear()
    {
      // does nothing to the data.
    }

    /// <summary>
    /// Returns the same instance whatever clearData is, so every client gets one shared object; the
    /// subclasses hold only readonly fields, and Clear leaves the data unchanged.
    /// </summary>
    public ICallbackData<IWCFDbsServerCallback> DeepCopy(bool clearData = false)
    {
      return this;
    }

    public abstract void DoCallback(IWCFDbsServerCallback client);
  }

  public class DataDBSDefaultGraphChanged : CallbackDataDBS
  {
    private readonly string graphName;
    public DataDBSDefaultGraphChanged(string graphName)
    {
      this.graphName = graphName;
    }

    public override void DoCallback(IWCFDbsServerCallback client)
    {
      client.DefaultGraphChanged(graphName);
    }
  }

  public class DataDBSGraphLayoutChanged : CallbackDataDBS
  {
    readonly string graphName;
    readonly GuiViewData guiViewData;
    public DataDBSGraphLayoutChanged(string graphName, GuiViewData guiViewData)
    {
      this.graphName = graphName;
      this.guiViewData = guiViewData;
    }

    public override void DoCallback(IWCFDbsServerCallback client)
    {
      client.GraphLayoutChanged(graphName, guiViewData);
    }
  }

  public class DbsNotificationHandler : NotificationHandler<IWCFDbsServerCallback>, IDbsNotificationHandler
  {
    public override void ChangeSubscription(Common.NotificationProfile profile, Common.SubscriptionType type)
    {
      // Only AllChanges alters the subscription; any other profile falls through the switch and is
      // ignored without error.
      switch(profile)
      {
        case Common.NotificationProfile.AllChanges:
          this.ChangeSubscription(type);
          break;
      }
    }

    public void DefaultGraphChanged(string graphName)
    {
      this.DoCallback(new DataDBSDefaultGraphChanged(graphName));
    }

    public void GraphLayoutChanged(string graphName, GuiViewData guiViewData)
    {
      this.DoCallback(new DataDBSGraphLayoutChanged(graphName, guiViewData));
    }
  }
}
