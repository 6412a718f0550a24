/*
 * Builds the GUI side of the static routing wizard. The constructor sets the page counts and
 * creates empty routing wizard data through StaticRoutingDataHandler. It then loads the page view
 * models from this assembly, picks the layer 3 page constructor by reflection and loads the XAML
 * resource dictionary. RetrieveData later asks the model to run the retrieveCurrentConfiguration
 * step for this wizard's element address, and returns that data or false when the call fails. The
 * FEM and XTran page maps are identical, numbering the same five page view models from 1 to 5.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Wizard;
using RoutingWizardType = BELROBEX.NetworkConfigurator.Wizard.RoutingWizard;

namespace BELROBEX.WizardRouting
{
    using BELROBEX.Gui.WizardRouting;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;

    public class GuiRoutingWizard : GuiWizard
    {
        static readonly int NUMBER_OF_PAGES = 5;
        static readonly int FIRST_MODIFY_PAGE = 2;

        /// <summary>
        /// There are five pages, and modifying starts at page 2. The same RoutingWizard type name
        /// is passed to the handler below and again in RetrieveData.
        /// </summary>
        public GuiRoutingWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(RoutingWizardType).Name, AddressType.ProtocolAddress, typeof(StaticRouting).Name)
        {
            WizardUsage = EnumWizardUsage.UsedInXtran;

            WizardName = typeof(StaticRouting).Name + "wizard";

            StaticRoutingDataHandler handler = new StaticRoutingDataHandler();
            WizardData = handler.CreateWizardDataForType(typeof(RoutingWizardType).Name);

            LoadWizardPages(Assembly.GetExecutingAssembly());

            foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
            {
                // Types are matched by base type name. If several types derive from PageLayer3VM,
                // the last one found wins, and the constructor is null when no (IElement,
                // GuiWizard) overload exists.
                if (t.BaseType != null && t.BaseType.Name.ToString() == "PageLayer3VM")
                {
                    ConstructorInfo constructor = t.GetConstructor(new Type[] { typeof(IElement), typeof(GuiWizard) });
                    Layer3Constructor = constructor;
                }
            }

            //Load Template
            try
            {
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // The relative URI points into this assembly's own resources. A load failure is
                // only written to the console, and WizardXamlResourceDict is not assigned here.
                resourceDictionary.Source = new Uri(string.Format("/{0};component/Wizard/RDRoutingWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resourceDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>
        {
            {typeof (WizardInfoPageViewModel).Name, 1},
            {typeof (WizardSelectVRFPageViewModel).Name, 2},
            {typeof (WizardCreateRoutingPageViewModel).Name, 3},
            {typeof (WizardSummaryPageViewModel).Name, 4},
            {typeof (WizardRoutingLoadPageViewModel).Name, 5},
        };

        static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            {typeof (WizardInfoPageViewModel).Name, 1},
            {typeof (WizardSelectVRFPageViewModel).Name, 2},
            {typeof (WizardCreateRoutingPageViewModel).Name, 3},
            {typeof (WizardSummaryPageViewModel).Name, 4},
            {typeof (WizardRoutingLoadPageViewModel).Name, 5},
        };

        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;

            MethodResult result;
            StaticRoutingDataHandler handler = new StaticRoutingDataHandler(typeof(RoutingWizardType).Name);
            handler.CreatedProtocol = ElementAddress;
            // A fresh handler, not the constructor's WizardData, carries the request, with
            // CreatedProtocol set to this wizard's element address before the step runs.
            handler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;

            WCFWizardData wizardData = BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                //Something is wrong with the call to WizardStep
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + BELROBEX.GuiRD.GuiTranslation.Translate(result.ToString()));
                // On failure objectData stays null, and the error is logged with its translated
                // text.
                return false;
            }

            objectData = wizardData;

            return true;
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiStaticRoutingInfo();
        }
    }
}
