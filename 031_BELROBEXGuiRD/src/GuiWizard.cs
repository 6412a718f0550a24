/*
 * GuiWizard adds to the wizard base the data object that the wizard edits, its protocol type,
 * where it is used and a category. The constructor builds the data object for the wizard type.
 * InitGuiWizard clears that data when ClearData is set and then resets the per-page load flags.
 * LoadWizardPages picks the page table that matches the usage and registers a constructor for each
 * page type found in the given assembly. The remaining virtual members are defaults, mostly empty,
 * false or null results, that concrete wizards override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Xml.Serialization;


namespace BELROBEX.GuiRD
{
    public abstract class GuiWizard : GuiWizardBase, IGuiWizard
    {
        public enum EnumWizardUsage
        {
            UsedInFEM,
            UsedInXtran,
            UsedInBothFemAndXtran,
            Deactivated, // the link aggregation wizard while its feature is off: no pages are taken
        }

		public enum EnumWizardCategory
		{
			eDontCare,
			eEq,
			eL2,
			eL3
		}

        #region private fields

        private string protocolType = string.Empty;
        private AddressSubtypes addressSubtype;
        private bool wizardDataFetched = false;
        private WCFWizardData wizardData;
        private Address wizardTag;

        private ConstructorInfo layer3Constructor;

        /// <summary>
        /// UsedInFEM unless the constructor or the WizardUsage setter says otherwise; this value
        /// decides which page table LoadWizardPages reads.
        /// </summary>
        private EnumWizardUsage wizardUsage = EnumWizardUsage.UsedInFEM;
		private EnumWizardCategory wizardCategory = EnumWizardCategory.eDontCare;
        /// <summary>
        /// Fixed at 1; only an override of ReviewPageDiff can report another difference.
        /// </summary>
        private int reviewPageDiff = 1;
        private bool clearData = true;

        public EnumWizardCategory WizardCategory
        {
            get { return wizardCategory; }
            set { wizardCategory = value; }
        }

        // Whether this wizard is used for FEM or XTran 
        public EnumWizardUsage WizardUsage
        {
            get { return wizardUsage; }
            set { wizardUsage = value; }
        }

        // Whether before loading the wizard VM will call wizardData.ClearAllData()
        public bool ClearData
        {
            get { return clearData; }
            set { clearData = value; }
        }

         #endregion

        public GuiWizard(
            int nbrpages, 
            int modifyPageNbr, 
            string wizardType, 
            AddressType addresstype, 
            string protocolType = "", EnumWizardUsage wizardUsage = EnumWizardUsage.UsedInFEM,EnumWizardCategory wizardCategory = EnumWizardCategory.eDontCare)
            : base(nbrpages, modifyPageNbr, wizardType, addresstype)
        {
            // The handler here only creates the data object and is not kept.
            WizardDataHandler weHelper = new WizardDataHandler();

            addressSubtype = AddressSubtypes.Unknown;

            // The data object is created from the wizard type string; the WizardData setter can
            // replace it later.
            wizardData = weHelper.CreateWizardDataForType(wizardType);
            
            wizardDataFetched = false;
            this.protocolType = protocolType;
            this.wizardUsage = wizardUsage;
            this.wizardCategory = wizardCategory;

            clearData = true;
        }

        public string ProtocolType
        {
            get
            {
                return protocolType;
            }
            set
            {
                protocolType = value;
            }
        }

        public AddressSubtypes AddressSubtype
        {
            get
            {
                return addressSubtype;
            }
            set
            {
                addressSubtype = value;
            }
        }

        public bool WizardDataFetched
        {
            get
            {
                return wizardDataFetched;
            }
            set
            {
                wizardDataFetched = value;
            }
        }

        public WCFWizardData WizardData
        {
            get { return wizardData; }
            set { wizardData = value; }
        }

        public ConstructorInfo Layer3Constructor
        {
            get { return layer3Constructor; }
            set { layer3Constructor = value; }
        }

        public IAppControlFactory AppControlFactory { get; set; }
        
        public override void InitGuiWizard()
        {
            if (ClearData && wizardData != null)
            {
                // The data is cleared first, then the base marks every page as not loaded.
                wizardData.ClearAllData();
            }
            base.InitGuiWizard();
        }

        // This will load all WizardBasePageViewModels and * Load if exists *
        protected void LoadWizardPages(Assembly assem)
        {
            // UsedInFEM reads the FEM table, while UsedInXtran and UsedInBothFemAndXtran read the
            // XTran table, with the fallback noted below. Deactivated matches no branch, so the
            // table stays null and the method returns without registering a page.
            Dictionary<string, int> pageDefinitions = null;
            if (wizardUsage == EnumWizardUsage.UsedInXtran || wizardUsage == EnumWizardUsage.UsedInBothFemAndXtran)
            {
                pageDefinitions = XTranWizardPageDefinitions;
                // A wizard declaring the Xtran usage whose pages stand only in its FEM table (external LAN, RSTP)
                // takes them from there.
                if (pageDefinitions.Count == 0)
                {
                    pageDefinitions = FemWizardPageDefinitions;
                }
            }
            else if (wizardUsage == EnumWizardUsage.UsedInFEM)
            {
                pageDefinitions = FemWizardPageDefinitions;
            }
            if (pageDefinitions == null)
            {
                return;
            }

            // The wizard parts are built into one library, where several wizards hold pages of the same short
            // name: the wizard takes its own (WizardPageLookup).
            var pageTypes = assem.GetTypes().Where(classType => classType.BaseType != null
                && (typeof(WizardBasePageViewModel).IsAssignableFrom(classType) || typeof(WizardLoadPageViewModel).IsAssignableFrom(classType)));
            // Candidates are types with a base type that derive from WizardBasePageViewModel or
            // WizardLoadPageViewModel; each found page is registered under the number that the
            // chosen table gives its name.
            foreach (var page in WizardPageLookup.FindPages(GetType().Namespace, pageDefinitions.Keys, pageTypes))
            {
                // A derived wizard's call finds the pages its base wizard's call (GuiPropertyWizard's) has
                // already added. GetConstructor returns null when the page has no public constructor taking
                // a single GuiWizard, and that null is what gets registered.
                if (!PagesConstructInfo.ContainsKey(pageDefinitions[page.Key]))
                {
                    // The ContainsKey check keeps AddPageConstructor from throwing on a page
                    // number that is already registered.
                    AddPageConstructor(pageDefinitions[page.Key], page.Value.GetConstructor(new Type[] { typeof(GuiWizard) }));
                }
            }
        }

        public virtual Address WizardTag
        {
            get
            {
                // Built once from ProtocolType on first read and then cached, so a later
                // ProtocolType change does not alter the tag.
                if (wizardTag == null)
                {
                    wizardTag = Address.CreateProtocolTypeAddress(ProtocolType);
                }
                return wizardTag;
            }
        }

        public virtual string WizardIcon
        {
            get
            {
                // The icon file name is the protocol type plus .png, so an empty protocol type
                // gives a file named just .png.
                return @"pack://application:,,,/GUIResources;Component/Icons/" + protocolType + ".png";
            }
        }

        public virtual bool RetrieveData(out WCFWizardData objectData)
        {
            // The default reports no data: a null result and false.
            objectData = null;
            return false;
        }

        public virtual bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;
            return false;
        }

        /// <summary>
        /// The default reports no counters: a null result and false.
        /// </summary>
        public virtual bool MonitorCountersAvailable(out ICounterProperties counterProperties)
        {
            counterProperties = null;
            return false;
        }

        public virtual int ReviewPageDiff
        {
            get
            {
                return reviewPageDiff;
            }
        }

        //Implement this in the GuiWizard for elements that do need to interact with the treeview.
        public virtual ITreeViewHandler RetrieveTreeViewhandler()
        {
            return null;
        }

        public virtual bool RetrieveLayer3Data()
        {
            // The default retrieves no layer 3 data.
            return false;
        }

        public virtual string RetrieveInfoPicture()
        {
            return string.Empty;
        }

        public virtual List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            // The default is an empty list, never null.
            return new List<IElement>();
        }

        public virtual ConnectionInfo GetConnectionInfo()
        {
            return null;
        }

        public virtual IWizardInfo GetWizardInfo()
        {
            return null;
        }

        public virtual int GetSummaryPageNumber()
        {
            // The default summary page is page 1.
            return 1;
        }

        public virtual WizardDataHandler GetDataHandler()
        {
            // Each call wraps the current wizardData in a new handler.
            return new WizardDataHandler(wizardData);
        }
    }
}
