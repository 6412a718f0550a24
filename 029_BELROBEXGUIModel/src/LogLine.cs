namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Appearance of a log line
    /// </summary>
    public class LogLine
    {
        /// <summary>
        /// Values are kept exactly as given, and the time cannot change after the line is created.
        /// </summary>
        private string time;
        private string user;
        private string address;
        private string textLine;

        /// <summary>
        /// LogLine creation
        /// </summary>
        /// <param name="time">the log time</param>
        /// <param name="user">the log user</param>
        /// <param name="address">the log source</param>
        /// <param name="text">the log message</param>
        public LogLine(string time, string user, string address, string text)
        {
            this.time = time;
            this.user = user;
            this.address = address;
            this.textLine = text;
        }

        /// <summary>
        /// Gets Timevalue
        /// </summary>
        public string TimeValue
        {
            get
            {
                return time;
            }
        }

        /// <summary>
        /// Gets or sets Sourcevalue
        /// </summary>
        public string SourceValue
        {
            get
            {
                // The source is the address passed to the constructor.
                return address;
            }

            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Gets or sets Textvalue
        /// </summary>
        public string TextValue
        {
            get
            {
                return textLine;
            }

            set
            {
                textLine = value;
            }
        }

        /// <summary>
        /// Gets or sets User
        /// </summary>
        public string User
        {
            get
            {
                return user;
            }

            set
            {
                user = value;
            }
        }
    }
}
