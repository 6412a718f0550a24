/*
 * GuiWizardBase keeps the page bookkeeping of a wizard: the page count, the page to open on a
 * modify action, the modify and delete flags, a sorted map from page number to page constructor,
 * and two lists of per-page flags, one for content already loaded and one for a pending custom
 * action. Subclasses supply the tables that map page type names to page numbers and fill the
 * constructor map through AddPageConstructor. The flag accessors take page numbers and shift
 * positive ones down by one to list indexes. Numbers outside the lists are ignored or get a
 * default result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;


namespace BELROBEX.GuiRD
{
       public abstract class GuiWizardBase : IGuiWizardBase
       {
        #region Properties
        private int nbrOfPages = 0;                // Nbr of pages that belongs to this wizard
        private int modifyPageEntry = 0;           // Page entry after Modify action. Can be past of Add Connection page if user is not allowed to make NEW measurement connection.
        private bool modifyAction = false;         // True modify action is selected in Connection wizard.
        private bool deleteAction = false;         // True delete action is selected in Connection wizard.
        private BELROBEX.Common.Address elementAddress;
        private BELROBEX.Common.AddressType addressType;
        private bool prevButtonEnabled = true;

        private List<bool> pageContentLoad = null;
        private List<bool> pageCustomActionNeeded = null;

        //External need to snycrhronize the page numbers with wizard config files
        //XTransport and NmLab differ in some wizards because of the network configurator and NMSettings
        public abstract Dictionary<string, int> FemWizardPageDefinitions { get; }
        /// <summary>
        /// GetWizardPageNumber reads only this table, never the FEM one.
        /// </summary>
        public abstract Dictionary<string, int> XTranWizardPageDefinitions { get; }


        #region Implement IGuiWizard Interface

        public bool PrevButtonEnabled
        {
            get
            {
                return prevButtonEnabled;
            }
            set
            {
                prevButtonEnabled = value;
            }
        }

        public BELROBEX.Common.AddressType AddressType
        {
            get { return addressType; }
        }


        public BELROBEX.Common.Address ElementAddress
        {
            get { return this.elementAddress; }
            set { this.elementAddress = value; }
        }


        public bool ModifyAction
        {
            get { return this.modifyAction; }
            set { this.modifyAction = value; }
        }


        public bool DeleteAction
        {
            get { return this.deleteAction; }
            set { this.deleteAction = value; }
        }


        public int NumberOfPages
        {
            get { return this.nbrOfPages; }
            // Setting this does not resize the flag lists. PagesUnLoaded resizes them, and
            // ClearContentLoaded walks nbrOfPages entries of pageContentLoad.
            set { this.nbrOfPages = value; }
        }


        public int ModifyPageEntry
        {
            get { return modifyPageEntry; }
        }


        /// <summary>
        /// Sorted by page number, so enumeration yields constructors in page order; null
        /// constructors can be stored.
        /// </summary>
        private SortedDictionary<int, System.Reflection.ConstructorInfo> pagesDict = new SortedDictionary<int, System.Reflection.ConstructorInfo>();

        /// <summary>
        /// The visibility pages have given other pages (by page number); a hidden page is stepped over.
        /// </summary>
        public Dictionary<int, BasePageViewModel.PageVisibility> PageVisibilities { get; } = new Dictionary<int, BasePageViewModel.PageVisibility>();
        public SortedDictionary<int, System.Reflection.ConstructorInfo> PagesConstructInfo
        {
            get { return this.pagesDict; }
        }


        private System.Windows.ResourceDictionary xamlRD = new ResourceDictionary();
        public System.Windows.ResourceDictionary WizardXamlResourceDict
        {
            get { return this.xamlRD; }
            set { this.xamlRD = value; }
        }

        #endregion
        #endregion

        //---------------------------------------------------------------------------
        private string wizardType = String.Empty;
        

        public GuiWizardBase(int nbrpages, int modifyPageNbr, string wizardType, BELROBEX.Common.AddressType addresstype)
        {
            this.addressType = addresstype;
            this.nbrOfPages = nbrpages;
            this.modifyPageEntry = modifyPageNbr;
            this.modifyAction = false;
            this.wizardType = wizardType;
            // Builds both flag lists, with one false entry per page, before any accessor can index
            // them.
            PagesUnLoaded(nbrpages);
        }

        public virtual void InitGuiWizard()
        {
            ClearContentLoaded();
        }

        public virtual int FirstPage
        {
            get { if (ModifyAction) return this.ModifyPageEntry; else return 0; }
        }
        //---------------------------------------------------------------------------
        // Used to determine if page content is to be loaded dynamical or not 

        public void PagesUnLoaded(int nrOfPages)
        {
            // Replaces both lists, so all earlier loaded and custom action flags are lost; for 3
            // pages each list holds three false entries at indexes 0 to 2.
            nbrOfPages = nrOfPages;

            pageContentLoad = new List<bool>();
            for (int i = 0; i < nbrOfPages; i++)
            {
                pageContentLoad.Add(false);
            }


            pageCustomActionNeeded = new List<bool>();
            for (int i = 0; i < nbrOfPages; i++)
            {
                pageCustomActionNeeded.Add(false);
            }
        }

        public int GetWizardPageNumber(string pageTypeName)
        {
            if (this.XTranWizardPageDefinitions.ContainsKey(pageTypeName))
            {
                return XTranWizardPageDefinitions[pageTypeName];
            }
            else
            {
                // -1 means the name is not in the XTran table; IsPageContentLoaded and
                // PageContentLoaded treat -1 as an invalid page.
                return -1;
            }

        }

        public virtual bool UseNewMethodToSkipDisabledAndCollapsedPages()
        {
            return false;
        }

        public bool IsPageContentLoaded(int pageNr)
        {
	        if (pageNr == -1) // for invalid page numbers
	        {
		        return true;
	        }

            // Page numbers above zero count from 1, so page 3 reads index 2; page 0 also reads
            // index 0, the same entry as page 1.
            if (pageNr > 0)
                pageNr--;   //--- in this way pageNr = pageIndex

            // A number past the list's end counts as loaded, so such a page is never reported as
            // needing a load.
            if (pageContentLoad.Count > pageNr)
                return pageContentLoad[pageNr];
            else
                return true;
        }

        public void PageContentLoaded(int pageNr, bool loaded)
        {
	        if (pageNr == -1) // for invalid page numbers
	        {
		        return;
	        }

            if (pageNr > 0)
                pageNr--;   //--- in this way pageNr = pageIndex

            // Numbers past the list's end are ignored.
            if (pageContentLoad.Count > pageNr)
                pageContentLoad[pageNr] = loaded;
        }

        public void MultiplePageContentLoaded(List<int> pageNumbers, bool loaded)
        {
            // Each number goes through PageContentLoaded, with its shift and range rules.
            foreach (int pageNr in pageNumbers)
            {
                PageContentLoaded(pageNr, loaded);
            }
        }


        public bool IsPageCustomActionRequired(int pageNr)
        {
            if (pageNr > 0)
                pageNr--;   //--- in this way pageNr = pageIndex

            // -1 stays -1 after the shift and reports false; numbers past the list's end also
            // report false.
            if (pageNr != -1 && pageCustomActionNeeded.Count > pageNr)
                return pageCustomActionNeeded[pageNr];
            else
                return false;
        }

        public void PageCustomActionNeeded(int pageNr, bool customAction)
        {
            if (pageNr > 0)
                pageNr--;   //--- in this way pageNr = pageIndex

            // As in PageContentLoaded, -1 and numbers past the list's end change nothing.
            if (pageNr != -1 && pageCustomActionNeeded.Count > pageNr)
                pageCustomActionNeeded[pageNr] = customAction;
        }

        public void MultiplePageCustomActionNeeded(List<int> pageNumbers, bool customAction)
        {
            foreach (int pageNr in pageNumbers)
            {
                PageCustomActionNeeded(pageNr, customAction);
            }
        }




        public virtual string WizardName
        {
            get
            {
                return wizardType;  // wizard type will be overwritten for MultiChannelWizards (inheritance)
            }
            protected set
            {
                wizardType = value;
            }
        }


        //-------------------------------- Private and Protected Methods ------------------

        protected void AddPageConstructor(Int32 seqNbr, System.Reflection.ConstructorInfo cInfo)
        {
            // SortedDictionary.Add throws ArgumentException when the page number is already
            // registered; GuiWizard.LoadWizardPages checks PagesConstructInfo before calling.
            this.pagesDict.Add(seqNbr, cInfo);
        }


        private void ClearContentLoaded()
        {
            for (int i = 0; i < nbrOfPages; i++)
            {
                // Resets only the loaded flags; the custom action flags are kept.
                pageContentLoad[i] = false;
            }
        }
     
    }
}
