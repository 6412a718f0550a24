/*
 * Defines the IP ACL wizard: six pages mapped by view-model class name, initial wizard data from
 * IpAclDataHandler and a XAML resource dictionary loaded from this assembly. RetrieveData fetches
 * the IP ACL of an existing protocol through a RetrieveIpAcl wizard step, and GetWizardInfo
 * supplies a new GuiIpAclInfo for drawing the graph.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.WizardIpAcl
{
    /// <summary>
    /// Wizard for IPACL configuration
    /// </summary>
    public class GuiIpAclWizard : GuiWizard
    {
        /// <summary>
        /// Matches the page numbers 1 to 6 in xTranWizardPageDefinitions.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 6;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Left empty; the constructor switches the usage to XTran, which has the populated map.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// Keys are the short class names of the page view models and values are page numbers, so
        /// renaming a page class changes its key.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardInfoPageViewModel).Name, 1 },
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardSelectServicePageVM).Name, 2 },
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardSetIpAclPageVM).Name, 3 },
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardSetIpAclForSwitchPortsPageVM).Name, 4 },
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardSummaryPageVM).Name, 5 },
            { typeof(BELROBEX.Gui.WizardIpAclXtran.WizardAclLoadPageViewModel).Name, 6 }
        };

        /// <summary>
        /// See <see cref="GuiWizard.FemWizardPageDefinitions"/>
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;

        /// <summary>
        /// See <see cref="GuiWizard.XTranWizardPageDefinitions"/>
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        /// <summary>
        /// Constructor
        /// </summary>
        public GuiIpAclWizard(BELROBEX.GUIModel.Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard).Name,
                    AddressType.ProtocolAddress, typeof(BELROBEX.NetworkConfigurator.AclIpXtran.IPACL).Name, EnumWizardUsage.UsedInFEM, EnumWizardCategory.eDontCare)
        {
            // The base constructor receives UsedInFEM, and the usage is replaced with UsedInXtran
            // here.
            WizardUsage = EnumWizardUsage.UsedInXtran;
            var handler = new IpAclDataHandler();
            // Initial wizard data is created for the wizard type name.
            WizardData = handler.CreateWizardDataForType(typeof(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard).Name);
            this.WizardName = typeof(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard).Name;
            // Only .Name is used, so this and the IPACL type passed to the base constructor both
            // yield "IPACL".
            ProtocolType = typeof(global::BELROBEX.Gui.IpAclXtran.IPACL).Name;
            this.WizardCategory = EnumWizardCategory.eDontCare;

            // Scans the assembly for classes called WizardPage and initializes them into the wizard
            LoadWizardPages(Assembly.GetExecutingAssembly());

            //Resources . . .
            try
            {
                ResourceDictionary resDict = new ResourceDictionary();
                // A relative pack URI built from the assembly name; for an assembly "X" it is
                // "/X;component/Wizard/RDIpAclXtranWizard.xaml". Setting Source loads the
                // dictionary and can throw.
                resDict.Source = new Uri(string.Format("/{0};component/Wizard/RDIpAclXtranWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resDict;
            }
            catch (Exception ex)
            {
                // A load failure is only written to the console, and WizardXamlResourceDict stays
                // unset.
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// See <see cref="GuiWizard.WizardIcon"/>
        /// </summary>
        public override string WizardIcon
        {
            get
            {
                // A fixed pack URI into the EvveLia assembly, not this one.
                return @"pack://application:,,,/EvveLia;Component/Icons/NoIcon.png";
            }
        }

        #region Data retrieval

        /// <summary>
        /// Method for retrieving the IPACL information of the created protocol
        /// </summary>
        /// <param name="objectData">WCF wizard data retrieved for the wizard</param>
        /// <returns>boolean value depending if the retrieval was successful</returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // objectData stays null whenever false is returned.
            objectData = null;
            MethodResult methodResult = new MethodResult(MethodResult.OK);
            // A new handler asks the model for the RetrieveIpAcl step of the protocol at
            // ElementAddress; WizardStep returns the resulting data.
            IpAclDataHandler handler = new IpAclDataHandler(typeof(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard).Name);
            handler.CreatedProtocol = this.ElementAddress;
            handler.WizardStep = IpAclDataHandler.IpAclWizardStep.RetrieveIpAcl;

            var newWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out methodResult);

            if (!methodResult.Success)
            {
                // Logs the result string followed by its translation.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString() + GuiTranslation.Translate(methodResult.ToString()));
                return false;
            }

            objectData = newWizardData;
            return true;
        }
        #endregion

        /// <summary>
        /// Returns the path to the info picture
        /// Should start with "pack:"
        /// </summary>
        public override string RetrieveInfoPicture()
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            // Built from the running assembly's name, so the path follows a renamed assembly.
            return $"pack://application:,,,/{currentAssembly.GetName().Name};Component/Wizard/Pictures/Info.png";
        }

        /// <summary>
        /// See <see cref="GuiWizard.GetWizardInfo"/>
        /// </summary>
        public override IWizardInfo GetWizardInfo()
        {
            // A new info object per call keeps label state from being shared between graphs.
            return new GuiIpAclInfo();
        }
    }
}
