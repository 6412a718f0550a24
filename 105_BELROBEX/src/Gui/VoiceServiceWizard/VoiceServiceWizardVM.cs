/*
 * Holds the voice service wizard's page view models for MSTP region, L3 VLAN, L3 back-end port,
 * summary and pseudo-wire label selection. Each one reuses its generic base page. It adds only a
 * voice data handler that is created on demand, plus a subtitle taken from the selected mode. The
 * handler is rebuilt whenever the wizard's WizardData reference differs from the one it wraps, so
 * a page never reads through a handler tied to replaced data. If WizardData is not
 * VoiceServiceWizardData, the handler is built from null.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.WizardService;
using BELROBEX.Gui.WizardService;

// ReSharper disable once CheckNamespace
namespace BELROBEX.Gui.VoiceServiceWizard
{
	public class WizardVoiceServiceMstpRegionSelectionViewModel : WizardMstpRegionSelectionVM
	{
		/// <summary>
		/// This is the cache behind DataHandler. The private new property hides the base
		/// DataHandler only inside this class, so base-class code keeps using its own handler.
		/// </summary>
		private IVoiceServiceWizardDataHandler dataHandler;
		/// <summary>
		/// Gets the VoiceServiceWizardData handler of this page.
		/// </summary>
		private new IVoiceServiceWizardDataHandler DataHandler
		{
			get
			{
				// The handler is rebuilt when none exists yet or when the wizard has swapped in a
				// different data object.
				if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
					dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);

				return dataHandler;
			}
		}

		public WizardVoiceServiceMstpRegionSelectionViewModel(GuiWizard gWiz) : base(gWiz)
		{
			
		}

		public override string WizardPageSubTitle
		{
			get
			{
				// The subtitle is evaluated on every read, so it follows a change of mode without
				// a refresh.
				return DataHandler.SelectedMode.ToLocalizedLabel();				
			}
		}
    }

	public class WizardVoiceServiceL3VlanSelectionViewModel : WizardL3VlanSelectionViewModel
	{
		/// <summary>
		/// This cache backs a private new DataHandler. Code in the base page still reaches the base
		/// handler, not this one.
		/// </summary>
		private IVoiceServiceWizardDataHandler dataHandler;
		/// <summary>
		/// Gets the VoiceServiceWizardData handler of this page.
		/// </summary>
		private new IVoiceServiceWizardDataHandler DataHandler
		{
			get
			{
				if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
					dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);

				return dataHandler;
			}
		}
		public WizardVoiceServiceL3VlanSelectionViewModel(GuiWizard gWiz) : base(gWiz)
		{
			
		}


		public override string WizardPageSubTitle
		{
			get
			{
				// The subtitle is the localized label of the currently selected mode, read through
				// the refreshed handler.
				return DataHandler.SelectedMode.ToLocalizedLabel();	
			}
		}
    }

	public class WizardVoiceServiceL3BackEndPortSelectionViewModel : WizardL3BackEndPortSelectionViewModel
	{
		/// <summary>
		/// This cache backs a private new DataHandler, so base-class code is unaffected by it.
		/// </summary>
		private IVoiceServiceWizardDataHandler dataHandler;
		/// <summary>
		/// Gets the VoiceServiceWizardData handler of this page.
		/// </summary>
		private new IVoiceServiceWizardDataHandler DataHandler
		{
			get
			{
				if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
					dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);

				return dataHandler;
			}
		}

		public WizardVoiceServiceL3BackEndPortSelectionViewModel(GuiWizard gWiz) : base(gWiz)
		{
			
		}

		public override string WizardPageSubTitle
		{
			get
			{
				return DataHandler.SelectedMode.ToLocalizedLabel();	
			}
		}
    }

    public class WizardVoiceServiceSummaryPageViewModel : WizardSummaryPageViewModel
	{
		/// <summary>
		/// Here DataHandler is public. Callers holding this page type get the voice handler, while
		/// those holding the base type get the base member.
		/// </summary>
		private IVoiceServiceWizardDataHandler dataHandler;
		/// <summary>
		/// Gets the DataHandler and makes sure it's always initialized correctly.
		/// </summary>
		public IVoiceServiceWizardDataHandler DataHandler
		{
			get
			{
				// Same refresh rule as the other pages: rebuild when the wizard's data object has
				// changed.
				if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
					dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);

				return dataHandler;
			}
		}

		public WizardVoiceServiceSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
		{
			
		}

        public override string WizardPageSubTitle
        {
            get
            {
				return DataHandler.SelectedMode.ToLocalizedLabel();	
			}
        }
    }

	public class WizardVoiceServicePseudoWireLabelSelectionViewModel : WizardPseudoWireLabelSelectionViewModel
	{
		/// <summary>
		/// DataHandler is public here too, so it is visible through this page type only.
		/// </summary>
		private IVoiceServiceWizardDataHandler dataHandler;
		/// <summary>
		/// Gets the VoiceServiceWizardData handler of this page.
		/// </summary>
		public IVoiceServiceWizardDataHandler DataHandler
		{
			get
			{
				if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
					dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);

				return dataHandler;
			}
		}

		public WizardVoiceServicePseudoWireLabelSelectionViewModel(GuiWizard gWiz) : base(gWiz)
		{
			
		}

		public override string WizardPageSubTitle
		{
			get
			{
				return DataHandler.SelectedMode.ToLocalizedLabel();	
			}
		}
    }
}
