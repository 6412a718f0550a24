using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Base for the view model callback payloads. Each one holds only references it was given and
    /// forwards them to one IViewModelUpdate method.
    /// </summary>
    public abstract class CallbackDataVM : ICallbackData<IViewModelUpdate>
    {
        /// <summary>
        /// Returns the same instance whatever clearData is, so every client shares one payload
        /// object. Subclasses must not change their fields after construction.
        /// </summary>
        public ICallbackData<IViewModelUpdate> DeepCopy(bool clearData = false)
        {
            return this;  // Objects are immutable, no need for deep copy
        }

        public virtual void Clear() { }

        abstract public void DoCallback(IViewModelUpdate client);
    }

    public class DataVMElementUpdated : CallbackDataVM
    {
        IElement element;
        public DataVMElementUpdated(IElement element)
        {
            this.element = element;
        }

        public override void DoCallback(IViewModelUpdate client)
        {
            client.ElementUpdated(element);
        }
    }

    public class DataVMElementNameChanged : CallbackDataVM
    {
        IElement element;
        public DataVMElementNameChanged(IElement element)
        {
            this.element = element;
        }

        public override void DoCallback(IViewModelUpdate client)
        {
            client.ElementNameChanged(element);
        }
    }

    public class DataVMElementsAdded : CallbackDataVM
    {
        IElement parent;
        IList<IElement> childs;
        public DataVMElementsAdded(IElement parent, IList<IElement> childs)
        {
            this.parent = parent;
            this.childs = childs;
        }

        public override void DoCallback(IViewModelUpdate client)
        {

            client.ElementsAdded(parent, childs);

        }
    }

    public class DataVMElementsDeleted : CallbackDataVM
    {
        IElement parent;
        IList<IElement> childs;
        public DataVMElementsDeleted(IElement parent, IList<IElement> childs)
        {
            this.parent = parent;
            this.childs = childs;
        }

        public override void DoCallback(IViewModelUpdate client)
        {
            client.ElementsDeleted(parent, childs);
        }
    }

    public class DataVMAddLogLine : CallbackDataVM
    {
        private string time;
        private string user;
        private string address;
        private string text;

        public DataVMAddLogLine(string time, string user,string address, string text)
        {
            this.time = time;
            this.user = user;
            this.address = address;
            this.text = text;

        }

        public override void DoCallback(IViewModelUpdate client)
        {
            client.AddLogLine(time, user, address, text);
        }
    }

/// <summary>
/// Keeps the subscribed view model clients and fans each update out to all of them.
/// </summary>
public class ViewModelUpdaterNotificationHandler
    {
        private ThreadsafeList<IViewModelUpdate> clients = new ThreadsafeList<IViewModelUpdate>();


        private void ChangeSubscription(SubscriptionType type, IViewModelUpdate client)
        {
            switch (type)
            {
                case SubscriptionType.Subscribe:
                    AddClient(client);
                    break;
                case SubscriptionType.Unsubscribe:
                    RemoveClient(client);
                    break;
            }
        }

        /// <summary>
        /// Only the three listed profiles change the subscription. Any other profile is ignored
        /// without notice, so the client is neither added nor removed.
        /// </summary>
        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type, IViewModelUpdate client)
        {
            switch (profile)
            {
                case NotificationProfile.AllChanges:
                case NotificationProfile.CompositionChanges:
                case NotificationProfile.AssuranceChanges:
                    ChangeSubscription(type, client);
                    break;
            }
        }

        /// <summary>
        /// Returns a list copy, so callers can enumerate it while clients are added or removed.
        /// </summary>
        public List<IViewModelUpdate> GetClients()
        {
            return clients.ToList(false);
        }

        /// <summary>
        /// The Contains check stops a client from being added twice, so it gets each callback only
        /// once. The check and the Add are separate calls, so two threads adding the same client at
        /// once can both get past the check.
        /// </summary>
        public void AddClient(IViewModelUpdate client)
        {
            if (!clients.Contains(client))
            {
                clients.Add(client);
            }
        }

        public void RemoveClient(IViewModelUpdate client)
        {
            clients.Remove(client);
        }

        /// <summary>
        /// A client whose callback throws is dropped from the subscription after the loop, so one
        /// failing view cannot block the rest. Removal waits until the loop ends to avoid changing
        /// the collection while it is enumerated.
        /// </summary>
        public void DoCallback(ICallbackData<IViewModelUpdate> callbackData)
        {
            List<IViewModelUpdate> clientsToRemove = new List<IViewModelUpdate>();
            foreach (IViewModelUpdate aClient in clients)
            {
                try
                {
                    callbackData.DoCallback(aClient);
                }
                catch (Exception ex)
                {
                    clientsToRemove.Add(aClient);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DoCallback: Exception : {0}", ex.ToString());
                }
            }
            RemoveClients(clientsToRemove);
        }

        /// <summary>
        /// Errors while removing are logged at DEBUG and skipped, so the remaining clients are
        /// still removed.
        /// </summary>
        protected void RemoveClients(List<IViewModelUpdate> clientsToRemove)
        {
            foreach (IViewModelUpdate aClient in clientsToRemove)
            {
                try
                {
                    clients.Remove(aClient);
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "RemoveClient: Unexpected exception : {0}", ex.ToString());
                }
            }
        }

        public void ElementUpdated(IElement element)
        {
            DataVMElementUpdated data = new DataVMElementUpdated(element);
            DoCallback(data);
        }

        public void ElementNameChanged(IElement element)
        {
            DataVMElementNameChanged data = new DataVMElementNameChanged(element);
            DoCallback(data);
        }


        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            DataVMElementsAdded data = new DataVMElementsAdded(parentElement, childElements);
            DoCallback(data);
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            DataVMElementsDeleted data = new DataVMElementsDeleted(parentElement, childElements);
            DoCallback(data);
        }

        public void AddLogLine(string time, string user,string address, string text)
        {
            DataVMAddLogLine data = new DataVMAddLogLine(time,user,address, text);
            DoCallback(data);
        }
    }
}
