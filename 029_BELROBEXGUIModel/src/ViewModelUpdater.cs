/*
 * Acts as a ModelNotifier that relays model changes to view-model clients through one
 * ViewModelUpdaterNotificationHandler. Element additions, deletions and name changes go to that
 * handler, while link additions and deletions update the model's measured-links collection and are
 * reported through MeasuredLinksNotifier. The public methods let callers push updates into the
 * same handler. Adding or deleting a configured element also prompts the element at the same
 * address in the measured tree to send an update through that element's own ViewModelUpdater.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    public class ViewModelUpdater : ModelNotifier
    {
        /// <summary>
        /// Holds the subscribed clients; every notification sent by this class goes through this
        /// one instance.
        /// </summary>
        private ViewModelUpdaterNotificationHandler notificationHandler = new ViewModelUpdaterNotificationHandler();
        public ViewModelUpdaterNotificationHandler Handler { get { return notificationHandler; } }

        public ViewModelUpdater()
        {
            ElementAddedEvent += ModelNotifier_ElementAddedEvent;
            ElementDeletedEvent += ModelNotifier_ElementDeletedEvent;
            ElementNameChangedEvent += ModelNotifier_ElementNameChangedEvent;
            ElementNumberChangedEvent += ModelNotifier_ElementNumberChangedEvent;
            LinksAddedEvent += ModelNotifier_LinksAddedEvent;
            LinksDeletedEvent += ModelNotifier_LinksDeletedEvent;
        }



        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type, IViewModelUpdate client)
        {
            notificationHandler.ChangeSubscription(profile, type, client);
        }

        /// <summary>
        /// The copy is a new updater with its own event wiring and an empty handler, which then
        /// receives each client through AddClient, not ChangeSubscription, so each client gets
        /// whatever AddClient sets up rather than its subscription profile and type.
        /// </summary>
        public override ModelNotifier DeepCopy()
        {
            ViewModelUpdater daCopy = new ViewModelUpdater();
            foreach (IViewModelUpdate aClient in notificationHandler.GetClients())
            {
                daCopy.Handler.AddClient(aClient);
            }
            return daCopy;
        }

        #region EventsFromM
        /// <summary>
        /// The element and its parent are cast with as, so one that is not an IElement shows up as
        /// null. A one-element list is sent, and the measured counterpart is refreshed afterwards.
        /// </summary>
        private void ModelNotifier_ElementAddedEvent(INetworkElement addedNetworkElement)
        {
            notificationHandler.ElementsAdded(addedNetworkElement.Parent as IElement, new List<IElement>() { addedNetworkElement as IElement });
            UpdatePromotableState(addedNetworkElement);
        }

        private void ModelNotifier_ElementDeletedEvent(INetworkElement deletedNetworkElement)
        {
            RecursiveDelete(deletedNetworkElement);
        }


        /// <summary>
        /// newName is not used; the element is looked up again by address. An address that matches
        /// no configured element sends nothing.
        /// </summary>
        private void ModelNotifier_ElementNameChangedEvent(Address address, string newName)
        {

            IElement ele = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address);
            if (ele != null)
            {
                ElementNameChanged(ele);
            }
        }

        private void ModelNotifier_ElementNumberChangedEvent(Address address, int newNumber)
        {
        }

        /// <summary>
        /// Each link address is wrapped in a new MeasuredLink with an empty second argument. It is
        /// added to the batch whatever result AddToMeasuredLinks writes back, and one notification
        /// with a null parent covers the whole batch; empty input still sends an empty list.
        /// </summary>
        private void ModelNotifier_LinksAddedEvent(IEnumerable<LinkAddress> addresses)
        {
            List<IElement> addedElements = new List<IElement>();
            foreach (LinkAddress address in addresses)
            {
                MeasuredLink ml = new MeasuredLink(address, "");
                MethodResult result = MethodResult.OK;
                Statics.ItsIModel.AddToMeasuredLinks(ml, ref result);
                addedElements.Add(ml);
            }
            Statics.ItsIModel.MeasuredLinksNotifier.ElementsAdded(null, addedElements);
        }

        /// <summary>
        /// The existing MeasuredLink objects are fetched for the addresses, and each is removed
        /// from the model. One batch deletion with a null parent is then sent; an element that is
        /// not a MeasuredLink reaches the remove call as null.
        /// </summary>
        private void ModelNotifier_LinksDeletedEvent(IEnumerable<LinkAddress> addresses)
        {
            List<IElement> deletedElements = Statics.ItsIModel.GetMeasuredLinks(addresses);
            foreach (IElement ele in deletedElements)
            {
                MethodResult result = MethodResult.OK;
                Statics.ItsIModel.RemoveFromMeasuredLinks(ele as MeasuredLink, ref result);
            }
            Statics.ItsIModel.MeasuredLinksNotifier.ElementsDeleted(null, deletedElements);
        }



        /// <summary>
        /// Depth-first, so children are deleted before their parent. For A with child B, and B with
        /// child C, notifications go out in the order C, B, A. If GetChildren fails, the children
        /// are skipped but the element itself is still removed and reported. Only link-address
        /// elements are removed from every group.
        /// </summary>
        private void RecursiveDelete(INetworkElement deletedNetworkElement)
        {
            MethodResult result = new MethodResult();
            List<INetworkElement> childs = deletedNetworkElement.GetChildren<INetworkElement>(ref result);
            if (result.Success)
            {
                foreach (INetworkElement child in childs)
                {
                    RecursiveDelete(child);
                }
            }
            if (deletedNetworkElement.AddressType == AddressType.LinkAddress)
            {
                foreach (GroupNode aGroup in Statics.ItsIModel.GetGroups())
                {
                    aGroup.RemoveNode(deletedNetworkElement as IElement);
                }
            }
            notificationHandler.ElementsDeleted(deletedNetworkElement.Parent as IElement, new List<IElement>() { deletedNetworkElement as IElement });
            UpdatePromotableState(deletedNetworkElement);

        }

        /// <summary>
        /// Only configured NetworkElementGui instances take part. The element at the same address
        /// under MeasuredRoot is found, and its own ModelNotifier, cast to ViewModelUpdater, sends
        /// ElementUpdated, so clients of the measured tree are told as well. If that notifier is
        /// not a ViewModelUpdater, the cast yields null and the call throws.
        /// </summary>
        private void UpdatePromotableState(INetworkElement networkElement)
        {
            NetworkElementGui networkElementGui = networkElement as NetworkElementGui;
            if (networkElementGui != null && networkElementGui.IsConfigured)
            {
                MethodResult result = new MethodResult();
                NetworkElementGui networkElementOnMeasured = Statics.ItsIModel.MeasuredRoot.GetElement<NetworkElementGui>(networkElement.GetElementAddress(), ref result);
                if (result.Success)
                {
                    (networkElementOnMeasured.ModelNotifier as ViewModelUpdater).ElementUpdated(networkElementOnMeasured);
                }
            }
        }

        #endregion EventsFromM

        #region EventsFromViewModel
        /// <summary>
        /// This method is public because UpdatePromotableState calls it on another instance's
        /// updater.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementUpdated for element {0}", element.ElementAddress);
            notificationHandler.ElementUpdated(element);
        }

        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementNameChanged for element {0}", element.ElementAddress);
            notificationHandler.ElementNameChanged(element);
        }

        /// <summary>
        /// A null parent only changes the log text. childElement must not be null, because its
        /// address is logged in both branches.
        /// </summary>
        public void ElementAdded(IElement parentElement, IElement childElement)
        {
            if (parentElement != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementAdded for parent element {0},  element {1}", parentElement.ElementAddress, childElement.ElementAddress);
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementAdded for parent element null,  element {0}", childElement.ElementAddress);
            }
            notificationHandler.ElementsAdded(parentElement, new List<IElement>() { childElement });
        }


        /// <summary>
        /// Sends the batch as given, with no logging and no null checks.
        /// </summary>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            notificationHandler.ElementsAdded(parentElement, childElements);
        }

        /// <summary>
        /// Mirrors ElementAdded: a null parent changes only the log text, and the single child is
        /// wrapped in a one-element list.
        /// </summary>
        public void ElementDeleted(IElement parentElement, IElement childElement)
        {
            if (parentElement != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementDeleted for parent element {0},  element {1}", parentElement.ElementAddress, childElement.ElementAddress);
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NotificationHandler ElementDeleted for parent element null,  element {0}", childElement.ElementAddress);
            }
            notificationHandler.ElementsDeleted(parentElement, new List<IElement>() { childElement });
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            notificationHandler.ElementsDeleted(parentElement, childElements);
        }



        /// <summary>
        /// The four strings are passed to the handler unchanged.
        /// </summary>
        public void AddLogLine(string time, string user,string address,string text)
        {
            notificationHandler.AddLogLine(time, user,address, text);
        }




        #endregion EventsFromViewModel
    }
}
