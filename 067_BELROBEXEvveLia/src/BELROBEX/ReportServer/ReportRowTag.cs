using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.ReportServer
{
	/// <summary>
	/// Tag for a report row to be included in the grid view
	/// </summary>
	public class ReportRowTag : StringRowTag
	{
		// property backers
		private ReportStatus reportStatus;
		private int reportId;
		private bool reportScheduled;

		/// <summary>
		/// Report id
		/// </summary>
		public int ReportId
		{
			get { return reportId; }
			set { reportId = value; }
		}

		/// <summary>
		/// Services ReportStatus
		/// </summary>
		public ReportStatus ReportStatus
		{
			get { return reportStatus; }
			set
			{
				// Notifies only on a real change and also refreshes ReportStatusDisplay, which is
				// derived from this value.
				if ( reportStatus != value )
				{
					reportStatus = value;
					OnPropertyChanged( "ReportStatus" );
					OnPropertyChanged( "ReportStatusDisplay" );
				}
			}
		}

		public bool ReportScheduled
		{
			get { return reportScheduled; }
			set
			{
				if ( reportScheduled != value )
				{
					reportScheduled = value;
					OnPropertyChanged( "ReportScheduled" );
				}
			}
		}

		/// <summary>
		/// Report Type formatted for display
		/// </summary>
		public string ReportTypeDisplay
		{
			get { return GuiTranslation.Translate( ReportType.ToString(), ModuleType.MainApp ); }
		}

		/// <summary>
		/// ReportStatus formatted for display
		/// </summary>
		public string ReportStatusDisplay
		{
			get { return GuiTranslation.Translate( ReportStatus.ToString(), ModuleType.MainApp ); }
		}

		/// <summary>
		/// Report Type
		/// </summary>
		public string ReportType { get; private set; }

		public BELROBEX.ReportServer.ReportType Report { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="report">Report object from ReportServer</param>
		/// <param name="status">From report server</param>
		public ReportRowTag( ReportType report, ReportStatus status )
			: base( report.ReportName )
		{
			Report = report;
			// A report counts as scheduled only when it has a positive scheduled action id.
			ReportScheduled = report.ScheduledActionId > 0;
			// Holds the runtime class name of the report, which ReportTypeDisplay uses as its
			// translation key.
			ReportType = report.GetType().Name;
			ReportStatus = status;

		}
	}

	public class ReportFileRowTag : StringRowTag
	{
		string reportFileType;
		string reportFileDate;
		string reportFileName;

		public string ReportFileType
		{
			get
			{
				return reportFileType;
			}
			set
			{
				reportFileType = value;
			}
		}
		public string ReportFileName
		{
			get
			{
				return reportFileName;
			}
			set
			{
				reportFileName = value;
			}
		}
		public string ReportFileDate
		{
			get { return reportFileDate; }
			set
			{
				reportFileDate = value;
			}
		}

		/// <summary>
		/// fileName becomes the base row text, and name is stored separately as ReportFileName.
		/// </summary>
		public ReportFileRowTag( string fileName, string fileType, string name, string fileDate ) : base (fileName)
		{
			ReportFileName = name;
			ReportFileDate = fileDate;
			ReportFileType = fileType;
		}
	}
}
