/*
 * Defines a four-page commit wizard that operates on a given network. The constructor passes fixed
 * settings to the base wizard, switches the usage to XTran and loads the page view models from
 * this type's assembly. It then wraps the network in a CommitWizardModel for the pages to use. The
 * XTran page definitions map each page view model's type name to its position 1 to 4, while the
 * FEM definitions are empty.
 */
namespace BELROBEX.EvveLia.CommitWizard
{
    using CommitWizard.ViewModel;
    using Common;
    using EvveLia.ViewModel.Download;
    using GuiRD;
    using System;
    using System.Collections.Generic;
	using System.Reflection;

	public class GuiCommitWizard : GuiWizard
    {
		#region fields

		private static readonly int NUMBER_OF_PAGES = 4;

		private CommitWizardModel model;
		
        /// <summary>
        /// Keys are simple type names, not full names, and the positions 1 to 4 match
        /// NUMBER_OF_PAGES.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
                                                                                     {
														                                 { typeof(CommitWizardConfirmBasePageViewModel).Name, 1 },
                                                                                         { typeof(CommitWizardSelectCardsPageViewModel).Name, 2 },
                                                                                         { typeof(CommitWizardConfirmPageViewModel).Name, 3 },
                                                                                         { typeof(CommitWizardResultPageViewModel).Name, 4 },
                                                                                     };

		#endregion
     	
        public GuiCommitWizard(Network network)
            : base(NUMBER_OF_PAGES, 2, "CommitWizard", AddressType.Unknown, "ProtocolType?", EnumWizardUsage.UsedInFEM, EnumWizardCategory.eEq)
        {
            // This check runs only after the base constructor has already completed.
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

		    // Replaces the UsedInFEM value passed to the base constructor.
		    this.WizardUsage = EnumWizardUsage.UsedInXtran;
			// Pages are loaded before the model exists, so Model is still null during this call.
			this.LoadWizardPages(this.GetType().Assembly);

			this.model = new CommitWizardModel(network);
        }

		#region properties

		public CommitWizardModel Model
		{
			get
			{
				return model;
			}
		}

		public override string WizardName
		{
			get
			{
				return GuiTranslation.Translate("CommitWizardName", ModuleType.Wizard);
			}
		}

		public override Dictionary<string, int> XTranWizardPageDefinitions
		{
			get
			{
				return xTranWizardPageDefinitions;
			}
		}

		/// <summary>
		/// Returns a new empty dictionary on every access.
		/// </summary>
		public override Dictionary<string, int> FemWizardPageDefinitions
		{
			get
			{
				return new Dictionary<string, int>();
			}
		}
		#endregion
    }
}
