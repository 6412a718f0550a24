/*
 * Holds the final page of the IP ACL wizard: a view model that draws the ACL as a graph and, on
 * Next, submits the wizard data to the model, plus the view that hosts it. Drawing waits for the
 * graph model's initialization event, after which the page info object fills the graph and the
 * wizard is told the page has loaded. Layout requests go to the same info object. On success the
 * model's result replaces the wizard data and a JPEG of the summary is saved; on failure the error
 * codes are shown in a message box.
 */
using System;
using System.Linq;
using System.Windows;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIpAclXtran
{
	public class WizardSummaryPageVM : WizardBasePageViewModel
	{
		/// <summary>
		/// Set only by NextPage and reported by IsSuccess.
		/// </summary>
		private bool success = false;

		public EvveLia.IMyGraphBase MyGraphBase
		{
			get
			{
				return MyGraph;
			}
		}

		public EvveLia.IMyGraphBase MyGraph { get; private set; }

		public yWorks.yFiles.UI.Model.IGraph ItsGraphVM
		{
			get
			{
				return MyGraph.ItsGraphVM;
			}
		}

		protected WizardIpAcl.GuiIpAclInfo ItsIpAclInfo { get; set; }

		public IpAclDataHandler DataHandler
		{
			get
			{
				// Rebuilt whenever the wizard holds a different data object than the cached
				// handler wraps, for example after NextPage stores the model result, so the
				// handler never reads stale data.
				if ( dataHandler == null ||  dataHandler.WizardData != ItsGuiWizard.WizardData )
				{
					dataHandler = new IpAclDataHandler( ItsGuiWizard.WizardData as IpAclWizardData );
				}
				return dataHandler;
			}
		}
		private IpAclDataHandler dataHandler;

		//---------------------------------------------------------------------------------------------------------------

		/// The constructor
		public WizardSummaryPageVM( GuiWizard gWiz ) : base( gWiz )
		{
			IsSummaryPage = true;

			// The two handlers attached here are detached in OnDispose.
			MyGraph = new EvveLia.GraphDefaultVM( true, false );
			MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
			MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;
			ItsIpAclInfo = new WizardIpAcl.GuiIpAclInfo();
			
		}

		//---------------------------------------------------------------------------------------------------------------

		#region BasePageViewModel members

		/// Release used ressources
		protected override void OnDispose()
		{
			// Failures during disposal are logged instead of thrown.
			try
			{
				MyGraph.Dispose();
				MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
				MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;
				if ( ItsIpAclInfo != null )
				{
					ItsIpAclInfo.RemoveGraphEvents();
				}
			}
			catch ( Exception exp )
			{
				Logging.Write( KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, exp.ToString() );
			}
		}

		//---------------------------------------------------------------------------------------------------------------

		public override int GetPrevPageDiff()
		{
			// Steps back one page when any switch port is in service, otherwise two.
			return DataHandler.SwitchPortsInService.Any() ? 1 : 2;
		}

		//---------------------------------------------------------------------------------------------------------------

		/// Display name of page used in navigation
		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate( "TitleWizardSummaryPage" );
			}
		}

		//---------------------------------------------------------------------------------------------------------------

		/// This method check the content of the page is valid 
		public override bool IsValid()
		{
			return true;
		}

		//---------------------------------------------------------------------------------------------------------------

		/// The method check the content of the previous page is valid 
		public override bool IsPreviousPageValid()
		{
			return true;
		}

		//---------------------------------------------------------------------------------------------------------------

		/// Method check if the page, in this case success of implement/start wizard
		public override bool IsSuccess()
		{
			return success;
		}

		//---------------------------------------------------------------------------------------------------------------

		/// All member variables should be reset in LoadPage
		public override void LoadPage()
		{
			// Clears any graph left from an earlier visit before the page is shown again.
			MyGraphBase.RemoveGraphModel();
		}

		//---------------------------------------------------------------------------------------------------------------

		/// Implement IPACL Wizard and show message
		public override void NextPage()
		{
			var methodResult = new MethodResult( MethodResult.OK );

			var wzdData = new IpAclDataHandler( ItsGuiWizard.WizardData );
			wzdData.LoadBehavior = LoadBehavior.None;
			// The wizard's modify flag selects the step: ModifyIpAcl for an existing ACL,
			// CreateIpAcl otherwise.
			wzdData.WizardStep = ItsGuiWizard.ModifyAction ? IpAclDataHandler.IpAclWizardStep.ModifyIpAcl : IpAclDataHandler.IpAclWizardStep.CreateIpAcl;

			// The OK result created above is overwritten by this out argument.
			var methodResultModel = GUIModel.Statics.ItsIModel.WizardStep( wzdData.WizardData, out methodResult );

			if ( methodResult.Success )
			{
				// Storing the returned data also makes DataHandler rebuild its cached handler on
				// next access.
				ItsGuiWizard.WizardData = methodResultModel;

				success = true;
				// The title is the translated create or modify action followed by " IPACL".
				string exportedDiagramTitle = GuiTranslation.Translate( ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate" ) + " IPACL";
				ImageHelpMethods.SaveJpgImage( SummaryImageArray, exportedDiagramTitle, EvveLia.DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views" );
			}
			else
			{
				success = false;
				string dialogTitle = GuiTranslation.Translate( ItsGuiWizard.WizardName )
					+ " " + GuiTranslation.Translate( ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate" )
					+ " " + GuiTranslation.Translate( "TitleActionResultFailed" );

				// The message is the translated "ErrorCode" label with the simple code, a blank
				// line, then one translated line per error code.
				var strBld = new System.Text.StringBuilder(GuiTranslation.Translate( "ErrorCode", ModuleType.MainApp ) + ": " + methodResult.SimpleCode.ToString() + "\r\n\r\n");
				foreach ( ErrorCode item in methodResult.ErrorCodes )
				{
					strBld.AppendLine(GuiTranslation.Translate( item.ErrorText ));
				}
				DevExpress.Xpf.Core.DXMessageBox.Show( strBld.ToString(), dialogTitle, MessageBoxButton.OK, MessageBoxImage.Error );
			}
		}

		//---------------------------------------------------------------------------------------------------------------

		/// Previous page,Execute LoadPage in PrevPage if there is changes
		public override void PrevPage()
		{
			// The wait cursor set here is cleared by PageLoaded when a page's view finishes
			// loading.
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
			if (ItsIpAclInfo != null)
			{
				ItsIpAclInfo.RemoveGraphEvents();
			}
		}

		//---------------------------------------------------------------------------------------------------------------

		public override void PageLoaded()
		{
			System.Windows.Input.Mouse.OverrideCursor = null;
		}
		#endregion

		//---------------------------------------------------------------------------------------------------------------

		private void Graph_InitGraphModelDone(object sender, EventArgs e)
		{
			try
			{
				// Errors from drawing the graph are shown and logged here, so they do not escape
				// the event handler.
				ItsIpAclInfo.RetrieveGraph( MyGraphBase, ItsGuiWizard.WizardData );
				ItsGuiWizard.PageContentLoaded( ItsGuiWizard.GetWizardPageNumber( GetType().Name ), true );
			}
			catch(Exception exp)
			{
				DevExpress.Xpf.Core.DXMessageBox.Show( Application.Current.MainWindow, "InitGraphModel: " + exp.Message );
				Logging.LogException( exp, KnownTracer.GUI );
			}
		}

		//---------------------------------------------------------------------------------------------------------------

		private void MyGraphBase_LayoutEvent( object sender, EventArgs e )
		{
			// Layout is delegated to the info object that drew the graph.
			ItsIpAclInfo.LayoutGraph();
		}
	}

	/// <summary>
	/// The summary page's view (WizardSummaryPageView.xaml): the graph of the IP ACL to create or modify.
	/// </summary>
	public partial class WizardSummaryPageView : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Its Loaded handler calls PageLoaded on the DataContext, which for this page clears the
		/// wait cursor.
		/// </summary>
		public WizardSummaryPageView()
		{
			InitializeComponent();
		}

		private void Page_Loaded( object sender, RoutedEventArgs e )
		{
			( DataContext as WizardBasePageViewModel ).PageLoaded();
		}
	}
}
