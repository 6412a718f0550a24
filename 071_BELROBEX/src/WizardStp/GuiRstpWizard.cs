/*
 * Sets up the GUI side of the spanning-tree wizard. The constructor passes page counts, the wizard
 * type name, the protocol address type and the MstpProtocol element type to GuiWizard. It then
 * loads the wizard pages from this assembly and attaches the XAML resource dictionary. The FEM
 * definition lists pages by view-model type name with their position; the XTran definition is
 * empty. RetrieveData builds an RstpWizardDataHandler pointing at ElementAddress and sets the step
 * to retrieveCurrentConfiguration. It sends that data to the model and hands back the model's
 * answer as the starting wizard data.
 */
using System;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.Gui.WizardStp;

namespace BELROBEX.WizardStp
{
    public class GuiRstpWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;
        private static readonly int FIRST_MODIFY_PAGE = 1;
        
        //define the page/definitions that will be needed to create the appropriate pages
        private static readonly System.Collections.Generic.Dictionary<String, int> femWizardPageDefinitions =
            new System.Collections.Generic.Dictionary<String, int>
            {
                { typeof(WizardInfoPageViewModel).Name, 1 },
                { typeof ( WizardCreateRstpPage1ViewModel ).Name, 2 },
                { typeof ( WizardCreateRstpPage2ViewModel ).Name, 3 },
                { typeof(WizardSummaryPageViewModel).Name, 4 },
                { typeof(WizardStpLoadPageViewModel).Name, 5 },
            };

        /// <summary>
        /// No XTran pages are listed; the page order exists only in the FEM dictionary above.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<String, int> xTranWizardPageDefinitions =
            new System.Collections.Generic.Dictionary<String, int>
            {
            };

        public override System.Collections.Generic.Dictionary<String, int> FemWizardPageDefinitions
        {
            get
            {
                return femWizardPageDefinitions;
            }
        }

        public override System.Collections.Generic.Dictionary<String, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        public GuiRstpWizard( Model owner) : 
            base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(RstpWizard).Name, ( AddressType.ProtocolAddress ), typeof(MstpProtocol).Name,
                 EnumWizardUsage.UsedInXtran, EnumWizardCategory.eDontCare)
        {
            LoadWizardPages( Assembly.GetExecutingAssembly() );

            // get access to the ResourceDictionary 
            try
            {
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // The relative "/<assembly>;component/..." URI points at the XAML inside this
                // assembly. Setting Source loads it at once, so a failure is caught here, written
                // to the console, and the wizard continues without the dictionary.
                resourceDictionary.Source = new Uri($"/{Assembly.GetExecutingAssembly().GetName().Name};component/Wizard/RDRstpWizard.xaml", UriKind.Relative);
                WizardXamlResourceDict = resourceDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine( "Error loading resource dictionary" + ex.Message );
            }
        }

        public override String WizardName
        {
            get 
            {
                return "MstpWizard";
            }
        }

        /// <summary>Prepares the wizard with the data needed to get started.</summary>
        /// <return>True if success, false if not.</return>
        /// <param name="objectData"></param>
        public override bool RetrieveData( out WCFWizardData objectData )
        {
            // objectData stays null on every failure path, so callers must check the returned flag
            // before using it.
            objectData = null;

            MethodResult result;

            // instantiate data handler
            RstpWizardDataHandler wizardDataHandler = new RstpWizardDataHandler(typeof(RstpWizard).Name);

            // set wizard data
            wizardDataHandler.CreatedProtocol = ElementAddress;
            // Combined with CreatedProtocol set to ElementAddress, this step asks the model for
            // the current settings of that protocol.
            wizardDataHandler.RstpWizardStep = RstpWizardStep.retrieveCurrentConfiguration;

            // call model
            WCFWizardData result2 = Statics.ItsIModel.WizardStep(wizardDataHandler.WizardData, out result);

            // On failure the result and its translated text are logged, and false is returned with
            // objectData still null.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "" + result + GuiRD.GuiTranslation.Translate("" + result));
                return false;
            }
            else
            {
                objectData = result2;
            }

            return true;
        }
    }
}
