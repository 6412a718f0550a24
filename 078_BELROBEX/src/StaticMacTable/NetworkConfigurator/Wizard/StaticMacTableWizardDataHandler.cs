/*
 * Gives typed access to static MAC table wizard data. Each property reads and writes through to
 * the StaticMacTableWizardData held as WizardData, so the handler keeps no separate copy. The
 * constructor that takes data loads it through LoadWizardData, which rejects any other data type.
 * The wizard's FindHandler reads WizardStep from this handler to pick a step handler.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard
{

    public class StaticMacTableWizardDataHandler : WizardDataHandler, IStaticMacTableWizardDataHandler
    {
        public StaticMacTableWizardDataHandler(WCFWizardData data)
        {
            this.LoadWizardData(data);
        }

        public StaticMacTableWizardDataHandler()
        {

        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            // Both checks throw a plain Exception before the base class sees the data, so a wrong
            // type is never loaded.
            if (wizardData == null)
                throw new Exception("WizardData is null!");
            if (!(wizardData is StaticMacTableWizardData))
                throw new Exception("Invalid WizardData object. Wrong type.");

            // The base load runs first. The assignments below then go through the properties,
            // which write into CastedWizardData.
            base.LoadWizardData(wizardData);
            var staticMacTableWizardData = wizardData as StaticMacTableWizardData;

            // ProbePortsServiceAddress and AvailablePorts are not assigned in this list.
            this.AvailableServices = staticMacTableWizardData.AvailableServices;
            this.SelectedServiceAddress = staticMacTableWizardData.SelectedServiceAddress;
            this.SelectedPortAddress = staticMacTableWizardData.SelectedPortAddress;
            this.StaticMacTable = staticMacTableWizardData.StaticMacTable;
            // The data object's field is named RetrievedcMacTable, and it backs RetrievedMacTable.
            this.RetrievedMacTable = staticMacTableWizardData.RetrievedcMacTable;
            this.NewRetrievedMacTable = staticMacTableWizardData.NewRetrievedMacTable;

            this.StaticMacsPerPort = staticMacTableWizardData.StaticMacsPerPort;
            this.StaticMacsPerService = staticMacTableWizardData.StaticMacsPerService;
            this.StaticMacsPerNode = staticMacTableWizardData.StaticMacsPerNode;
            this.OtherMacsOnNode = staticMacTableWizardData.OtherMacsOnNode;


        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // Creates empty wizard data of this kind, tagged with the given type string.
            return new StaticMacTableWizardData(type);
        }



        /// <summary>
        /// Null when WizardData is of another type, in which case every property below throws
        /// NullReferenceException.
        /// </summary>
        private StaticMacTableWizardData CastedWizardData { get { return this.WizardData as StaticMacTableWizardData; } }

        /// <summary>
        /// Stores the step as its int value. The cast back does no range check, so an unknown
        /// number only fails later, in the wizard's FindHandler.
        /// </summary>
        public StaticMacTableWizardStep WizardStep { get { return (StaticMacTableWizardStep)this.WizardData.WizardStep; }
            set { this.WizardData.WizardStep = (int)value; }
        }

        /// <summary>
        /// The getters hand out the data object's own list and dictionary references. Edits to a
        /// returned collection therefore change the wizard data directly.
        /// </summary>
        public List<Address> AvailableServices { get { return this.CastedWizardData.AvailableServices; }
            set { this.CastedWizardData.AvailableServices = value; }
        }

        public Address ProbePortsServiceAddress
        {
            get { return this.CastedWizardData.ProbePortsServiceAddress; }
            set { this.CastedWizardData.ProbePortsServiceAddress = value; }
        }


        public List<Address> AvailablePorts
        {
            get { return this.CastedWizardData.AvailablePorts; }
            set { this.CastedWizardData.AvailablePorts = value; }
        }
        

        public Address SelectedServiceAddress { get { return this.CastedWizardData.SelectedServiceAddress; }
            set { this.CastedWizardData.SelectedServiceAddress = value; }
        }

        public Address SelectedPortAddress
        {
            get { return this.CastedWizardData.SelectedPortAddress; }
            set { this.CastedWizardData.SelectedPortAddress = value; }
        }

        public List<StaticMacAddress> StaticMacTable
        {
            get { return this.CastedWizardData.StaticMacTable; }
            set { this.CastedWizardData.StaticMacTable = value; }
        }

        public List<StaticMacAddress> RetrievedMacTable
        {
            get { return this.CastedWizardData.RetrievedcMacTable; }
            set { this.CastedWizardData.RetrievedcMacTable = value; }
        }

        public List<StaticMacAddress> NewRetrievedMacTable
        {
            get { return this.CastedWizardData.NewRetrievedMacTable; }
            set { this.CastedWizardData.NewRetrievedMacTable = value; }
        }

        /// <summary>
        /// Counts kept per service, per port and per node, keyed by Address. This handler only
        /// passes them through.
        /// </summary>
        public Dictionary<Address, int> StaticMacsPerService
        {
            get { return CastedWizardData.StaticMacsPerService; }
            set { CastedWizardData.StaticMacsPerService = value; }
        }
        public Dictionary<Address, int> StaticMacsPerPort
        {
            get { return CastedWizardData.StaticMacsPerPort; }
            set { CastedWizardData.StaticMacsPerPort = value; }
        }

        public Dictionary<Address, int> StaticMacsPerNode
        {
            get { return CastedWizardData.StaticMacsPerNode; }
            set { CastedWizardData.StaticMacsPerNode = value; }
        }

        /// <summary>
        /// A single count, not keyed by any address.
        /// </summary>
        public int OtherMacsOnNode
        {
            get { return CastedWizardData.OtherMacsOnNode; }
            set { CastedWizardData.OtherMacsOnNode = value; }
        }
    }
}
