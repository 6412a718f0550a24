using System.Collections.Generic;
using System.ServiceModel;

using BELROBEX;
using BELROBEX.Common;

namespace TXCare_Script
{
    /// <summary>
    /// Interface to the TN3900*-Software
    /// </summary>
    public interface IScriptingContext
    {
        /// <summary>
        /// Cookie to authenticate against the TN3900-Element-Manager
        /// </summary>
        Cookie Cookie { get; set; }

        /// <summary>
        /// WCF-Proxy from ScriptWizard to management-layer
        /// </summary>
        Dictionary<string, IWCFElementManager> ElementManagerDictionary { get; }

        /// <summary>
        /// Dictionary&lt;string, ...&gt; has no guaranteed enumeration order, so nothing in this
        /// contract ties "first" to a particular key in ElementManagerDictionary.
        /// </summary>
        IWCFElementManager FirstElementManager { get; }

        /// <summary>
        /// Get-only, so callers cannot swap in a new dictionary, but they can still add, remove or
        /// change entries in the one returned.
        /// </summary>
        Dictionary<string, int> NodeDict { get; }

        /// <summary>
        /// If the wizard is open and not yet finished, the value of this property is false; if the wizard is closed, the value is true
        /// </summary>
        bool IsWizardOpen { get; set; }

        /// <summary>
        /// Data that represents the current state of the wizard
        /// </summary>
        WCFWizardData WizardData { get; set; }

        /// <summary>
        /// Data-abstraction for access to the internal wizard-data
        /// </summary>
        WizardDataHandler DataHandler { get; set; }

        /// <summary>
        /// Proxy object for management-system security-service
        /// </summary>
        IWCFUserManagement WcfSecurityServiceClient { get; set; }

        /// <summary>
        /// Proxy object for management-system network-configurator
        /// </summary>
        IWCFNetworkConfigurator WcfNetworkConfiguratorClient { get; set; }

        /// <summary>
        /// Proxy object for management-system gui
        /// </summary>
        IWCFGui WcfGuiClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system inventory-manager
        /// </summary>
        IWCFInventoryManager WcfInventoryManagerClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system log-server
        /// </summary>
        IWCFLogServer WcfLogClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system alarm-server
        /// </summary>
        IWCFAlarmServer WcfAlarmServerClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system network-monitor
        /// </summary>
        IWCFNetworkMonitor WcfNetworkMonitorClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system master-boot-daemon
        /// </summary>
        IWCFMasterBootDaemon WcfMasterBootDaemonClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system database-server
        /// </summary>
        IWCFDatabaseServer WcfDatabaseServerClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system license-manager
        /// </summary>
        IWCFLicenseManager WcfLicenseManagerClient { get; set; }

        /// <summary>
        /// Proxy object for access to management-system snmp-northbound
        /// </summary>
        IWCFSNMPNorthbound WcfSNMPNorthboundClient { get; set; }

        /// <summary>
        /// Returns if the current Cookie is authenticated.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// This function is called by the observer software (written in C++) to start the wizard
        /// </summary>
        /// <param name="result">output value
        /// makro: RET_VAL(rv, mr).</param>
        void StartScript(out MethodResult result);   

        /// <summary>
        /// This function is called by the observer software (written in C++) to start the wizard
        /// </summary>
        /// <param name="bdUmDbsOnly">static</param>
        /// <param name="result">output value
        /// makro: RET_VAL(rv, mr).</param>
        void StartScript(bool? bdUmDbsOnly, out MethodResult result);   

        /// <summary>
        /// Using this function the script can stop the execution of the whole Scriptwizard 
        /// from within the script.    
        /// The remainder of the script is not executed; no subsequent dialog is shown;  
        /// the wizard is closed.
        /// </summary>
        void StopScript();

        /// <summary>
        /// call this method in a catch() to let the CommonScriptServer driver have a full error report.
        /// </summary>
        /// <param name="message">Message of exception for example err.what()</param>
        void ReportError(string message);

        /// <summary>
        /// call this method in a catch() to let the CommonScriptServer driver have a full error report.
        /// </summary>
        /// <param name="methodName">The name of failed method</param>
        /// <param name="message">Message of exception for example err.what()</param>
        void ReportError(string methodName, string message);

        /// <summary>
        /// Takes the inventory manager as a parameter instead of reading WcfInventoryManagerClient.
        /// The caller decides which proxy supplies the data, and that proxy may differ from the one
        /// the property holds.
        /// </summary>
        void UpdateNodeDict(IWCFInventoryManager im);

        /// <summary>
        /// Unlike the out overloads of StartScript, a ref argument must be assigned before the
        /// call, and the implementation may read the incoming value. Callers therefore pass an
        /// initialized MethodResult here.
        /// </summary>
        void StartScriptRef(ref MethodResult result);
    }
}
