/*
 * Builds a Serial Ethernet service from wizard data. FindHandler sends the flow to the
 * master/slave check when the data names that specific step, and otherwise to the generic wizard.
 * Once the service object exists, SetInitialProperties copies the serial and advanced-mode
 * settings from the data handler. A port is inserted only if the service accepts the full mode
 * map, and it then gets its master/slave flag. Port ids are regenerated after insertion, and
 * removing a port resets it to slave before the base removal.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Service wizard
    /// </summary>
    public class ServiceWizardSerialEthernet : ServiceWizard<INCPortServiceSerialEthernet,
        ISerialEthernetWizardDataHandler, SerialEthernet>
    {
        public ServiceWizardSerialEthernet(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// finds wizard step handler based on wizard data info
        /// </summary>
        /// <param name="wizardDataHandler"></param>
        /// <returns></returns>
        public override WizardStepHandler<ISerialEthernetWizardDataHandler, SerialEthernet> FindHandler(ISerialEthernetWizardDataHandler wizardDataHandler)
        {
            // A specific step with no matching case returns null.
            WizardStepHandler<ISerialEthernetWizardDataHandler, SerialEthernet> wizardStepHandler = null;
            ServiceSerialEthernetWizardStep? specificWizardStep = wizardDataHandler.SpecificWizardStep;
            if (specificWizardStep != null)
            {
                //specific step search
                switch (specificWizardStep.Value)
                {
                    case ServiceSerialEthernetWizardStep.CheckPortMasterSlaveMode:
                        // A new step handler is created on each lookup.
                        wizardStepHandler = new CheckPortMasterSlaveModeWizardStep(Owner);
                        break;
                }
            }
            else
            {
                // find by general service terms
                wizardStepHandler = base.FindHandler(wizardDataHandler);
            }
            return wizardStepHandler;
        }

        /// <summary>
        /// Wizard type identification
        /// </summary>
        public static string WizardType
        {
            get
            {
                // The class name serves as the type tag; SerialEthernetWizardDataHandler stamps it
                // on newly created wizard data.
                return typeof(ServiceWizardSerialEthernet).Name;
            }
        }

        /// <summary>
        /// Service type that is handled by this wizard
        /// </summary>
        public override Type ServiceTypeHandler
        {
            get { return typeof(ServiceTypeSerialEthernet); }
        }

        /// <summary>
        /// Get wizard handler based on input wizard data
        /// </summary>
        public override ISerialEthernetWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Other data types yield null here instead of an exception.
            if (wizardData as SerialEthernetWizardData == null)
                return null;
            return new SerialEthernetWizardDataHandler(wizardData as SerialEthernetWizardData);
        }

        /// <summary>
        /// Set initial properties
        /// </summary>
        protected override void SetInitialProperties(SerialEthernet created, ISerialEthernetWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // Base initial properties are applied first; the serial and advanced-mode settings are
            // copied after them.
            base.SetInitialProperties(created, wizardDataHandler, ref result);

            created.SerialAsyncInterface = wizardDataHandler.SerialAsyncInterface;
            created.AsyncSpeedOffset = wizardDataHandler.AsyncSpeedOffset;
            created.DceDte = wizardDataHandler.DceDte;
            created.Baudrate = wizardDataHandler.Baudrate;
            created.StopBits = wizardDataHandler.StopBits;
            created.DataBits = wizardDataHandler.DataBits;
            created.Parity = wizardDataHandler.Parity;
            created.Polling = wizardDataHandler.Polling;
            created.AdvancedMode = wizardDataHandler.AdvancedMode;
            created.AdvancedModeLineTerminationCharacter = wizardDataHandler.AdvancedModeLineTerminationCharacter;
            created.AdvancedModeNumberOfBytes = wizardDataHandler.AdvancedModeNumberOfBytes;
            created.AdvancedModeTimerTimeout = wizardDataHandler.AdvancedModeTimerTimeout;
        }

        /// <summary>
        /// Set properties after ports are inserted into service
        /// </summary>
        public override void SetPropertiesAfterPortInsertion(SerialEthernet created, ISerialEthernetWizardDataHandler wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
            base.SetPropertiesAfterPortInsertion(created, wizardDataHandler, stage, ref result);
            // The port id generator is resolved from the IoC container and runs after the base
            // post-insertion work.
            IoContainer.Container.GetInstanceOf<IUniquePortIdGenerator>().UpdatePortIds(created);
        }

        /// <summary>
        /// Inserts the port into an service.
        /// </summary>
        /// <param name="createdService">The created service.</param>
        /// <param name="port">The port.</param>
        /// <param name="wizardData">The wizard data.</param>
        /// <param name="result">The result.</param>
        protected override void InsertPortIntoService(SerialEthernet createdService, INCPort port,
            ISerialEthernetWizardDataHandler wizardData, ref MethodResult result)
        {
            // The handler builds this map afresh on each read, so it is read once and reused
            // below.
            var selectedModePerPort = wizardData.SelectedModePerPort;

            // Verification covers the whole mode map, not just this port, and repeats for every
            // port inserted. If it fails, the port is not inserted and result keeps the error.
            bool okToInsert = createdService.VerifyNewPortModes(selectedModePerPort, ref result);
            if (okToInsert)
            {
                base.InsertPortIntoService(createdService, port, wizardData, ref result);
   
                // A port missing from the map is inserted without an explicit master/slave
                // setting.
                if (selectedModePerPort.ContainsKey(port.Address))
                {
                    createdService.SetSelectedModeWithoutModeCheck(port, selectedModePerPort[port.Address], ref result);
                }
            }
        }

        /// <summary>
        /// Removes port from an service.
        /// </summary>
        /// <param name="createdService">The created service.</param>
        /// <param name="port">The port.</param>
        /// <param name="wizardData">The wizard data.</param>
        /// <param name="result">The result.</param>
        protected override void RemovePortFromService(SerialEthernet createdService, INCPort port,
            ISerialEthernetWizardDataHandler wizardData, ref MethodResult result)
        {
            // Only ports in the service's mode map are reset to slave, and the reset happens
            // before the base removal.
            if (createdService.SelectedModePerPort.ContainsKey(port))
            {
                createdService.SetSelectedModeWithoutModeCheck(port, false, ref result);
            }
            base.RemovePortFromService(createdService, port, wizardData, ref result);
        }
    }
}
