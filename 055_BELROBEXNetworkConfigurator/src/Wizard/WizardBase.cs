/*
 * Common base for configurator wizards. It keeps the owning network configurator, a display name
 * taken from the runtime type, the CommitChanges and LogWizardData switches, and a default that
 * sends notifications, while subclasses implement HandleWizardData.
 */
using BELROBEX.IWCF;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Scenarios;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public abstract class WizardBase : IWizardBase
    {
        protected WizardBase(INetworkConfigurator owner)
        {
            Owner = owner;
        }

        public virtual string WizardName
        {
            // A subclass gets its concrete class name as the wizard name unless it overrides this
            // property.
            get { return GetType().Name; }
        }

        protected INetworkConfigurator Owner { get; private set; }
        
        /// <summary>
        /// NCWizard reads this to decide whether to disable caching, fix pending serializations and
        /// run post-serialization actions after a step.
        /// </summary>
        public bool CommitChanges { get; set; }

        public bool LogWizardData { get; set; }

        public abstract WCFWizardData HandleWizardData(WCFWizardData input, IConfigDbAccess database,
                                                       int transactionId, Cookie cookie, ref MethodResult result, out Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenariosToRun);

        public virtual bool ShouldSendNotifications(WCFWizardData input)
        {
            return true;
        }
    }
}
