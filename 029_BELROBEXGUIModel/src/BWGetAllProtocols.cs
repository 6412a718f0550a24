/*
 * Retrieves all protocols, grouped by protocol type, from the network-configurator service on a
 * background thread. On completion it builds a protocol type element for each group and attaches
 * that group's protocols as children, then raises GetAllProtocolsDone. The service call fills
 * protocolList and result, which the completion step reads once the work has finished. A failed
 * result is shown in a message box, and no elements are built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWGetAllProtocols : BackgroundWorker
    {
        private readonly Cookie cookie;
        private Dictionary<Address, List<Address>> protocolList;

        private MethodResult result;

        public event EventHandler GetAllProtocolsDone;

        // Constructor 
        public BWGetAllProtocols(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            protocolList = Statics.IWCF_NC.GetAllProtocols(cookie, out this.result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // On failure the first error's simple code and translated text are shown, and the done
            // event is not raised.
            if (!this.result.Success)
            {
                string message = this.result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(this.result.ErrorCodes[0].ErrorText.ToString());
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Network Configurator reports {0} protocols", protocolList.Count.ToString());
            // Each key is a protocol type address. The type element is named from the key's name
            // plus "Type", so a key named "X" gives "XType". If the load returns null or something
            // other than a ProtocolType, that whole group is dropped.
            foreach (Address protocolTypeAddres in this.protocolList.Keys)
            {
                // create the protocol type
                ProtocolType addedProtocolType = Statics.ItsIModel.ModelLoadProtocolTypeElement(protocolTypeAddres, protocolTypeAddres.Name + "Type", false) as ProtocolType;
                // add the protocols
                if (addedProtocolType != null)
                {
                    foreach (Address protocolAddress in this.protocolList[protocolTypeAddres])
                    {
                        // A fresh OK result per protocol receives the outcome of AddToChildren;
                        // that outcome is not inspected afterwards.
                        MethodResult tempresult = MethodResult.OK;
                        // Each protocol is loaded with its type as parent and is given the type's
                        // address name.
                        Protocol protocol = Statics.ItsIModel.ModelLoadProtocolElement(addedProtocolType, protocolAddress, addedProtocolType.ElementAddress.Name, false) as Protocol;
                        addedProtocolType.AddToChildren(protocol, ref tempresult);
                    }
                    // Set only after all of the group's protocols have been attached.
                    addedProtocolType.ElementChildrenLoaded = true;
                }
            }

            this.OnGetAllProtocolsDone();
        }

        public void OnGetAllProtocolsDone()
        {
            EventHandler handler = this.GetAllProtocolsDone;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
