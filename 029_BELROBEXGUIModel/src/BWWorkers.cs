/*
 * Six workers subscribe to or unsubscribe from notifications on the back-end servers. Each stores
 * its request in the constructor. OnDoWork, which overrides without calling base so DoWork
 * handlers never run, switches on a server id and calls that server's client, which writes into
 * the result field. OnRunWorkerCompleted then raises BwDoneEvent with a BWResultEventArgs. The
 * three subscribe workers start from MethodResult.OK and turn a thrown exception into a failed
 * result, while the three unsubscribe workers start from null and ignore e.Error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Takes the server id, manager id and address from the given model element, so callers supply
    /// only the element, a profile and a cookie.
    /// </summary>
    public class BWElementSubscribe : BackgroundWorker
    {
        private readonly IModelElement element;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly bool applyToChildren;
        /// <summary>
        /// Holds the outcome the remote call writes through its out parameter; after an exception
        /// OnRunWorkerCompleted replaces it with a failure.
        /// </summary>
        private MethodResult result = MethodResult.OK;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWElementSubscribe(IModelElement element, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.element = element;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Only element manager, network configurator, inventory manager and log server are
            // handled; a network monitor or SNMP northbound element reaches the default branch.
            switch (element.NdacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    // The element manager client is chosen by the element's ElementManagerId, and
                    // only this branch forwards applyToChildren.
                    Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId).Subscribe(element.ElementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                    break;

                case EnumNdacServerId.eNdacNetworkConfigurator:
                    ((IWCFNetworkConfigurator)Statics.IWCF_NC).Subscribe(element.ElementAddress, notificationProfile, cookie, out result);
                    break;

                case EnumNdacServerId.eNdacInventoryManager:
                    // The inventory manager always gets true in the position where the element
                    // manager branch gets applyToChildren.
                    Statics.ItsIModel.IWCF_IM.Subscribe(element.ElementAddress, notificationProfile, true, cookie, out result);
                    break;

                // The log server call takes neither the address nor the chosen profile and always
                // asks for all changes.
                case EnumNdacServerId.eNdacLogServer:
                    ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).Subscribe(NotificationProfile.AllChanges, cookie, out result);
                    break;

                default:
                    // The exception is caught by BackgroundWorker and becomes the failed result
                    // built in OnRunWorkerCompleted.
                    throw new ArgumentOutOfRangeException();
            }
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A subscription that threw is reported as a failed result.
            if (e.Error != null)
            {
                this.result = new MethodResult();
                // Only the exception's message is kept; its type and stack trace are not passed
                // on.
                this.result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(this.result);
        }

        /// <summary>
        /// Public, so callers can raise BwDoneEvent with any result without running the worker.
        /// </summary>
        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }

        /// <summary>
        /// Run a subscribe for the selected element, with default arguments.
        /// </summary>
        /// <param name="element">Element to subscribe to.</param>
        /// <param name="doneEvent">Optional DoneEvent handler. If not set, a logger is used.</param>
        public static void RunWorker(IModelElement element, EventHandler doneEvent = null)
        {
            // Defaults: children not included, all changes, and the current user's cookie.
            BWElementSubscribe bw = new BWElementSubscribe(element, false, NotificationProfile.AllChanges, Statics.UserCookie);
            // Without a caller handler the static DoneEvent is attached, so failures are at least
            // logged.
            bw.BwDoneEvent += doneEvent ?? DoneEvent;
            // Each call builds a new worker, so several subscriptions may be in flight at once.
            bw.RunWorkerAsync();
        }
        
        public static void DoneEvent(object sender, EventArgs e)
        {
            // Logs the first error's text as a warning only for a failing BWResultEventArgs;
            // successes and other event args are ignored.
            if (e is BWResultEventArgs && !((BWResultEventArgs)e).Result.Success)
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Subscribe failed: {0}",
                    (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString());
        }
    }

    /// <summary>
    /// Unsubscribes one model element, guarding each branch so a missing model or client skips the
    /// call instead of throwing.
    /// </summary>
    public class BWElementUnSubscribe : BackgroundWorker
    {
        /// <summary>
        /// Left null whenever a guard skips the call, so handlers can receive a null result.
        /// </summary>
        private MethodResult result;
        private readonly IModelElement element;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly bool applyToChildren;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWElementUnSubscribe(IModelElement element, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.element = element;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            switch (element.NdacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    // Both the model and the element manager client must exist before the call is
                    // made.
                    if (Statics.ItsIModel != null)
                    {
                        IEM_WCF_Client emWcf = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
                        if (emWcf != null)
                            emWcf.Unsubscribe(element.ElementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacNetworkConfigurator:
                    // Skipped unless the model and the configurator client both exist.
                    if (Statics.ItsIModel != null && Statics.IWCF_NC != null)
                        ((IWCFNetworkConfigurator)Statics.IWCF_NC).Unsubscribe(element.ElementAddress, notificationProfile, cookie, out result);
                    break;

                case EnumNdacServerId.eNdacInventoryManager:
                    if (Statics.ItsIModel != null && Statics.ItsIModel.IWCF_IM != null)
                        Statics.ItsIModel.IWCF_IM.Unsubscribe(element.ElementAddress, notificationProfile, true, cookie, out result);
                    break;

                case EnumNdacServerId.eNdacLogServer:
                    // As in subscribe, the log server is unsubscribed from all changes regardless
                    // of the element's address and the chosen profile.
                    if (Statics.ItsIModel != null && Statics.ItsIModel.IWCF_LogServer != null)
                        ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).Unsubscribe(NotificationProfile.AllChanges, cookie, out result);
                    break;

                default:
                    // Unknown server ids still throw; since e.Error is not examined, handlers then
                    // get the field as it was, null.
                    throw new ArgumentOutOfRangeException();
            }
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }

        /// <summary>
        /// Logs a failed unsubscribe as a warning unless the args are null, the result is null, or
        /// the first error code is ERR_COOKIE_NOT_FOUND. Example: a result whose first code is
        /// ERR_COOKIE_NOT_FOUND writes nothing; any other failing first code writes its text.
        /// </summary>
        public static void DoneEvent(object sender, EventArgs e)
        {
            if (e != null)
            {
                if (e is BWResultEventArgs && ((BWResultEventArgs)e).Result != null && !((BWResultEventArgs)e).Result.Success &&
                    ((e as BWResultEventArgs).Result.ErrorCodes[0].SimpleCode != (uint) NMSCommonErrorCodes.ERR_COOKIE_NOT_FOUND))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UnSubscribe failed: {0}",
                        (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString());
                }
            }
        }


        public static void RunWorker(IModelElement csm, EventHandler doneEvent = null)
        {
            // csm is the element to unsubscribe; the defaults match BWElementSubscribe.RunWorker,
            // so a subscription made there is undone with the same profile and children flag.
            BWElementUnSubscribe bw = new BWElementUnSubscribe(csm, false, NotificationProfile.AllChanges, Statics.UserCookie);
            bw.BwDoneEvent += doneEvent ?? DoneEvent;
            bw.RunWorkerAsync();
        }
    }


    /// <summary>
    /// Subscribes by explicit server id instead of a model element. Fields a constructor leaves
    /// unset keep their defaults: a null address, id 0 and applyToChildren false.
    /// </summary>
    public class BWSubscribe : BackgroundWorker
    {
        private readonly Address elementAddress;
        private readonly EnumNdacServerId ndacServerId;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly int elementManagerid;
        private readonly bool applyToChildren;
        /// <summary>
        /// Starting at OK means the SNMP northbound branch reports success when it skips its call.
        /// </summary>
        private MethodResult result = MethodResult.OK;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        /// <summary>
        /// Enough for the inventory manager, log server and SNMP northbound branches, which read
        /// neither the address nor the manager id.
        /// </summary>
        public BWSubscribe(EnumNdacServerId ndacServerId, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
        }


        /// <summary>
        /// Adds the address the network configurator branch needs; element manager and network
        /// monitor branches would still use id 0.
        /// </summary>
        public BWSubscribe(Address elementAddress, EnumNdacServerId ndacServerId, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
        }


        /// <summary>
        /// The only constructor that sets elementManagerid and applyToChildren, both read by the
        /// element manager branch.
        /// </summary>
        public BWSubscribe(Address elementAddress, EnumNdacServerId ndacServerId, int elementManagerId, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.elementManagerid = elementManagerId;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
        }
        

        /// <summary>
        /// Six server ids are handled, two more than BWElementSubscribe: network monitor and SNMP
        /// northbound.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            switch (ndacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    {
                        Statics.ItsIModel.GetElementManagerWCF(elementManagerid).Subscribe(this.elementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacNetworkMonitor:
                    {
                        // The network monitor is looked up with elementManagerid as its id.
                        Statics.ItsIModel.GetNetworkMonitorWCF(elementManagerid).Subscribe(this.elementAddress, notificationProfile, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacNetworkConfigurator:
                    {
                        ((IWCFNetworkConfigurator)Statics.IWCF_NC).Subscribe(this.elementAddress, notificationProfile, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacInventoryManager:
                    {
                        // The stored address and profile are ignored: the inventory manager is
                        // always subscribed at the all-nodes address for all changes, with true as
                        // the boolean.
                        Statics.IWCF_IM.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, true, cookie, out result);
                    }
                    break;

                // The log server takes no address and always subscribes to all changes.
                case EnumNdacServerId.eNdacLogServer:
                    {
                        ((WCFLogServerClient)Statics.IWCF_LogServer).Subscribe(NotificationProfile.AllChanges, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacSnmpNorthbound:
                    // A missing SNMP northbound client skips the call, leaving result at OK.
                    Statics.IWCF_SN?.Subscribe(notificationProfile, cookie, out result);
                    break;

                default:
                    // Any other id throws and is reported as a failed result on completion.
                    throw new ArgumentOutOfRangeException();
            }
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A subscription that threw is reported as a failed result.
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    /// <summary>
    /// Undoes BWSubscribe by explicit server id with the same constructor forms; the manager or
    /// monitor id is stored in serverId.
    /// </summary>
    public class BWUnSubscribe : BackgroundWorker
    {
        /// <summary>
        /// Starts null, so a skipped SNMP northbound call reports null here rather than success as
        /// in BWSubscribe.
        /// </summary>
        private MethodResult result;
        private readonly Address elementAddress;
        private readonly EnumNdacServerId ndacServerId;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly int serverId;
        private readonly bool applyToChildren;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        /// <summary>
        /// Leaves the address null and serverId 0, which the inventory manager, log server and SNMP
        /// northbound branches don't read.
        /// </summary>
        public BWUnSubscribe(EnumNdacServerId ndacServerId, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
        }


        public BWUnSubscribe(Address elementAddress, EnumNdacServerId ndacServerId, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
        }


        /// <summary>
        /// The only constructor setting serverId and applyToChildren; serverId names either an
        /// element manager or a network monitor depending on the server id.
        /// </summary>
        public BWUnSubscribe(Address elementAddress, EnumNdacServerId ndacServerId, int serverId, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.serverId = serverId;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
        }
        

        /// <summary>
        /// The case order differs from BWSubscribe, but the same six server ids are covered.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            switch (ndacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    {
                        // serverId selects the element manager client, and only this branch
                        // forwards applyToChildren.
                        Statics.ItsIModel.GetElementManagerWCF(serverId).Unsubscribe(this.elementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacNetworkConfigurator:
                    {
                        ((IWCFNetworkConfigurator)Statics.IWCF_NC).Unsubscribe(this.elementAddress, notificationProfile, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacInventoryManager:
                    {
                        // Mirrors the subscribe side: always the all-nodes address and all
                        // changes, whatever was stored.
                        Statics.IWCF_IM.Unsubscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, true, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacNetworkMonitor:
                    {
                        // serverId is reused as the network monitor id.
                        Statics.ItsIModel.GetNetworkMonitorWCF(serverId).Unsubscribe(this.elementAddress, notificationProfile, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacLogServer:
                    {
                        ((WCFLogServerClient)Statics.IWCF_LogServer).Unsubscribe(NotificationProfile.AllChanges, cookie, out result);
                    }
                    break;

                case EnumNdacServerId.eNdacSnmpNorthbound:
                    // Skipped without an SNMP northbound client, leaving result null.
                    Statics.IWCF_SN?.Unsubscribe(notificationProfile, cookie, out result);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // e.Error is not examined; after an exception handlers receive result as the call left
            // it, null if never assigned.
            OnBackgroundWorkerDone(result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    /// <summary>
    /// Subscribes to a list of properties of one element; only element managers are handled.
    /// </summary>
    public class BWSubscribeProperties : BackgroundWorker
    {
        private readonly Address elementAddress;
        private readonly EnumNdacServerId ndacServerId;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly int elementManagerid;
        private readonly bool applyToChildren;
        private readonly List<PropertyIdentifier> propList;
        /// <summary>
        /// The OK start is replaced by the call or, after an exception, by a failure.
        /// </summary>
        private MethodResult result = MethodResult.OK;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }
        

        public BWSubscribeProperties(List<PropertyIdentifier> propList, Address elementAddress, EnumNdacServerId ndacServerId, int elementManagerId, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.elementManagerid = elementManagerId;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
            this.propList = propList;
        }
        

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            switch (ndacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                {
                    // propList, address, profile and children flag are forwarded unchanged to the
                    // element manager chosen by elementManagerid.
                    Statics.ItsIModel.GetElementManagerWCF(elementManagerid).SubscribeProperties(propList, this.elementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                }
                break;
                
                default:
                    // Other server ids throw here and reach handlers as a failed result.
                    throw new ArgumentOutOfRangeException();
            }
        }
        

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A subscription that threw is reported as a failed result.
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }
        

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    /// <summary>
    /// Removes property subscriptions of one element, again only on element managers.
    /// </summary>
    public class BWUnSubscribeProperties : BackgroundWorker
    {
        /// <summary>
        /// Left null if the element manager client is missing or the call throws, and passed on as
        /// is.
        /// </summary>
        private MethodResult result;
        private readonly Address elementAddress;
        private readonly EnumNdacServerId ndacServerId;
        private readonly NotificationProfile notificationProfile;
        private readonly Cookie cookie;
        private readonly int elementManagerid;
        private readonly bool applyToChildren;
        private readonly List<PropertyIdentifier> propList;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWUnSubscribeProperties(List<PropertyIdentifier> propList, Address elementAddress, EnumNdacServerId ndacServerId, int elementManagerId, bool applyToChildren, NotificationProfile notificationProfile, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.elementManagerid = elementManagerId;
            this.ndacServerId = ndacServerId;
            this.notificationProfile = notificationProfile;
            this.cookie = cookie;
            this.applyToChildren = applyToChildren;
            this.propList = propList;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            switch (ndacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    {
                        var emWcf = Statics.ItsIModel.GetElementManagerWCF(elementManagerid);
                        // A missing element manager client skips the call rather than throwing.
                        if (emWcf != null)
                            emWcf.UnsubscribeProperties(propList, this.elementAddress, notificationProfile, this.applyToChildren, cookie, out result);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // As with the other unsubscribe workers, e.Error is not turned into a failure.
            OnBackgroundWorkerDone(result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }
}
