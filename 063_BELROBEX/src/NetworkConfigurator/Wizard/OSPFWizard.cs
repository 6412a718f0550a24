/*
 * Plugs OSPF into the generic wizard. Construction registers the OSPF protocol type with the
 * owner's protocol factory, GetWizardDataHandler wraps incoming wizard data in an OSPFDataHandler,
 * and FindHandler picks the handler for the step that the data names.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.OSPF;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class OSPFWizard : NCWizard<IOSPFDataHandler, IOSPF>
    {
        #region Public properties
        /// <summary>
        /// Equals the class name "OSPFWizard", and it is also what WizardName returns.
        /// </summary>
        public static string WizardType { get { return typeof(OSPFWizard).Name; } }

        #endregion

        #region Public functions
        public OSPFWizard(INetworkConfigurator owner): base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(BELROBEX.NetworkConfigurator.OSPF.OSPF.ProtocolTypeName, typeof(BELROBEX.NetworkConfigurator.OSPF.OSPF),
                new OSPFType(owner));
        }


        public override WizardStepHandler<IOSPFDataHandler, IOSPF> FindHandler(IOSPFDataHandler wizardDataHandler)
        {
            // Reset on every call so that only a CreateOSPF step sets CommitChanges; every other
            // step, including one not listed, leaves it false.
            CommitChanges = false;
            switch(wizardDataHandler.WizardStep)
            {
                case OSPFWizardStep.InitializeOSPF:
                    
                    return new InitializeOSPFHandler(Owner);
                case OSPFWizardStep.CreateOSPF:
                    CommitChanges = true;
                    return new CreateOSPFHandler(Owner);
                case OSPFWizardStep.RetreiveOSPF:
                    return new RetreiveOSPFHandler(Owner);
                case OSPFWizardStep.GetAvailableVRFAndInterfaces:
                    return new GetAvailableVRFAndInterfacesHandler(Owner);               
            }

            // Steps not covered by the switch get no handler.
            return null;
        }

        public override IOSPFDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new OSPFDataHandler(wizardData);
        }

        public override string WizardName
        {
            get
            {
                return OSPFWizard.WizardType;
            }
        }

        #endregion
    }
}
