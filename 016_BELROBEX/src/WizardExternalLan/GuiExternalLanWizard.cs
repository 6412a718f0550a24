/*
 * Client-side definition of the external LAN wizard. It ties itself to the server wizard by type
 * name and works on external LAN addresses of the ELAN subtype. It loads its page view models from
 * this assembly and attaches a XAML resource dictionary. The page table gives each page view
 * model's name its number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.Gui.WizardExternalLan;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.WizardExternalLan
{
	public class GuiExternalLanWizard : GuiWizard
	{
		public override Dictionary<string, int> FemWizardPageDefinitions
		{
			get { return femWizardPageDefinitions; }
		}

		public override Dictionary<string, int> XTranWizardPageDefinitions
		{
			get { return xTranWizardPageDefinitions; }
		}

		public GuiExternalLanWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof (ExternalLanWizard).Name, AddressType.ExternalLanAddress, typeof (ExternalLan).Name, EnumWizardUsage.UsedInXtran, EnumWizardCategory.eDontCare)
		{
			AddressSubtype = AddressSubtypes.ELAN;
			LoadWizardPages(Assembly.GetExecutingAssembly());
			try
			{
				ResourceDictionary resourceDictionary = new ResourceDictionary();
				// The relative URI is built from the executing assembly's name. A load failure is
				// only written to the console, and the wizard is then left without this
				// dictionary.
				resourceDictionary.Source = new Uri(string.Format("/{0};component/RDExternalLanWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
				WizardXamlResourceDict = resourceDictionary;
			}
			catch (Exception)
			{
				Console.WriteLine("Error loading resource dictionary");
			}
		}

		/// <summary>
		/// Passed unchanged to the base constructor together with the first-modify page.
		/// </summary>
		private static readonly int NUMBER_OF_PAGES = 2;

		private static readonly int FIRST_MODIFY_PAGE = 1;

		/// <summary>
		/// Maps page-names to page numbers
		/// </summary>
		private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>
		{
			{
				typeof (WizardInfoPageViewModel).Name,
				1
			},
			{
				typeof (WizardCreateLanPageViewModel).Name,
				2
			},
			{
				typeof (WizardSummaryPageViewModel).Name,
				3
			},
			{
				typeof (WizardElanLoadPageViewModel).Name,
				4
			}
		};

		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>();
	}
}
