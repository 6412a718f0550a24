/*
 * Sets up the GUI side of the port mirroring wizard and fetches the current mirroring
 * configuration. The constructor registers a two-page Xtran page layout, creates empty
 * PortMirroringWizardData, and loads the wizard pages and XAML resources from this assembly.
 * RetrieveData sends a retrieve-current-configuration step through the model and hands back the
 * returned data.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.Gui.WizardMirroring;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace BELROBEX.WizardMirroring
{
	public class GuiMirroringWizard : GuiWizard
	{
		#region Constants & Fields

		static readonly int NUMBER_OF_PAGES = 2;
		static readonly int FIRST_MODIFY_PAGE = 2;

		static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
		/// <summary>
		/// Page numbers 1 and 2 match NUMBER_OF_PAGES, and FIRST_MODIFY_PAGE points at the create
		/// page. The FEM definitions stay empty.
		/// </summary>
		static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof (WizardInfoPageViewModel).Name, 1 },
			{ typeof (WizardCreatePortMirroringPageViewModel).Name, 2 },
		};

		public override Dictionary<string, int> FemWizardPageDefinitions
		{
			get { return femWizardPageDefinitions; }
		}

		public override Dictionary<string, int> XTranWizardPageDefinitions
		{
			get { return xTranWizardPageDefinitions; }
		}

		#endregion

		#region Ctor

		public GuiMirroringWizard(Model owner)
			: base(
				NUMBER_OF_PAGES,
				FIRST_MODIFY_PAGE,
				typeof (PortMirroringWizard).Name,
				AddressType.ProtocolAddress,
				"PortMirroring?",
				EnumWizardUsage.UsedInFEM,
				EnumWizardCategory.eDontCare)
		{
			WizardName = "PortMirroringWizard";
			ProtocolType = typeof(GuiMirroringWizard).Name;

			// The data is tied to the PortMirroringWizard type name, the same name passed to the
			// base constructor.
			WizardData = new PortMirroringWizardData(typeof(PortMirroringWizard).Name);
			WizardUsage = EnumWizardUsage.UsedInXtran;
			WizardCategory = EnumWizardCategory.eDontCare;

			LoadWizardPages(Assembly.GetExecutingAssembly());

			try
			{
				var resourceDictionary = new ResourceDictionary();

				// The relative component URI finds RDMirroringWizard.xaml inside this assembly by
				// its name. If loading throws, the message goes to the console and
				// WizardXamlResourceDict is left unset.
				resourceDictionary.Source = new Uri(String.Format("/{0};component/Wizard/RDMirroringWizard.xaml",
					Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);

				WizardXamlResourceDict = resourceDictionary;
			}
			catch (Exception e)
			{
				Console.WriteLine("Error loading resource dictionary" + e.Message);
			}
		}

		#endregion

		#region Public Methods

		public override bool RetrieveData(out WCFWizardData objectData)
		{
			objectData = null;

			MethodResult result = new MethodResult(MethodResult.OK);
			var wizardDataHandler = new PortMirroringDataHandler(typeof(PortMirroringWizard).Name);
			var wizardData = wizardDataHandler.WizardData;

			wizardDataHandler.CreatedProtocol = ElementAddress;
			// Only the created protocol address and the step are set before the call. The model
			// runs that step and returns the resulting wizard data.
			wizardDataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;

			var retData = Statics.ItsIModel.WizardStep(wizardDataHandler.WizardData, out result);

			// On failure objectData stays null, and the error is logged together with its
			// translated text.
			if (!result.Success)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
				return false;
			}

			objectData = retData;
			return true;

		}

		#endregion
	}
}
