/*
 * Defines the GUI inventories for the report wizard: one base inventory plus one per report kind,
 * each passing its page count, wizard name, report address type and a report name to GuiInventory.
 * Each type keeps a static map from wizard page view-model type name to that page's position, and
 * XTranWizardPageDefinitions returns that map. FemWizardPageDefinitions returns a new empty map on
 * every read. Each constructor loads wizard pages from this assembly, and the report kinds also
 * attach the shared RD_ReportServerMiniApp.xaml resource dictionary. A load failure is written to
 * the console and leaves the dictionary unset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.ReportServer
{
	/// <summary>
	/// The base inventory holds the report server client. Its wizard has only the report-type
	/// selection page and no separate resource dictionary.
	/// </summary>
	public class GuiBaseInventory : GuiInventory
	{
		/// <summary>
		/// Static readonly values are built once per type and shared by all its instances.
		/// </summary>
		private static readonly int NUMBER_OF_PAGES = 1;
		/// <summary>
		/// Keys are view-model type names and values are page positions; a duplicate key would
		/// throw when the type is first initialised, and changes made through the getter affect
		/// every instance.
		/// </summary>
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardReportTypeSelectionPageVM).Name, 1}
		};

		public WCFReportServerClient WCFReportServerClient { get; set; }
		/// <summary>
		/// A new empty map is returned on each read, so nothing added to it is kept.
		/// </summary>
		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		public GuiBaseInventory( WCFReportServerClient wcfReportServerClient )
			:
			base( NUMBER_OF_PAGES, 1, typeof( GuiBaseInventory ).Name, AddressType.ReportAddress, string.Empty )
		{
			// The client passed in is stored in the base WCFServer member.
			WCFServer = wcfReportServerClient;

			// Here the page loading itself is guarded, so a failure is logged instead of stopping
			// construction.
			try
			{
				LoadWizardPages( Assembly.GetExecutingAssembly() );
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}
	/// <summary>
	/// Event table inventory used by the GUI
	/// </summary>
	public class EventReport : GuiInventory
	{
		/// <summary>
		/// The event report wizard runs through measure type, event parameters and report
		/// parameters.
		/// </summary>
		private static readonly int NUMBER_OF_PAGES = 2;
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardEventParamPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		public EventReport() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "EventReport" )
		{
			// Unlike in GuiBaseInventory, LoadWizardPages runs outside the try block, so its
			// exceptions propagate out of the constructor.
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				// Setting Source loads and parses the XAML at once; the URI is built from this
				// assembly's name, so renaming the assembly changes which resource is looked up.
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				// Only the message is logged; WizardXamlResourceDict keeps whatever value the base
				// set.
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}

	public class FiberOpticsReport : GuiInventory
	{
		/// <summary>
		/// The fiber optics wizard runs through measure type, fiber optics selection and report
		/// parameters, numbered 1 to 3, which matches NUMBER_OF_PAGES.
		/// </summary>
		private static readonly int NUMBER_OF_PAGES = 3;
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardFiberOpticsSelectionPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// The last base argument names this report kind; the page and resource loading follow the
		/// same steps as EventReport.
		/// </summary>
		public FiberOpticsReport() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "FiberOpticsReport" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}

	public class SoftWareReport : GuiInventory
	{
		/// <summary>
		/// The software report wizard runs through measure type, node selection and report
		/// parameters, in positions 1 to 3.
		/// </summary>
		private static readonly int NUMBER_OF_PAGES = 3;
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardNodeSelectionPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }

		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// Construction follows the same steps as the other report kinds: pages come from this
		/// assembly, then the shared dictionary is loaded in a guarded block.
		/// </summary>
		public SoftWareReport() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "SoftWareReport" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}

	public class SynceReport : GuiInventory
	{
		private static readonly int NUMBER_OF_PAGES = 3;
		/// <summary>
		/// This wizard has only two entries, with report parameters in position 2, straight after
		/// measure type selection.
		/// </summary>
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardReportParametersPageVM).Name, 2}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }

		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// The name passed to the base here is "SyncEReport", spelled with different case from this
		/// class.
		/// </summary>
		public SynceReport() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "SyncEReport" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}
	/// <summary>
	/// Timed event table inventory used by the GUI
	/// </summary>
	public class TimedEventReport : GuiInventory
	{
		private static readonly int NUMBER_OF_PAGES = 2;
		/// <summary>
		/// The page sequence is the same as EventReport's: measure type, event parameters and
		/// report parameters.
		/// </summary>
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardEventParamPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// This passes the same final base argument, "EventReport", as EventReport does, so the two
		/// inventories differ only in their class.
		/// </summary>
		public TimedEventReport() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "EventReport" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}

	public class TunnelConfiguration : GuiInventory
	{
		private static readonly int NUMBER_OF_PAGES = 3;
		/// <summary>
		/// The tunnel wizard runs through measure type, tunnel selection and report parameters, in
		/// positions 1 to 3.
		/// </summary>
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardTunnelSelectionPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// Pages load first and outside the guard, and only the dictionary load is caught.
		/// </summary>
		public TunnelConfiguration() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "TunnelConfiguration" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}

	public class ServiceConfiguration : GuiInventory
	{
		private static readonly int NUMBER_OF_PAGES = 3;
		/// <summary>
		/// The service wizard runs through measure type, service selection and report parameters,
		/// in positions 1 to 3.
		/// </summary>
		private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
		{
			{ typeof(WizardMeasureTypeSelectionPageVM).Name, 1},
			{ typeof(WizardServiceSelectionPageVM).Name, 2},
			{ typeof(WizardReportParametersPageVM).Name, 3}
		};

		public override Dictionary<string, int> FemWizardPageDefinitions { get { return new Dictionary<string, int>(); } }
		public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

		/// <summary>
		/// The last base argument names this report kind. A failure while reading the XAML resource
		/// is logged to the console and construction completes without a wizard dictionary.
		/// </summary>
		public ServiceConfiguration() : base( NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "ServiceConfiguration" )
		{
			LoadWizardPages( Assembly.GetExecutingAssembly() );
			try
			{
				ResourceDictionary resDict = new ResourceDictionary();
				resDict.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
				WizardXamlResourceDict = resDict;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Error loading resource dictionary" + e.Message ); ;
			}
		}
	}
}
