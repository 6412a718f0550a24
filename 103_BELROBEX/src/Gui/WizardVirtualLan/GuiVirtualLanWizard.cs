/*
 * Sets up the virtual LAN wizard for FEM use. The constructor passes a page count of 4 and a first
 * modify page of 1 to the base, then sets usage, category and protocol type. It next loads the
 * wizard pages from the executing assembly and finally loads the RDVirtualLanWizard.xaml resource
 * dictionary. FemWizardPageDefinitions maps page view model type names to page numbers, while the
 * XTran map is empty.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.WizardVirtualLan;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace BELROBEX.Gui.WizardVirtualLan
{
	public class GuiVirtualLanWizard : GuiWizard
	{
		static readonly int NUMBER_OF_PAGES = 4;
		static readonly int FIRST_MODIFY_PAGE = 1;

        #region cached wizard handlers
		/// <summary>
		/// Keys are simple class names, so renaming a page view model changes its key; the load
		/// page takes number 5, one past NUMBER_OF_PAGES.
		/// </summary>
		private static readonly Dictionary<string, int> femWizardPageDefinitions =
			new Dictionary<string, int>
			{
				{typeof(WizardInfoPageViewModel).Name, 1},
				{typeof(WizardSelectPortsViewModel).Name, 2},
				{typeof(WizardSelectElansViewModel).Name, 3},
				{typeof(WizardSummaryPageViewModel).Name, 4},
                {typeof(WizardVlanLoadPageViewModel).Name, 5}
			};
			
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions =
			new Dictionary<string, int>
			{
				
			};
			
		public override Dictionary<string, int> FemWizardPageDefinitions {
			get {
				return femWizardPageDefinitions;
			}
		}

		public override Dictionary<string, int> XTranWizardPageDefinitions {
			get {
				return xTranWizardPageDefinitions;
			}
		}

		#endregion

        #region constructor
        public GuiVirtualLanWizard(GUIModel.Model owner)
			: base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(VirtualLanWizard).Name, BELROBEX.Common.AddressType.ServiceAddress, 
				typeof(VirtualLan).Name, EnumWizardUsage.UsedInFEM,EnumWizardCategory.eDontCare)
		{
			WizardUsage = EnumWizardUsage.UsedInFEM;
			WizardCategory = EnumWizardCategory.eDontCare;
            ProtocolType = "VirtualLanAddress";
			LoadWizardPages(Assembly.GetExecutingAssembly());
            //load resource dictionary
            try
            {
                var dict = new ResourceDictionary();
                // This is a relative pack URI into the executing assembly; an exception while
                // setting Source is caught and only written to the console, and the constructor
                // then leaves WizardXamlResourceDict unassigned.
                dict.Source = new Uri(String.Format("/{0};component/RDVirtualLanWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = dict;
            }
            catch (Exception)
            {
                Console.WriteLine("Error loading resource dictionary");
            }
		}
        #endregion

        #region methods
        public override string RetrieveInfoPicture()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Builds a pack URI for Pictures/Info.png inside the executing assembly; only the
            // string is returned and the resource is not checked.
            string k = string.Format(@"pack://application:,,,/{0};Component/Pictures/Info.png", assembly.GetName().Name);
            return k;
        }
        #endregion
    }
}
