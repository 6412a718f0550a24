using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Used in the screen when browsing to the comments(AXC Element Viewers) or the message(NextGen NE) to make it visable for the user
    /// </summary>
    public class AboutControlViewModel : BaseControl
    {
        /// <summary>
        /// Initial title shown in the about box; any later title goes through the notifying
        /// MessageTitle setter.
        /// </summary>
        private string messageTitle = "OMS-FEM";
        private Brush imageBackground;
        private AboutMessage message;

        /// <summary>
        /// Replaces the first part of the about text. It raises "Message" because Message is
        /// rebuilt from the parts on every read.
        /// </summary>
        public string AboutMessageSystemType
        {
            get { return message.SystemType; }
            set
            {
                message.SystemType = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Public voide for the Message content
        /// </summary>
        public string Message
        {
            // Built on each read, so any change to a part must be followed by a "Message"
            // notification for the view to refresh.
            get { return message.ToString(); }
        }

        /// <summary>
        /// Public void for the background content of the Imagebackground
        /// </summary>
        public Brush ImageBackground
        {
            get { return imageBackground; }
            set
            {
                imageBackground = value;
                OnPropertyChanged("ImageBackground");
            }
        }

        /// <summary>
        /// Public void for the MessageTitle
        /// </summary>
        public string MessageTitle
        {
            get { return messageTitle; }
            set
            {
                messageTitle = value;
                OnPropertyChanged("MessageTitle");
            }
        }
        /// <summary>
        /// Constructor for AboutControl
        /// </summary>
        /// <param name="content"></param>
        public AboutControlViewModel(string content)
        {
            ImageBackground = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/LogoDRAVATRO.png")));

            //make first sub string of content, this to remove the BinaryDate
            int index = content.LastIndexOf(".");
            // content must contain a dot: LastIndexOf returns -1 otherwise, and Remove(-1) throws.
            // Everything from the last dot on is dropped, e.g. "4.1.0.1234" becomes "4.1.0".
            string firstContent = content.Remove(index);

            // The first argument becomes SystemType, which the AboutMessageSystemType setter can
            // later replace.
            message = new AboutMessage("DRAVATRO Front End Management System - Version", firstContent, "\nCopyright © 2012 DRAVATRO Systems NV.\nAll rights reserved.");
        }

        /// <summary>
        /// Messagebox class for the AboutControlViewModel,this class mainly occured to use an placeholder that
        /// combines the title of the content.
        /// </summary>
        internal class AboutMessage
        {
            private string systemType;
            private string content;
            private string message;

            public string SystemType
            {
                get { return systemType; }
                set { systemType = value; }
            }

            public string Content
            {
                get { return content; }
                set { content = value; }
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }

            /// <summary>
            /// Constructor is being used to make an string that will
            /// used by the Messagebox
            /// </summary>
            /// <param name="systemType"></param>
            /// <param name="content"></param>
            /// <param name="message"></param>
            public AboutMessage(string systemType, string content, string message)
            {
                this.systemType = systemType;
                this.content = content;
                this.message = message;
            }

            /// <summary>
            /// Returns the formatted message string
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Produces "systemType - content message". The stored message starts with a
                // newline, so its text begins on a new line.
                return systemType + " - " + content + " " + message;
            }
        }
    }
}
