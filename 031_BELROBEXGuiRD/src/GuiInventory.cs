using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;




using GalaSoft.MvvmLight;

using System.Windows.Controls;
using System.Reflection;

namespace BELROBEX.GuiRD
{
	/// <summary>
	/// Inventory wizard. Page view models are found by reflection and keyed by the page numbers in
	/// XTranWizardPageDefinitions.
	/// </summary>
	public abstract class GuiInventory : GuiWizardBase, IGuiInventory
	{
		public IReportConfigData ReportConfigData { get; set; }


        #region CTOR and init functions
        public GuiInventory(int nbrpages, int modifyPageNbr, string wizardType, BELROBEX.Common.AddressType addresstype, string type)
			: base(nbrpages, modifyPageNbr, wizardType, addresstype)
		{
            InventoryType = type;
		}

		/// <summary>
		/// Registers one constructor per page type whose short type name appears in
		/// XTranWizardPageDefinitions. Namespaces play no part in the match.
		/// </summary>
		protected void LoadWizardPages(System.Reflection.Assembly assem)
		{
			//Get all classes that are derived from InventoryBasePageViewModel inside the assembly
			foreach (System.Type type in assem.GetTypes())
			{
				// Check if the class is derived from InventoryBasePageViewModel
				if (type.BaseType != null && typeof (InventoryBasePageViewModel).IsAssignableFrom(type))
				{
					// Check if the class is defined as a wizard page
					if (XTranWizardPageDefinitions.ContainsKey(type.Name))
					{
						// The page type needs a public constructor taking exactly a GuiInventory.
						// Without one, cInfo is null and is stored as is.
						System.Reflection.ConstructorInfo cInfo = type.GetConstructor(new System.Type[] { typeof(GuiInventory) });
						// If two page types map to the same page number, Add throws an
						// ArgumentException.
						AddPageConstructor(XTranWizardPageDefinitions[type.Name], cInfo);
					}
				}

			}
		}
        #endregion

        #region IGuiInventory Members

        public string InventoryName { get; set; }
		public string InventoryType { get; set; }

		public virtual IResultViewControlVM ResultViewControl
		{
			get { return null; }
		}

		public IWCFServer WCFServer
		{
			get;
			set;
		}

		public object Report
		{
			get;
			set;
		}

        public ContentControl ReportConfigControl
        {
            get;
            set;
        }

		#endregion

        #region internal classes
        //==================================================================================
        //==================================================================================
        //========  Inventory Base PageViewModel   =======================================
        public abstract class InventoryBasePageViewModel : BasePageViewModel
        {
            //-------- Properties -----------------

            private IGuiInventory guiInventory= null;

            public IGuiInventory ItsGuiInventory
            {
                get { return guiInventory; }
                protected set { guiInventory = value; }
            }

            public IGuiInventory ReconstructGuiInventory { get; set; }

            //-------- Methods -----------------

            protected InventoryBasePageViewModel(IGuiInventory gRep)
            {
                this.guiInventory = gRep;
            }

            //---------------------------------------------------------------------------

            public override void ReloadReconstructPages()
            {
                // With no reconstruct wizard attached there is nothing to reset.
                if (this.ReconstructGuiInventory == null) return;

                foreach (KeyValuePair<string, int> wizardPageDefinition in ReconstructGuiInventory.XTranWizardPageDefinitions)
                {
                    if (wizardPageDefinition.Value != 1)  // Start wizard page can never be set to 'Unloaded' because Page content is not dynamic !
                        ReconstructGuiInventory.PageContentLoaded(wizardPageDefinition.Value, false);
                }
            }

            //---------------------------------------------------------------------------

        }
        #endregion
    }



    /// <summary>
    /// Differs from the base only in its default length of 500 characters.
    /// </summary>
    public class MultiLineTextBoxControlViewModel : TextBoxControlViewModel
    {
        public override int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value;
                base.OnPropertyChanged("MaxLength");
            }
        }

        private int maxLength = 500;

        public MultiLineTextBoxControlViewModel(bool enabled = true)
            : base(enabled)
        {
        }

        public MultiLineTextBoxControlViewModel(string content, bool enabled = true,
                                           System.Windows.Data.IValueConverter valueConverter = null)
            : base(content, enabled, valueConverter)
        {
        }
    }
}
