/*
 * Runs single remote calls to element managers, the Statics.IWCF_NC client, the IWCF_IM client or
 * a network monitor on a BackgroundWorker thread-pool thread, and reports the outcome to the GUI.
 * Each worker takes its target address or data in the constructor and makes the call in OnDoWork.
 * It stores the returned MethodResult and any data in fields, then reads those fields back in
 * OnRunWorkerCompleted, which BackgroundWorker invokes on the context that called RunWorkerAsync.
 * Neither override calls its base method, so DoWork and RunWorkerCompleted subscribers are never
 * raised; callers subscribe to BwDoneEvent and then call RunWorkerAsync. BwSetTablePropertyValue
 * has no such event: it only logs, and its static Run helpers build and start it in one call.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using System.Windows;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Writes one table property value on an element through that element's manager and only logs
    /// the outcome, so callers see no completion signal.
    /// </summary>
    public class BwSetTablePropertyValue : BackgroundWorker
    {
        private readonly IElement element;
        private MethodResult result;
        private readonly Cookie cookie;
        private readonly PropertyData emPropData;
        private readonly SetTo setTo;

        /// <summary>
        /// Logs on the calling thread before any field is set, so element must already be non-null.
        /// </summary>
        public BwSetTablePropertyValue(IElement element, PropertyData emPropData, SetTo setTo, Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValues for element {0}", element.ElementAddress);
            this.emPropData = emPropData;
            this.setTo = setTo;
            this.cookie = cookie;
            this.element = element;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            {
                // The client is resolved by manager id on the worker thread; when none is returned
                // no call is made and result stays null, which completion reports as a missing
                // element manager.
                IEM_WCF_Client emInterface = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
                if (emInterface != null)
                {
                    // The table name travels both as its own argument and inside emPropData;
                    // result is filled through the out parameter and read later on the completion
                    // context.
                    emInterface.SetTablePropertyValue(element.ElementAddress, emPropData.TableName, emPropData, setTo, cookie, out result);
                }
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValues complete for element {0}", element.ElementAddress);
            // A null result also occurs when the remote call throws, because e.Error is not
            // examined, so that case is logged as a missing element manager too.
            if (result == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    "BWSetPropertyValues action failed for property: {0}: no element manager", emPropData.PropertyName);
            }
            else if (!result.Success || result.HasWarnings)
            {
                // A result that succeeded but carries warnings also lands here and is logged at
                // error level with the first error code's text.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    "BWSetPropertyValues action failed for property: {0}: {1}", emPropData.PropertyName, result.ErrorCodes[0].ErrorText);
            }
        }

        /// <summary>
        /// Table and property names come from typeof(T).Name of TTable and TProp, so a TTable class
        /// named PortTable targets table "PortTable", without namespace. The worker starts at once
        /// and the method returns before the write completes.
        /// </summary>
        public static void Run<TPropType, TTable, TProp>(IElement element, string rowIndex, TPropType value, SetTo setTo, Cookie cookie)
        {
            GenericPropertyData<TPropType> emPropData = new GenericPropertyData<TPropType>
            {
                TableName = typeof(TTable).Name,
                RowIndex = rowIndex,
                PropertyName = typeof(TProp).Name,
                Value = value
            };

            BwSetTablePropertyValue bw = new BwSetTablePropertyValue(element, emPropData, setTo, cookie);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// String-named variant for tables and properties with no matching types; it is otherwise
        /// the same and also returns before the write completes.
        /// </summary>
        public static void Run<TPropType>(IElement element, string tableName, string propertyName, string rowIndex, TPropType value, SetTo setTo, Cookie cookie)
        {
            GenericPropertyData<TPropType> emPropData = new GenericPropertyData<TPropType>
            {
                TableName = tableName,
                RowIndex = rowIndex,
                PropertyName = propertyName,
                Value = value
            };

            BwSetTablePropertyValue bw = new BwSetTablePropertyValue(element, emPropData, setTo, cookie);
            bw.RunWorkerAsync();
        }
    }

    /// <summary>
    /// Reads property values of one model element, routing by the element's server id, and hands
    /// the values, result, element and a staleness flag to BwDoneEvent subscribers.
    /// </summary>
    public class BWGetPropertyValues : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<PropertyIdentifier> propIdList;
        private readonly IModelElement element;
        private Cookie cookie;
        private readonly Selection selection;
        /// <summary>
        /// Starts as an empty list so subscribers get an empty list when no call is made; a remote
        /// call may replace it with null, hence the null check at completion.
        /// </summary>
        private List<PropertyData> propData = new List<PropertyData>();
        public event EventHandler BwDoneEvent; //EventHandler declared.
        /// <summary>
        /// When set, the constructor stamps the start time so completion can mark the values as
        /// stale.
        /// </summary>
        private bool trackTime;
        private long currentTimeTicks;
        private bool isDirty;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// An empty propIdList is logged once as a request for all properties, otherwise one log
        /// line per identifier; a null list throws at the Count check before anything is stored.
        /// </summary>
        public BWGetPropertyValues(List<PropertyIdentifier> propIdList, IModelElement element,
            Selection selection, Cookie cookie, bool trackTime = false)
        {
            if (propIdList.Count == 0)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                    "BWGetPropertyValues for element {0}, Selection: {1}, All properties", element.ElementAddress, selection);
            }
            else
            {
                foreach (PropertyIdentifier propId in propIdList)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                        "BWGetPropertyValues for element {0}, Selection: {1}, PropertyName {2}", element.ElementAddress, selection, propId.PropertyName);
                }
            }
            this.propIdList = propIdList;
            this.element = element;
            this.cookie = cookie;
            this.selection = selection;
            this.trackTime = trackTime;
            if (trackTime)
            {
                // Ticks are 100-nanosecond units; the stamp is taken at construction, so any delay
                // before RunWorkerAsync also counts toward staleness.
                currentTimeTicks = DateTime.Now.Ticks;
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Element-manager elements with id -1 and the Unknown id make no call, leaving
            // propData empty and result null; an unlisted id throws, which BackgroundWorker
            // captures in e.Error instead of propagating.
            switch (element.NdacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    {
                        if (element.ElementManagerId != -1)
                        {
                            IEM_WCF_Client emInterface = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
                            if (emInterface != null)
                            {
                                // Replaces propData and sets result together; selection is
                                // forwarded only on this path.
                                propData = emInterface.GetPropertyValues(element.ElementAddress, propIdList, selection, Statics.UserCookie, out result);
                            }
                        }
                    }
                    break;
                case EnumNdacServerId.eNdacNetworkConfigurator:
                    {
                        if (Statics.IWCF_NC != null)
                            propData = (List<PropertyData>)Statics.IWCF_NC.GetPropertyValues(element.ElementAddress, propIdList, Statics.UserCookie, out result);

                    }
                    break;
                case EnumNdacServerId.Unknown:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Reset first so the flag reflects only this run.
            isDirty = false;
            if (trackTime)
            {
                // Elapsed ticks divided by 100000 gives tens of milliseconds: a 2.5 s read is
                // 25,000,000 ticks, or 250 units, and counts as dirty only if 250 exceeds
                // PropertyReadValueDirtyTime.
                if (((DateTime.Now.Ticks - currentTimeTicks)/100000) >
                    Statics.ItsIModel.PropertyReadValueDirtyTime)
                {
                    isDirty = true;
                }
            }
            // Subscribers are notified before the logging below, so a logging failure cannot
            // suppress the event. e.Error is not consulted, so after a throw in OnDoWork the event
            // still arrives, carrying a null result.
            OnBackgroundWorkerDone(result, isDirty);
            // Formatting a value for the log can throw; the catch logs only the message and keeps
            // the exception out of the completion path.
            try
            {
                if (propData != null)
                {
                    foreach (PropertyData data in propData)
                    {
                        if (data != null)
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                                "BWGetPropertyValues complete for element {0}, Selection: {1}, PropertyName {2}, Value: {3}, Dirty: {4}",
                                element.ElementAddress, selection, data.PropertyName, data.GetValue(), isDirty);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "BWGetPropertyValues: OnRunWorkerCompleted: {0}",
                    ex.Message);
            }
        }       

        /// <summary>
        /// The event arguments are built from the fields propData, element and this.result, plus
        /// the isDirty argument.
        /// </summary>
        public void OnBackgroundWorkerDone(MethodResult result, bool isDirty)
        {
            // Copying the delegate to a local before the null check avoids a race with a
            // subscriber detaching between the check and the call.
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new PropertyDataEventArgs(propData, element, isDirty, this.result));
        }
    }

    /// <summary>
    /// Fetches configured and measured values of the same properties in one remote call and passes
    /// both lists, the element and the result to subscribers.
    /// </summary>
    public class BWGetBothPropertyValues : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<PropertyIdentifier> propIdList;
        private readonly IModelElement element;
        private readonly Selection selection;
        private Cookie cookie;
        /// <summary>
        /// Both lists start empty so subscribers get empty lists when no call is made; the out
        /// parameters replace them, possibly with null.
        /// </summary>
        private List<PropertyData> measuredPropData = new List<PropertyData>();
        private List<PropertyData> configuredPropData = new List<PropertyData>();
        public event EventHandler BwDoneEvent; //EventHandler declared.
        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Logs one line per requested property, or a single line for all; unlike
        /// BWGetPropertyValues it does not log the selection and tracks no timing.
        /// </summary>
        public BWGetBothPropertyValues(List<PropertyIdentifier> propIdList, IModelElement element,Selection selection,  Cookie cookie)
        {
            if (propIdList.Count == 0)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                    "BWGetBothPropertyValues for element {0}, All properties", element.ElementAddress);
            }
            else
            {
                foreach (PropertyIdentifier propId in propIdList)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                        "BWGetBothPropertyValues for element {0}, PropertyName {1}", element.ElementAddress, propId.PropertyName);
                }
            }
            this.propIdList = propIdList;
            this.element = element;
            this.cookie = cookie;
            this.selection = selection;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Routing differs from BWGetPropertyValues: the Unknown id goes to the IWCF_IM client
            // with the selection, while configurator elements make no call, leaving empty lists
            // and a null result.
            switch (element.NdacServerId)
            {
                case EnumNdacServerId.eNdacElementManager:
                    {
                        if (element.ElementManagerId != -1)
                        {
                            IEM_WCF_Client emInterface = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
                            if (emInterface != null)
                                emInterface.GetBothPropertyValues(element.ElementAddress, propIdList, out configuredPropData, out measuredPropData, Statics.UserCookie, out result);
                        }
                        else
                        {
                            // Only an id of -1 is logged; a null client for a valid id leaves the
                            // lists empty without a log line.
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Unknown element manager id");
                        }
                    }
                    break;
                case EnumNdacServerId.Unknown:
                {
                    if (Statics.ItsIModel.IWCF_IM!=null)
                        Statics.ItsIModel.IWCF_IM.GetBothPropertyValues(element.ElementAddress,selection,propIdList, out configuredPropData, out measuredPropData, Statics.UserCookie, out result);
                    }                   
                    break;
                case EnumNdacServerId.eNdacNetworkConfigurator:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Logs every configured and then every measured value, then raises the event. e.Error
            // is not checked, so after a throw subscribers get whatever lists and result were
            // already set.
            if (configuredPropData != null)
            {
                foreach (PropertyData data in configuredPropData)
                {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            "BWGetPropertyValues complete for element {0}, PropertyName {1}, Configured Value: {2}", element.ElementAddress, data.PropertyName, data.GetValue());
                }
            }
            if (measuredPropData != null)
            {
                foreach (PropertyData data in measuredPropData)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                        "BWGetPropertyValues complete for element {0}, PropertyName {1}, Measuered Value: {2}", element.ElementAddress, data.PropertyName, data.GetValue());
                }
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BothPropertyDataEventArgs(element, configuredPropData, measuredPropData, this.result));
        }
    }

    /// <summary>
    /// Reads the alarm severity of one element from the network monitor client chosen by the
    /// element's manager id, and forwards severity, element and result to subscribers.
    /// </summary>
    public class BWGetNetworkMonitorState : BackgroundWorker
    {
        private MethodResult result;
        private readonly IModelElement element;
        private Cookie cookie;
        public event EventHandler BwDoneEvent; //EventHandler declared.
        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Stays at the enum default when no monitor client is found, because no call assigns it;
        /// result is then null as well.
        /// </summary>
        private AlarmSeverity alarmSeverity;

        public BWGetNetworkMonitorState(IModelElement element, Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWGetNetworkMonitorState for element {0}", element.ElementAddress);
            this.element = element;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
                INM_WCF_Client emInterface = Statics.ItsIModel.GetNetworkMonitorWCF(element.ElementManagerId);
                if (emInterface != null)
                {
                    alarmSeverity = emInterface.GetState(element.ElementAddress, Statics.UserCookie,out result);
               
                }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
              // Severity and result are forwarded as they stand, with no check of e.Error or of a
              // null result.
              OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new NetworkMonitorDataEventArgs(alarmSeverity, element, this.result));
        }
    }


    /// <summary>
    /// Deletes a service through Statics.IWCF_NC and reports the node addresses returned by the
    /// call, together with a translated success or failure text.
    /// </summary>
    public class BWDeleteService : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address serviceAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent; //EventHandler declared.
        /// <summary>
        /// Stays an empty list if the delete throws, so the failure event then carries no nodes.
        /// </summary>
        private List<Address> nodeList = new List<Address>();

        public BWDeleteService(Address serviceAddress, Cookie cookie)
        {
            this.serviceAddress = serviceAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Any exception from this call, including one from a null client, is captured by
            // BackgroundWorker into e.Error and handled at completion.
            nodeList = Statics.IWCF_NC.DeleteService(serviceAddress, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // On an exception, subscribers get Success false and the translated failure text
            // followed by the exception message; the result-based branch is skipped because result
            // may never have been assigned.
            if (e.Error != null)
            {
                EventHandler errorHandler = BwDoneEvent;
                if (errorHandler != null)
                    errorHandler(this, new ScenarioEventArgs(nodeList, false,
                        GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + e.Error.Message));
                return;
            }
            OnBackgroundWorkerDone(result);
        }

        private void OnBackgroundWorkerDone(MethodResult res)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                String msg;
                // Success sends only the translated success text. Failure appends the translation
                // of the first error code's text, so that text is used as a translation key.
                if (result.Success)
                {
                    msg = GuiTranslation.Translate("LoadControlDeleteOperationSuccess");
                }
                else
                {
                    msg = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " +
                          GuiTranslation.Translate(res.ErrorCodes[0].ErrorText);
                }
                // res and the field result are the same object here, because completion passes the
                // field.
                handler(this, new ScenarioEventArgs(nodeList, result.Success, msg));
            }
        }
    }

    /// <summary>
    /// Deletes a connection at the given address with the same flow as BWDeleteService: the node
    /// list is returned by the call, and an exception path and a translated outcome text follow.
    /// </summary>
    public class BWDeleteConnection : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address elanAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent; //EventHandler declared.
        private List<Address> nodeList = new List<Address>();

        public BWDeleteConnection(Address lanAddress, Cookie cookie)
        {
            // The constructor argument lanAddress is stored as elanAddress and passed unchanged to
            // DeleteConnection.
            this.elanAddress = lanAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            nodeList = Statics.IWCF_NC.DeleteConnection(elanAddress, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // On an exception, subscribers get Success false and the exception message; result is
            // not read on this path.
            if (e.Error != null)
            {
                EventHandler errorHandler = BwDoneEvent;
                if (errorHandler != null)
                    errorHandler(this, new ScenarioEventArgs(nodeList, false,
                        GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + e.Error.Message));
                return;
            }
            OnBackgroundWorkerDone(result);
        }

        private void OnBackgroundWorkerDone(MethodResult res)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                String msg;
                // The failure text appends the translation of the first error code's text, as for
                // service deletion.
                if (result.Success)
                {
                    msg = GuiTranslation.Translate("LoadControlDeleteOperationSuccess");
                }
                else
                {
                    msg = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " +
                          GuiTranslation.Translate(res.ErrorCodes[0].ErrorText);
                }
                handler(this, new ScenarioEventArgs(nodeList, result.Success, msg));
            }
        }
    }

    /// <summary>
    /// result starts as MethodResult.OK, and a missing parent node is reported as
    /// GuiErrorCode.ElementNotFound. In both cases subscribers receive an actual result object.
    /// </summary>
    public class BWCreateCard : BackgroundWorker
    {
        public event EventHandler BwDoneEvent;
        private MethodResult result = MethodResult.OK;
        private readonly Address parentAddress;
        private readonly Cookie cookie;
        private readonly string slotName;
        private readonly string cardType;

        public BWCreateCard(Address parentAddress, string cardType, string slotName, Cookie cookie)
        {
            this.parentAddress = parentAddress;
            this.cardType = cardType;
            this.slotName = slotName;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The parent must exist in the local model as a ConfiguredNode; its manager id selects
            // the element manager that creates the card.
            ConfiguredNode nodeElement = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(parentAddress);
            if (nodeElement != null)
            {
                IEM_WCF_Client emInterface = Statics.ItsIModel.GetElementManagerWCF(nodeElement.ElementManagerId);
                // A missing client is reported with the same ElementNotFound code as a missing
                // node, keyed by the parent address.
                if (emInterface == null)
                {
                    result = new MethodResult();
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, parentAddress));
                    return;
                }
                MethodResult res;
                // A ping carrying Statics.Guid is sent before the create; its outcome stays in the
                // local res and does not affect result.
                emInterface.Ping(Statics.Guid, out res);
                // Overwrites the initial MethodResult.OK with the result returned for the create.
                emInterface.CreateCard(parentAddress, slotName, cardType, cookie, out result);
            }
            else
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, parentAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        private void OnBackgroundWorkerDone(MethodResult res)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(res));
        }
    }

    /// <summary>
    /// Creates a node under a parent through the model's IWCF_IM client with the given type, name,
    /// IP address and number, and forwards only the result.
    /// </summary>
    public class BWCreateNode : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address parentAddress;
        private Cookie cookie;
        private readonly string nodeName;
        private readonly string nodeType;
        private readonly string ipAddress;
        private readonly int nodeNumber;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWCreateNode(Address parentAddress, string nodeType, string nodeName,
            string ipAddress, int nodeNumber, Cookie cookie)
        {
            this.parentAddress = parentAddress;
            this.nodeType = nodeType;
            this.nodeName = nodeName;
            this.ipAddress = ipAddress;
            this.nodeNumber = nodeNumber;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // An exception here, including one from a null client, ends in e.Error, and
            // subscribers then receive a null result.
            Statics.ItsIModel.IWCF_IM.CreateNode(parentAddress, nodeType, nodeName, ipAddress, nodeNumber,  Statics.UserCookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(result));
        }
    }

    /// <summary>
    /// Creates a link of the given type between the endpoints in linkData through Statics.IWCF_NC
    /// and forwards only the result.
    /// </summary>
    public class BWCreateLink : BackgroundWorker
    {
        private MethodResult result;
        private readonly LinkAddress linkData;
        private readonly string linkType;
        private Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWCreateLink(LinkAddress linkData, string linkType, Cookie cookie)
        {
            this.linkData = linkData;
            this.cookie = cookie;
            this.linkType = linkType;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.IWCF_NC.CreateLink(linkData, linkType,  Statics.UserCookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(result));
        }
    }

    /// <summary>
    /// Deletes the element at the given address through the configurator's DeleteCard and forwards
    /// only the result.
    /// </summary>
    public class BWDeleteCard : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address elementAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWDeleteCard(Address elementAddress, Cookie cookie)
        {
            this.elementAddress = elementAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.IWCF_NC.DeleteCard(elementAddress,  cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(result));
        }
    }

    /// <summary>
    /// Deletes a node through the configurator; the constructor argument lanAddress is stored as
    /// the node address.
    /// </summary>
    public class BWDeleteNode : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address nodeAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWDeleteNode(Address lanAddress, Cookie cookie)
        {
            this.nodeAddress = lanAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.IWCF_NC.DeleteNode(nodeAddress, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(result));
        }
    }

    /// <summary>
    /// Deletes a link and forwards the result together with the showOutcome flag in
    /// BWDeleteLinkArgs.
    /// </summary>
    public class BWDeleteLink : BackgroundWorker
    {
        private MethodResult result;
        private readonly LinkAddress linkAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// The initializer value true is always replaced by the constructor argument; the flag is
        /// passed to subscribers unchanged.
        /// </summary>
        private readonly bool showOutcome = true;
        public BWDeleteLink(LinkAddress linkAddress, bool showOutcome, Cookie cookie)
        {
            this.linkAddress = linkAddress;
            this.cookie = cookie;
            this.showOutcome = showOutcome;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.IWCF_NC.DeleteLink(linkAddress, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWDeleteLinkArgs(showOutcome, result));
        }
    }

    /// <summary>
    /// Deletes the port at lagAddress through the configurator's DeletePort, shows a dialog when
    /// protocols are affected or the delete fails, then reports the returned node list with a
    /// translated outcome.
    /// </summary>
    public class BWDeleteLag : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address lagAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Filled by DeletePort; any protocol listed here triggers an information dialog at
        /// completion.
        /// </summary>
        private List<string> affectedProtocols;

        private List<Address> nodeList = new List<Address>();

        public BWDeleteLag(Address lagAddress, Cookie cookie)
        {
            this.lagAddress = lagAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            nodeList = Statics.IWCF_NC.DeletePort(lagAddress, cookie, out affectedProtocols, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // On an exception no dialog is shown; only the failure event with the exception
            // message is raised.
            if (e.Error != null)
            {
                EventHandler errorHandler = BwDoneEvent;
                if (errorHandler != null)
                    errorHandler(this, new ScenarioEventArgs(nodeList, false,
                        GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + e.Error.Message));
                return;
            }
            // The protocol dialog takes priority, so no error dialog appears even if the delete
            // failed. The message is the first warning text, a blank line, the protocols joined
            // with a comma separator, a blank line, and the second warning text.
            if (affectedProtocols.Count != 0)
            {
                var message = GuiTranslation.Translate("LagActionWarning") + Environment.NewLine + Environment.NewLine +
                              affectedProtocols.ToSeparatedString(",") + Environment.NewLine + Environment.NewLine;
                message +=
                GuiTranslation.Translate("LagActionWarning2");
                // The modal dialog is owned by the main window and must run on the UI thread,
                // which holds when RunWorkerAsync was called from it; the event is raised only
                // after the dialog closes.
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("DeleteLagWarning"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if(!result.Success)
            {
                // First() takes the first error code, and its text is used as a translation key.
                var warratningMessage = GuiTranslation.Translate(result.ErrorCodes.First().ErrorText);
                DXMessageBox.Show(Application.Current.MainWindow, warratningMessage, GuiTranslation.Translate("DeleteLagWarning"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                string s = "";
                // Decides by the field this.result, which is the same object completion passes in.
                if (this.result.Success)
                {
                    s = GuiTranslation.Translate("LoadControlDeleteOperationSuccess");
                }
                else
                {
                    s = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
                }
                handler(this, new ScenarioEventArgs(nodeList, this.result.Success, s));

            }
        }
    }

    /// <summary>
    /// Creates a virtual port on a card using whichever element manager client Statics.IWCF_EMs
    /// enumerates first, not one chosen by the card's manager id.
    /// </summary>
    public class BWCreateVirtualPort : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address cardAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWCreateVirtualPort(Address cardAddress, Cookie cookie)
        {
            this.cardAddress = cardAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // First() throws InvalidOperationException on an empty collection; that exception ends
            // in e.Error, and subscribers then receive a null result.
            IEM_WCF_Client emInterface = Statics.IWCF_EMs.First().Value;

            emInterface.CreateVirtualPort(cardAddress, cookie, out result, 0);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(this.result));
        }
    }

    /// <summary>
    /// Deletes a virtual port through the same DeletePort call as BWDeleteLag, but drops the
    /// affected protocols and node list, shows no dialog and forwards only the result.
    /// </summary>
    public class BWDeleteVirtualPort : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address portAddress;
        private readonly Cookie cookie;
        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        public BWDeleteVirtualPort(Address portAddress, Cookie cookie)
        {
            this.portAddress = portAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            List<string> affectedProtocols;

            // affectedProtocols is filled by the call only to satisfy the out parameter and is
            // discarded when the method returns.
            Statics.IWCF_NC.DeletePort(portAddress, cookie, out  affectedProtocols, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
                handler(this, new BWResultEventArgs(this.result));
        }
    }
}
