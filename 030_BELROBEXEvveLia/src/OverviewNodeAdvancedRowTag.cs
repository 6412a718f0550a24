using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Node row with extra log download columns. Both start as empty strings, not null.
    /// </summary>
    public class OverviewNodeAdvancedRowTag : ElementRowTag
    {
        private string logResultDownloadStatus;
        private string logResultDownloadTimeStamp;

        /// <summary>
        /// Gets or sets the state of the log result download.
        /// </summary>
        /// <value>
        /// The state of the log result download.
        /// </value>
        public string LogResultDownloadStatus
        {
            get
            {
                return logResultDownloadStatus;
            }
            set
            {
                logResultDownloadStatus = value;
                this.OnPropertyChanged("LogResultDownloadStatus");
            }
        }

        /// <summary>
        /// Gets or sets the log result download time stamp.
        /// </summary>
        /// <value>
        /// The log result download time stamp.
        /// </value>
        public string LogResultDownloadTimeStamp
        {
            get
            {
                return logResultDownloadTimeStamp;
            }
            set
            {
                logResultDownloadTimeStamp = value;
                this.OnPropertyChanged("LogResultDownloadTimeStamp");
            }
        }

        public OverviewNodeAdvancedRowTag(IElement itsElement, IElement parent = null) : base(itsElement, parent)
        {
            // Set through the properties, so the change notice is raised even in the constructor.
            LogResultDownloadStatus = string.Empty;
            LogResultDownloadTimeStamp = string.Empty;
        }
    }
}
