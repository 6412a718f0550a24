/*
 * Runs the voice protocol application wizard. The constructor sets up the page list, the wizard
 * data and an optional XAML resource dictionary. RetrieveData asks the model for an existing
 * application at ElementAddress, and GetDataHandler wraps the shared WizardData for the pages. The
 * six page view models are registered by type name under the Xtran usage, and each page finds its
 * own number through those names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Gui.VoiceServiceWizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// The Gui representation of the real wizard.
    /// Must create the necessary data handler
    /// 
    /// </summary>
    public class GuiVoiceProtocolAppWizard : GuiWizard
    {
        /// <summary>
        /// Matches the six entries in xTranWizardPageDefinitions.
        /// </summary>
        private const int NUMBER_OF_PAGES = 6;
        private const int FIRST_MODIFY_PAGE = 2;

        /// <summary>
        /// Stays empty, so no page is registered under the Fem map; the wizard is created with
        /// EnumWizardUsage.UsedInXtran.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// Keys are page view-model type names, and pages look up their number with GetType().Name,
        /// so renaming a page class changes its key here.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
            {
                { typeof(WizardInfoPageVM).Name, 1},
                { typeof(WizardSelectServicePageVM).Name, 2},
                { typeof(WizardVoiceServicePropertiesPageVM).Name, 3 },
                { typeof(WizardFxsPortPropertiesPageVM).Name, 4 },
                { typeof(WizardSummaryPageVM).Name, 5},
                { typeof(WizardVoiceProtocolAppLoadPageVM).Name, 6 }
            };

        public override Dictionary<string, int> FemWizardPageDefinitions => femWizardPageDefinitions;

        public override Dictionary<string, int> XTranWizardPageDefinitions => xTranWizardPageDefinitions;

        public GuiVoiceProtocolAppWizard(Model owner) :
            base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE,
                typeof(NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard).Name,
                AddressType.ProtocolAddress, typeof(NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp).Name,
                EnumWizardUsage.UsedInXtran, default(EnumWizardCategory))
        {
            WizardUsage = EnumWizardUsage.UsedInXtran;
            // The base constructor receives default(EnumWizardCategory), so the real category is
            // assigned afterwards.
            WizardCategory = EnumWizardCategory.eL2;

            // The handler is created only to obtain a fresh WizardData object for the wizard.
            VoiceProtocolAppWizardDataHandler dataHandler = new VoiceProtocolAppWizardDataHandler();
            WizardData = dataHandler.WizardData;

            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                // The pack URI is built from this assembly's name. If loading fails, the error
                // goes only to the console and the wizard carries on without
                // WizardXamlResourceDict being set.
                ResourceDictionary xamlResourceDictionary = new ResourceDictionary { Source = new Uri(String.Format("/{0};component/ProtocolApp/Wizard/RDVoiceProtocolAppWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative) };
                WizardXamlResourceDict = xamlResourceDictionary;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }

        public override string WizardIcon { get => "pack://application:,,,/EvveLia;Component/Icons/NoIcon.png"; }

        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            MethodResult mr = new MethodResult(MethodResult.OK);

            // Uses its own handler, separate from the wizard's WizardData, to ask the model for
            // the application at ElementAddress.
            VoiceProtocolAppWizardDataHandler dataHandler = new VoiceProtocolAppWizardDataHandler();
            dataHandler.CreatedProtocolAddress = ElementAddress;
            dataHandler.WizardStep = VoiceProtocolAppWizardStep.RetrieveVoiceProtocolApp;

            WCFWizardData objectData2 = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

            // On failure objectData stays null and the error is logged with its translated text.
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                return false;
            }

            objectData = objectData2;

            return true;
        }

        public override string RetrieveInfoPicture()
        {
            var asm = Assembly.GetExecutingAssembly();
            return $"pack://application:,,,/{asm.GetName().Name};Component/Wizard/Pictures/Info.png";
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiVoiceProtocolAppInfo();
        }

        public override WizardDataHandler GetDataHandler()
        {
            // Sets the wizard type on the shared data before wrapping it. Data that is already
            // VoiceProtocolAppWizardData is wrapped as is; any other data is first passed to a new
            // VoiceProtocolAppWizardData.
            WizardData.WizardType = NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard.WizardType;
            if (WizardData is VoiceProtocolAppWizardData)
            {
                 return new VoiceProtocolAppWizardDataHandler(this.WizardData as VoiceProtocolAppWizardData);
             }
            else
            {
                return new VoiceProtocolAppWizardDataHandler(new VoiceProtocolAppWizardData(this.WizardData));
            }            
        }
    }
}
