using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using static BELROBEX.NetworkConfigurator.Service.OpticalLowSpeedSerialDefines;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// An optical low speed serial service between two ports (the network configurator's half; the GUI
    /// names it, the wizard creates it, the scenario creator loads its settings on the inserted ports).
    /// Written from its callers: the service settings are properties of the service, the short haul
    /// flag is kept per port.
    /// </summary>
    public class OpticalLowSpeedSerial : VlanService, IServiceOpticalLowSpeedSerial
    {
        #region Properties

        private class BaudrateProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return GetDefaultBaudrate(OLSSynchronisation.Synchronous);
            }
        }

        private class LoopBackModeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)OLSLoopbackMode.NoInternalLoopback;
            }
        }

        private class SynchronisationProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)OLSSynchronisation.Synchronous;
            }
        }

        private class Fm0ModeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)OLSFm0Mode.Disabled;
            }
        }

        private class ClockingSyncProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)OLSClockingSync.Internal;
            }
        }

        private class ClockingAsyncProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)OLSClockingAsync.Internal;
            }
        }

        private class ShortHaulLinkProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DefaultShortHaulSetting;
            }
        }

        #endregion Properties

        /// <summary>The short haul setting of a port that has none.</summary>
        public const bool DefaultShortHaulSetting = false;

        #region Construction

        public OpticalLowSpeedSerial(INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            InitOpticalLowSpeedSerialProperties();
            // A serial line joins two ports.
            SetExpectedNumberOfPorts(2);
        }

        public OpticalLowSpeedSerial(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitOpticalLowSpeedSerialProperties();
        }

        private void InitOpticalLowSpeedSerialProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new BaudrateProperty()));
            AddProperty(new GenericNCProperty<int>(this, new LoopBackModeProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SynchronisationProperty()));
            AddProperty(new GenericNCProperty<int>(this, new Fm0ModeProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ClockingSyncProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ClockingAsyncProperty()));
        }

        #endregion Construction

        #region Baud rates

        /// <summary>
        /// The baud rates of a mode: synchronous lines take 1 to 30 timeslots of 64 kbit/s, asynchronous
        /// lines the serial rates from 1200 to 115200 (as the serial TDM service offers them).
        /// </summary>
        public static IEnumerable<int> GetAvailableBaudrates(OLSSynchronisation synchronisation)
        {
            if (synchronisation == OLSSynchronisation.Synchronous)
            {
                return Enumerable.Range(1, 30).Select(i => i * 64000).ToList();
            }
            return new List<int> { 1200, 2400, 4800, 9600, 19200, 38400, 76800, 115200 };
        }

        /// <summary>The first available baud rate of the mode.</summary>
        public static int GetDefaultBaudrate(OLSSynchronisation synchronisation)
        {
            return GetAvailableBaudrates(synchronisation).First();
        }

        #endregion Baud rates

        #region Settings

        public int Baudrate
        {
            get { return GetPropertyValue<BaudrateProperty, int>(); }
            set { SetPropertyValue<BaudrateProperty, int>(value); }
        }

        public OLSLoopbackMode LoopBackMode
        {
            get { return (OLSLoopbackMode)GetPropertyValue<LoopBackModeProperty, int>(); }
            set { SetPropertyValue<LoopBackModeProperty, int>((int)value); }
        }

        public OLSSynchronisation Synchronisation
        {
            get { return (OLSSynchronisation)GetPropertyValue<SynchronisationProperty, int>(); }
            set { SetPropertyValue<SynchronisationProperty, int>((int)value); }
        }

        public OLSFm0Mode Fm0Mode
        {
            get { return (OLSFm0Mode)GetPropertyValue<Fm0ModeProperty, int>(); }
            set { SetPropertyValue<Fm0ModeProperty, int>((int)value); }
        }

        public OLSClockingSync ClockingSync
        {
            get { return (OLSClockingSync)GetPropertyValue<ClockingSyncProperty, int>(); }
            set { SetPropertyValue<ClockingSyncProperty, int>((int)value); }
        }

        public OLSClockingAsync ClockingAsync
        {
            get { return (OLSClockingAsync)GetPropertyValue<ClockingAsyncProperty, int>(); }
            set { SetPropertyValue<ClockingAsyncProperty, int>((int)value); }
        }

        public bool IsShortHaulLink(INCPort currentPort)
        {
            return GetPropertyValue<ShortHaulLinkProperty, bool>(currentPort);
        }

        public void SetShortHaulLink(INCPort port, bool newValue)
        {
            SetPropertyValue<ShortHaulLinkProperty, bool>(port, newValue);
        }

        /// <summary>The settings the given port is loaded with.</summary>
        public OpticalLowSpeedSerialServiceTermination GetServiceTermination(INCPortServiceOpticalLowSpeedSerial port)
        {
            return new OpticalLowSpeedSerialServiceTermination
            {
                LoopbackMode = LoopBackMode,
                Synchronisation = Synchronisation,
                Fm0Mode = Fm0Mode,
                ClockingAsync = ClockingAsync,
                ClockingSync = ClockingSync,
                ShortHaulLink = port != null && IsShortHaulLink(port),
                Baudrate = Baudrate
            };
        }

        #endregion Settings

        /// <summary>
        /// With one port inserted, the port at the other end of its link is the other endpoint of the line;
        /// null when there is none.
        /// </summary>
        public Address CheckSuggestionForSecondACPort()
        {
            if (InsertedPorts.Count != 1)
            {
                return null;
            }
            INCPort port = InsertedPorts.First();
            ILink link = port.Node.ConnectedLinks.FirstOrDefault(l => l.Ports.Contains(port as IFrontPort));
            IFrontPort other = link == null ? null : link.Ports.FirstOrDefault(p => p != port);
            return other == null ? null : other.Address;
        }

        public override string ServiceType
        {
            get { return typeof(OpticalLowSpeedSerial).Name; }
        }

        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);
            // The short haul flag exists per port.
            if (networkElement.AddressType == AddressType.PortAddress)
            {
                properties.Add(new GenericNCProperty<bool>(propertyContainer, new ShortHaulLinkProperty(), true));
            }
            return properties;
        }

        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new OpticalLowSpeedSerialWizardDataHandler();
        }

        public override void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
        {
            base.RetrieveService(dataHandler, retrieveQos);

            var olsDataHandler = new OpticalLowSpeedSerialWizardDataHandler(dataHandler.WizardData);
            olsDataHandler.Synchronisation = Synchronisation;
            olsDataHandler.Baudrate = Baudrate;
            olsDataHandler.LoopBackMode = LoopBackMode;
            olsDataHandler.Fm0Mode = Fm0Mode;
            olsDataHandler.ClockingSync = ClockingSync;
            olsDataHandler.ClockingAsync = ClockingAsync;
            foreach (var port in InsertedPorts)
            {
                olsDataHandler.SetShortHaulLink(port.Address, IsShortHaulLink(port));
            }
        }

        public override IServiceScenarioCreator GetScenarioCreator()
        {
            return IoContainer.Container.GetInstanceOf<IServiceOpticalLowSpeedSerialScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }
    }
}
