/*
 * Models a network connection in the GUI. On construction and on each RetrieveData call, it asks
 * the model's WizardStep for the connection's configuration, caches it as a
 * ConnectionWizardDataHandler, and copies the topology, HQos settings and link list into
 * properties. RetrieveData also keeps cross-references in step: the connection is entered in the
 * ContainingElements of each of its configured links and, for a sub-ring, in the children of its
 * master ring, after the entries left by the previous call are removed. GetDatahandler and
 * SetDatahandler share ItsWizardDataHandler as the cache, and Dispose detaches child ports and
 * ends the notification subscription.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// This class defines a Connection object
    /// </summary>
    public abstract class Connection : ElementGui, IDisposable
    {
        /// <summary>
        /// Flag for enabling HQos
        /// </summary>
        public bool UseHQos { get; private set; }

        /// <summary>
        /// The priority value of the application running on the services connection
        /// </summary>
        public int HQosApplicationPriority { get; private set; }

        // Fields

        private bool assuranceEnabled = true;
        private ElementGui service_parent;

        // Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection" /> class.
        /// </summary>
        /// <param name="connectionAddress">connectionAddress is the address of the Connection element</param>
        /// <param name="status">Status is the connection state</param>
        protected Connection(Address connectionAddress, EnumLedStatus status)
            : base(connectionAddress)
        {
            ElementStatus = status;
            SetExtraContent();
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;

            // RetrieveData runs last so that the address, status and server id set above are in
            // place. Building a Connection therefore makes a WizardStep call to the model, and a
            // call reported as failed only logs, leaving the configuration properties at their
            // defaults.
            RetrieveData();
        }

        /// <summary>
        /// Gets or sets AssuranceEnabled
        /// </summary>
        public bool AssuranceEnabled
        {
            get
            {
                return assuranceEnabled;
            }

            set
            {
                assuranceEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets ServiceParent
        /// </summary>
        public ElementGui Service_parent
        {
            get
            {
                return service_parent;
            }

            set
            {
                service_parent = value;
            }
        }

        /// <summary>
        /// Gets or sets ConnectionInfoFromDataHandler
        /// </summary>
        public ConnectionInfo ConnectionInfoFromDataHandler { get; set; }

        /// <summary>
        /// Gets or sets MasterRingElement
        /// </summary>
        public Connection MasterRingElement { get; set; }

        /// <summary>
        /// Function for retrieving connection data
        /// </summary>
        public void RetrieveData()
        {
            MethodResult result = MethodResult.OK;

            // Undoes the registrations made by the previous call, keyed by the previously stored
            // ConnAddress. The connection is taken out of each old link's ContainingElements, and
            // out of the old master ring's children when it was a sub-ring under a Ring. Without
            // this, a connection whose links or master ring changed would stay listed under the
            // old ones.
            if (ConnectionInfoFromDataHandler != null)
            {
                foreach (Address eachLinkAddress in ConnectionInfoFromDataHandler.ConnLinks)
                {
                    ConfiguredLink eachLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(eachLinkAddress);
                    if (eachLink != null && eachLink.ContainingElements.ContainsKey(ConnectionInfoFromDataHandler.ConnAddress))
                    {
                        eachLink.ContainingElements.Remove(ConnectionInfoFromDataHandler.ConnAddress);
                    }
                }

                if (ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.SubRing && this.MasterRingElement != null)
                {
                    ConnectionWizardDataHandler tempDataHandler = this.MasterRingElement.GetDatahandler() as ConnectionWizardDataHandler;

                    if (tempDataHandler != null && tempDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.Ring)
                    {
                        if(this.MasterRingElement.ItsChildren.ContainsKey(ConnectionInfoFromDataHandler.ConnAddress))
                        {
                            this.MasterRingElement.ItsChildren.Remove(ConnectionInfoFromDataHandler.ConnAddress);
                        }
                    }
                }
            }

            result = MethodResult.OK;
            ConnectionWizardDataHandler dataHandler =
                        new ConnectionWizardDataHandler();

            // The request depends on the address subtype: TUNNEL asks for the summary
            // configuration and ELAN for the ELAN configuration. Any other subtype sends the
            // handler without an address or step being set here.
            if (ElementAddress.AddressSubtype == AddressSubtypes.TUNNEL)
            {
                dataHandler.XTRANConnection = ElementAddress;
                dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveSummaryConnectionConfig;
            }
            else if (ElementAddress.AddressSubtype == AddressSubtypes.ELAN)
            {
                dataHandler.ELANConnection = ElementAddress;
                dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveElanConnectionConfig;
            }

            WCFWizardData newData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);

            // A failed step is logged with its translated text and ends the method, so the earlier
            // cleanup stays done but nothing is registered again.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return;
            }

            if (newData == null)
            {
                return;
            }

            // SetDatahandler replaces the cached handler, which GetDatahandler below hands back.
            this.ItsWizardData = newData;
            this.SetDatahandler(this.ItsWizardData);
            ConnectionWizardDataHandler dataHandlerNew = this.GetDatahandler() as ConnectionWizardDataHandler;

            if (dataHandlerNew == null)
            {
                return;
            }

            // Both TUNNEL and ELAN results are read through XTRANConnectionInfo; without it the
            // connection cannot be linked, so the method logs and stops.
            if (dataHandlerNew.XTRANConnectionInfo == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "RetrieveDataHandlerError");
                return;
            }

            this.ConnectionInfoFromDataHandler = dataHandlerNew.XTRANConnectionInfo;

            // TypeFromDatahandler holds the topology enum name, e.g. Ring or SubRing.
            this.TypeFromDatahandler = this.ConnectionInfoFromDataHandler.TopologyType.ToString();
            this.HQosApplicationPriority = dataHandlerNew.HQosApplicationPriority;
            this.UseHQos = dataHandlerNew.UseHQos;

            if (ConnectionInfoFromDataHandler != null)
            {
                foreach (Address linkaddress in ConnectionInfoFromDataHandler.ConnLinks)
                {
                    // This lookup polls, unlike the plain lookup used in the cleanup step.
                    ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElementWithPolling<ConfiguredLink>(linkaddress);
                    if (link != null)
                    {
                        // Removing any existing entry first means the Add below never meets an
                        // existing key on repeated calls; the entry maps this connection's address
                        // to the connection itself.
                        if (link.ContainingElements.ContainsKey(this.ElementAddress))
                        {
                            link.ContainingElements.Remove(this.ElementAddress);
                        }

                        link.ContainingElements.Add(this.ElementAddress, this);

                        // One external link is enough to mark the connection external; nothing
                        // here sets the flag back to false.
                        if (link.IsExternalElement)
                        {
                            this.IsExternalElement = true;
                        }
                    }
                }

                // A sub-ring records its master ring even when that master is not a Ring, but it
                // joins the master's children only when the master's own handler selects Ring. The
                // same condition governs the removal at the start of the next call.
                if (dataHandlerNew.SelectedTopology == (int)NCDefinitions.TopologyTypes.SubRing)
                {
                    Connection masterRingAccessRing = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(dataHandlerNew.MasterRing);

                    if (masterRingAccessRing != null)
                    {
                        this.MasterRingElement = masterRingAccessRing;
                        ConnectionWizardDataHandler masterRingAccessRingDataHandler = masterRingAccessRing.GetDatahandler() as ConnectionWizardDataHandler;

                        if (masterRingAccessRingDataHandler != null && masterRingAccessRingDataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.Ring)
                        {
                            if (masterRingAccessRing.ItsChildren.ContainsKey(this.ElementAddress))
                            {
                                masterRingAccessRing.ItsChildren.Remove(this.ElementAddress);
                            }

                            masterRingAccessRing.ItsChildren.Add(this.ElementAddress, this);
                        }
                    }
                }

                // A ring refreshes each child Connection with its own summary request, keyed by
                // the child's address. This updates the child's wizard data, handler and
                // ConnectionInfoFromDataHandler without running the child's full RetrieveData, so
                // the child's link and master-ring registrations are left as they are.
                if (ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Ring)
                {
                    foreach (KeyValuePair<Address, IElement> kvp in this.ItsChildren)
                    {
                        Connection childConnection = kvp.Value as Connection;

                        if (childConnection != null)
                        {
                            ConnectionWizardDataHandler childDataHandler = new ConnectionWizardDataHandler() { XTRANConnection = kvp.Key };
                            childDataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveSummaryConnectionConfig;
                            WCFWizardData childWizardData = Statics.ItsIModel.WizardStep(childDataHandler.WizardData, out result);

                            // A failed child request is logged, and the loop moves on to the next
                            // child.
                            if (!result.Success)
                            {
                                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                            }
                            else if (childWizardData != null)
                            {
                                childConnection.ItsWizardData = childWizardData;
                                childConnection.SetDatahandler(childConnection.ItsWizardData);
                                ConnectionWizardDataHandler childNewDataHandler = childConnection.GetDatahandler() as ConnectionWizardDataHandler;
                                // A child whose handler is not a ConnectionWizardDataHandler ends
                                // the whole method, so children after it in ItsChildren are not
                                // refreshed.
                                if (childNewDataHandler == null)
                                {
                                    return;
                                }
                                childConnection.ConnectionInfoFromDataHandler = childNewDataHandler.XTRANConnectionInfo;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function for retrieving connection datahandler
        /// </summary>
        /// <param name="createNew">
        /// A flag that controls if to use existing datahandler or to retrieve a new one
        /// </param>
        /// <returns>WizardDataHandler</returns>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // With createNew false, the cached handler comes first. Failing that, a handler is
            // built from ItsWizardData but not cached, so each such call returns a new instance.
            // With createNew true, or with no data at all, the result is an empty handler.
            if (createNew == false)
            {
                if (this.ItsWizardDataHandler != null)
                {
                    return this.ItsWizardDataHandler;
                }

                if (this.ItsWizardData != null)
                {
                    return new ConnectionWizardDataHandler(this.ItsWizardData as ConnectionWizardData);
                }
            }

            return new ConnectionWizardDataHandler();
        }

        /// <summary>
        /// Function for setting connection data
        /// </summary>
        /// <param name="wcfWizardData">WCFWizardData</param>
        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            // The data is cast with as, so data of another type passes null to the handler's
            // constructor.
            this.ItsWizardDataHandler = new ConnectionWizardDataHandler(wcfWizardData as ConnectionWizardData);
        }

        /// <summary>
        /// Add a new child element to the Children element
        /// </summary>
        /// <param name="childElement">The child element</param>
        public void AddConnectionChild(IModelElement childElement)
        {
            MethodResult result = MethodResult.OK;
            // childElement must be a Port. After it joins the children, its Service_parent is
            // cleared and its Connection_parent is set to this connection, so the port has this
            // connection, not a service, as parent.
            this.AddToChildren(childElement, ref result);
            (childElement as Port).Service_parent = null;
            (childElement as Port).Connection_parent = this;
        }

        /// <summary>
        /// Removes a child element from the Children element
        /// </summary>
        /// <param name="child">The child element</param>
        public void RemoveConnectionLanChild(IModelElement child)
        {
            MethodResult result = MethodResult.OK;
            // A null child is ignored; otherwise the Port's Connection_parent is cleared before it
            // leaves the children.
            if(child != null)
            {
                (child as Port).Connection_parent = null;
                this.RemoveFromChildren(child, ref result);
            }
        }

        /// <summary>
        /// Method to dispose unmanaged objects
        /// Will be called from Dispose(disposing) or finalizer
        /// </summary>
        /// <param name="disposing">Whether or not to dispose Port children</param>
        protected override void Dispose(bool disposing)
        {
            // IsDisposed makes repeat calls do nothing. Ports, children and the subscription are
            // released only when disposing is true, yet the instance is marked disposed either
            // way.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = MethodResult.OK;
                    var childPorts = GetChildren(ref result);
                    // Each child Port is detached before RemoveAllChildren, so no port points back
                    // at this connection; other child kinds are removed without that step.
                    foreach (IModelElement child in childPorts.Values)
                    {
                        if (child is Port)
                        {
                            ((Port)child).Connection_parent = null;
                        }
                    }

                    RemoveAllChildren(ref result);

                    // Stops the AllChanges notifications for this address under the current user
                    // cookie.
                    Statics.IWCF_NC.Unsubscribe(this.ElementAddress, NotificationProfile.AllChanges, Statics.UserCookie, out result);
                }

                IsDisposed = true;
            }
        }
    }
}
