/*
 * Keeps an abstract service element of the GUI model in step with its wizard data, either passed
 * to a constructor or fetched from the model by a wizard-step call in RetrieveData.
 * LoadWizardDataIntoModel caches that data and a handler built from it, copies the service type,
 * priority and parent, child and local flags, and registers the service in the ContainingElements
 * of every connection the matching wizard reports. RemoveFromContainingElements undoes that
 * registration, and RetrieveData runs it before reloading. Ports and connections added as children
 * get Service_parent pointed at this service, and Dispose ends the state-change subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Controls;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.GUIModel
{

    public abstract class Service : ElementGui, IDisposable
    {
        private int servicePrioritFromDatahandler;
        #region properties
        public bool UseHQos { get; set; }
        public int ServicePriorityFromDatahandler
        {
            get { return servicePrioritFromDatahandler; }
            set { servicePrioritFromDatahandler = value;}
        }
        #region from Datahandler
        private bool assuranceEnabled = true;
        public bool AssuranceEnabled
        {
            // The stored flag is overridden for child and local services, so with the setter given
            // true and IsLocalService true the getter still returns false.
            get { return this.assuranceEnabled && !(IsChildService || IsLocalService); }
            set { assuranceEnabled = value; }
        }
        public bool IsParentService { get; set; }
        public bool IsChildService { get; set; }
        public bool IsLocalService { get; set; }
        /// <summary>
        /// Stays null unless something assigns a parent address; nothing in this class sets it.
        /// </summary>
        public Address ParentServiceAddress { get; set; } = null;
        #endregion

        #endregion
        #region constructors

        protected Service(Address serviceAddress, EnumLedStatus status) : base(serviceAddress)
        {
            ElementStatus = status;
            SetExtraContent();
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
            // Loading runs inside the base-class construction chain, so ElementAddress must
            // already be set by the base constructor because RetrieveData writes it into the
            // handler.
            RetrieveData();
        }

        protected Service(Address serviceAddress, EnumLedStatus status, WCFWizardData wizardData) : base(serviceAddress)
        {
            ElementStatus = status;
            SetExtraContent();
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
            LoadWizardDataIntoModel(wizardData);
        }
        #endregion

        /// <summary>
        /// Get all Service Data and loads it into the Model
        /// </summary>
        public void RetrieveData()
        {
            MethodResult aresult = MethodResult.OK;

            // Detaching first matters because reloaded data may name other connections, and the
            // old ones would otherwise keep this service in their ContainingElements.
            if (ItsWizardData != null)
            {
                RemoveFromContainingElements();
            }
            ServiceWizardDataHandler sdh = GetDatahandler(true) as ServiceWizardDataHandler;
            if (sdh != null)
            {
                // ask for a new Service
                WCFWizardData wizardData = sdh.WizardData;
                sdh.CreatedService = ElementAddress;
                // The created-service address and step number are written into the handler's
                // wizard data, and only the data the model returns from WizardStep is loaded.
                sdh.WizardData.WizardStep = 4;
                WCFWizardData ret = Statics.ItsIModel.WizardStep(sdh.WizardData, out aresult);
                // On failure the method returns after logging, so any connections detached above
                // stay detached and the model keeps its old wizard data.
                if (!aresult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, aresult + GuiTranslation.Translate(aresult.ToString()));
                    return;
                }
                LoadWizardDataIntoModel(ret);
            }
        }


        /// <summary>
        /// load the wizardDate into the Model and set neccessary attributes
        /// </summary>
        protected virtual void LoadWizardDataIntoModel(WCFWizardData data)
        {
            // A null argument leaves all earlier state, handler and links unchanged.
            if (data == null)
                return;

            ItsWizardData = data;
            // The handler is replaced before GetDatahandler(false), so that call returns the
            // handler for the new data rather than an older cached one.
            SetDatahandler(ItsWizardData);
            ServiceWizardDataHandler sdh = GetDatahandler(false) as ServiceWizardDataHandler;
            if (sdh == null) return;

            TypeFromDatahandler = sdh.ServiceType;
            ServicePriorityFromDatahandler = sdh.ServicePriority;
            IsChildService = sdh.IsChildService;
            IsLocalService = sdh.IsLocalService;
            IsParentService = sdh.IsParentService;

            // The wizard is found by the runtime class name, so each subclass needs its own
            // registered wizard; without one the flags are still copied but no connection is
            // linked and UseHQos keeps its value.
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(GetType().Name);
            if (wizard == null)  return;
            IWizardToModelInfo wtm = wizard.GetWizardInfo() as IWizardToModelInfo;
            if (wtm == null) return;
            List<Connection> connectionList = wtm.GetUsedConnectionsForService(ItsWizardData);
            foreach (Connection conn in connectionList)
            {
                // service-connection link
                if (!conn.ContainingElements.ContainsKey(this.ElementAddress))
                {
                    conn.ContainingElements.Add(this.ElementAddress, this);
                }
                // connection ExternalService
                if (conn.IsExternalElement)
                    IsExternalElement = true;
            }
            // Only the first connection decides UseHQos; an empty list leaves the previous value.
            if (connectionList.Any()) UseHQos = connectionList[0].UseHQos;
        }

        public bool PortUsedinService(Address portAddress)
        {
            // Builds a fresh handler from GetItsWizardData instead of reusing the cached
            // ItsWizardDataHandler.
            ServiceWizardDataHandler sdh = new ServiceWizardDataHandler(GetItsWizardData());
            return sdh.SelectedPorts.Contains(portAddress);
        }

        /// <summary>
        /// dissolve connections
        /// </summary>
        public virtual void RemoveFromContainingElements()
        {
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(GetType().Name);
            if (wizard == null) return;
            IWizardToModelInfo wtm = wizard.GetWizardInfo() as IWizardToModelInfo;
            if (wtm == null) return;
            List<Connection> connectionList = wtm.GetUsedConnectionsForService(ItsWizardData);
            foreach (Connection conn in connectionList)
            {
                if (conn.ContainingElements.ContainsKey(this.ElementAddress))
                {
                    conn.ContainingElements.Remove(this.ElementAddress);
                    // Service_parent is cleared only on connections that still listed this
                    // service.
                    conn.Service_parent = null;
                }
            }
        }

        #region Datahandler

        /// <param name="createNew">if true: create and return a new DataHandler</param>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // Lookup order is the cached handler, then a new handler wrapping ItsWizardData, then
            // an empty handler; createNew true skips straight to the empty one.
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                else if (ItsWizardData != null)
                {
                    return new ServiceWizardDataHandler(ItsWizardData);
                }
            }
            return new ServiceWizardDataHandler();
        }

        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            ItsWizardDataHandler = new ServiceWizardDataHandler(wcfWizardData);
        }
        #endregion
        #region Children
        public void AddServiceChild(IModelElement childElement)
        {
            MethodResult result = MethodResult.OK;

            // Parent links below are set whatever result AddToChildren reports.
            AddToChildren(childElement, ref result);
            Port port = childElement as Port;
            if(port != null)
            {
                port.Service_parent = this;
                // A port placed directly under a service loses any connection parent, so it has
                // only one owner.
                port.Connection_parent = null;
            }
            Connection connection = childElement as Connection;
            if (connection != null)
            {
                connection.Service_parent = this;
            }
        }

        public void RemoveServiceChild(IModelElement child)
        {
            MethodResult aresult = MethodResult.OK;
            Port port = child as Port;
            // Parent links are cleared before the child is removed from the children collection.
            if (port != null) port.Service_parent = null;
            Connection connection = child as Connection;
            if (connection != null) connection.Service_parent = null;
            RemoveFromChildren(child, ref aresult);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard turns repeated calls into no-ops; the unsubscribe call runs
            // only on the disposing path.
            if (!IsDisposed)
            {
                if (disposing == true)
                {
                    MethodResult aresult = MethodResult.OK;
                    Statics.IWCF_NC.Unsubscribe(ElementAddress, NotificationProfile.StateChanges, Statics.UserCookie, out aresult);
                }
                IsDisposed = true;
            }
        }
        public virtual ContentControl GetMonitoringControl(DataSet monitoring)
        {
            // The base version returns an empty control and does not read the data set; subclasses
            // can override it to show monitoring data.
            return new ContentControl();
        }

        /// <summary>
        /// Returns false whenever the cached handler is missing or is not an Ethernet service
        /// handler.
        /// </summary>
        public bool VlanBased => (ItsWizardDataHandler as DatahandlerServiceWizardEthernet)?.VlanBased ?? false;
    }
}
