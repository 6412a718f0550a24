/*
 * Attaches the child addresses held in childs to a model element and then raises GetChildrenDone
 * with the run's result. The completion step switches on the element's address type. A connection
 * gets its port children, a service gets its connection and port children, a protocol processes
 * its own child list, and result children are only looked up. Children are resolved against
 * elements already configured in the model, so those elements must exist beforehand or they are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWGetChildren : BackgroundWorker
    {
        private MethodResult result;
        private List<Address> childs = new List<Address>();

        private readonly Cookie cookie;
        private readonly IModelElement involvedElement;

        public event EventHandler GetChildrenDone;

        // Constructor 
        public BWGetChildren(IModelElement element, Cookie cookie)
        {
            this.cookie = cookie;
            this.involvedElement = element;
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // On failure the warning is only logged. The done event is still raised, so callers
            // learn the outcome from the result it carries.
            if (!this.result.Success)
            {
                // nothing to display if the children could not be retrieved
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, GuiTranslation.Translate("GetChildren") + " " + GuiTranslation.Translate(this.result.ErrorCodes[0].ErrorText.ToString()));
                this.OnGetChildrenDone();
                return;
            }

            // The cast in each branch requires the element's runtime type to match its address
            // type: Connection for external LAN, Service for service and Protocol for protocol
            // addresses.
            switch (this.involvedElement.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                    foreach (Address childAddress in this.childs)
                    {
                        // Only measurement addresses become children of a connection; other child
                        // types are ignored.
                        if (childAddress.AddressType == AddressType.MeasurementAddress)
                        {
                            // Each child resolves to a port already configured in the model. A
                            // port that is not found is logged as an error and skipped.
                            Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childAddress);
                            if (port != null)
                            {
                                ((Connection) involvedElement).AddConnectionChild(port);
                            }
                            else
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Connection child not found: lap {0}", childAddress);
                            }

                        }
                    }
                    
                    // The added-element notification, sent without a parent, goes out only once
                    // the whole model has loaded.
                    if (Statics.ItsModelInit.ModelLoaded)
                    {
                        Statics.ItsIModel.NcElementsNotifier.ElementAdded(null, this.involvedElement);
                    }

                    ((Connection) involvedElement).ElementChildrenLoaded = true;

                    break;
                case AddressType.ServiceAddress:
                    foreach (Address childAddress in this.childs)
                    {
                        // A service accepts connection and port children; unresolved ones are
                        // skipped without logging.
                        if (childAddress.AddressType == AddressType.ExternalLanAddress)
                        {
                            Connection childConnection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(childAddress);
                            if (childConnection != null)
                            {
                                ((Service)involvedElement).AddServiceChild(childConnection);
                            }
                        }
                        else if (childAddress.AddressType == AddressType.MeasurementAddress)
                        {
                            Port childPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childAddress);
                            if (childPort != null)
                            {
                                ((Service)involvedElement).AddServiceChild(childPort);
                            }
                        }
                    }

                    if (Statics.ItsModelInit.ModelLoaded)
                    {
                        Statics.ItsIModel.NcElementsNotifier.ElementAdded(null,this.involvedElement);
                    }

                    ((Service)this.involvedElement).ElementChildrenLoaded = true;
                    
                    break;
                case AddressType.ProtocolAddress:
                    // The configured protocol is looked up by the element's own address. If it is
                    // not in the model, the children are not processed and nothing is notified.
                    Protocol protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(this.involvedElement.ElementAddress);
                    if (protocol != null)
                    {
                        ((Protocol)this.involvedElement).ProcessProtocolChilds(this.childs);
                        // The notification names the protocol's parent and is skipped for a
                        // protocol that has none.
                        if (protocol.ElementParent != null)
                        {
                            Statics.ItsIModel.NcElementsNotifier.ElementAdded(protocol.ElementParent, protocol);
                        }
                    }
                    break;
				case AddressType.ResultAddress:
					// Result children are only passed through the configured-element lookup; none
					// is attached to the element.
					foreach (Address childAddress in this.childs)
					{
						Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(childAddress);
					}
					break;
            }
			
			// Address types without a case reach here directly and only raise the done event.
			this.OnGetChildrenDone();
        }

        public void OnGetChildrenDone()
        {
            EventHandler handler = this.GetChildrenDone;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }
}
