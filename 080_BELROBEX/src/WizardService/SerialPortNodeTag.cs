/*
 * Serial TDM port node for the service graph, whose label (ExtraInfo) and background colour show
 * the configured serial interface. SetPort(asyncInterface, syncInterface) turns the interface,
 * together with IsSync and IsFull, into an index from 0 to 8. SetPort(int) turns that index into a
 * label and colour. GuiTdmServiceInfo calls the enum overload when it builds the tag, and calls
 * the index overload with the UI-selected index when the port mode changes. IsSync and IsFull must
 * be set before the enum overload runs.
 */
namespace BELROBEX.WizardService
{
    #region Using directives

    using System.Windows.Media;
    using EvveLia;
    using GuiRD;
    using NetworkConfigurator.Service;
    using static NetworkConfigurator.Service.TdmDefines;
    #endregion

    /// <summary>
    /// the port as node tag specific for a tdm service
    /// </summary>
    public class SerialPortNodeTag : PortAsNodeTag
    {
        /* Is Sync Interface Type */
        public bool IsSync { get; set; }

        /// <summary>
        /// Chooses between the full-mode and optimised-mode labels for sync V35 and sync RS232
        /// interfaces.
        /// </summary>
        public bool IsFull { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortNodeTag"/> class
        /// </summary>
        /// <param name="nodeStyle">
        /// the node style
        /// </param>
        /// <param name="nodeEnabled">
        /// enabled or not
        /// </param>
        /// <param name="nodeStatus">
        /// Status of the node.
        /// </param>
        public SerialPortNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, NetworkNodeTag.EnumNodeStatus nodeStatus)
            : base(nodeStyle, nodeEnabled, nodeStatus)
        {
            // The default colour matches indexes 0 and 1, so a tag that has not been passed to
            // SetPort looks like an RS232 port.
            this.BackgroundColor = Brushes.CornflowerBlue;
        }

        public void SetPort(SerialAsyncInterface asyncInterface, SerialSyncInterface syncInterface)
        {
            // IsSync decides which argument is read; the other one is ignored. Interface values
            // without a case leave the label and colour unchanged.
            if (IsSync)
            {
                switch (syncInterface)
                {
                    case SerialSyncInterface.RS422:
                        SetPort(1);
                        break;
                    case SerialSyncInterface.X21:
                        SetPort(3);
                        break;
                    case SerialSyncInterface.V35:
                        // A V35 port with IsFull true maps to index 8, giving the full-mode V35
                        // label on LightSteelBlue. With IsFull false it maps to 7, the
                        // optimised-mode label.
                        int indexV35 = IsFull ? 8 : 7;
                        SetPort(indexV35);
                        break;
                    case SerialSyncInterface.RS232:
                        // A sync RS232 interface maps to index 5 or 6, whose labels combine the
                        // mode text with the X21 label.
                        int indexX21bis = IsFull ? 6 : 5;
                        SetPort(indexX21bis);
                        break;
                }
            }
            else
            {
                switch (asyncInterface)
                {
                    case SerialAsyncInterface.RS232:
                        SetPort(0);
                        break;
                    case SerialAsyncInterface.RS422:
                        SetPort(2);
                        break;
                    case SerialAsyncInterface.RS485:
                        SetPort(4);
                        break;
                }
            }
        }

        public void SetPort(int index)
        {
            // Indexes 0, 2 and 4 give plain RS232, RS422 and RS485 labels. Indexes 1 and 3 prefix
            // "# " to the RS232 and RS422 labels. Indexes 5 to 8 join the mode text and interface
            // label with " - ". Any index outside 0 to 8 leaves both label and colour as they
            // were.
            switch (index)
            {
                case 0:
                    this.ExtraInfo = GuiTdmServiceInfo.ServiceWizardLabelSerialRS232;
                    this.BackgroundColor = Brushes.CornflowerBlue;
                    break;
                case 1:
                    this.ExtraInfo = "# " + GuiTdmServiceInfo.ServiceWizardLabelSerialRS232;
                    this.BackgroundColor = Brushes.CornflowerBlue;
                    break;
                case 2:
                    this.ExtraInfo = GuiTdmServiceInfo.ServiceWizardLabelSerialRS422;
                    this.BackgroundColor = Brushes.CadetBlue;
                    break;
                case 3:
                    this.ExtraInfo = "# " + GuiTdmServiceInfo.ServiceWizardLabelSerialRS422;
                    this.BackgroundColor = Brushes.CadetBlue;
                    break;
                case 4:
                    this.ExtraInfo = GuiTdmServiceInfo.ServiceWizardLabelSerialRS485;
                    this.BackgroundColor = Brushes.PowderBlue;
                    break;
                case 5:
                    this.ExtraInfo = GuiTranslation.Translate("SyncSerialOptimisedMode", ModuleType.Wizard) + " - " + GuiTdmServiceInfo.ServiceWizardLabelSerialX21;
                    this.BackgroundColor = Brushes.LightSkyBlue;
                    break;
                case 6:
                    this.ExtraInfo = GuiTranslation.Translate("SyncSerialFullMode", ModuleType.Wizard) + " - " + GuiTdmServiceInfo.ServiceWizardLabelSerialX21;
                    this.BackgroundColor = Brushes.LightSkyBlue;
                    break;
                case 7:
                    this.ExtraInfo = GuiTranslation.Translate("SyncSerialOptimisedMode", ModuleType.Wizard) + " - " + GuiTdmServiceInfo.ServiceWizardLabelSerialV35;
                    this.BackgroundColor = Brushes.LightSteelBlue;
                    break;
                case 8:
                    this.ExtraInfo = GuiTranslation.Translate("SyncSerialFullMode", ModuleType.Wizard) + " - " + GuiTdmServiceInfo.ServiceWizardLabelSerialV35;
                    this.BackgroundColor = Brushes.LightSteelBlue;
                    break;
            }
        }
    }
}
