/*
 * Voice service port node tag that, when constructed, sets its extra info to "FXS" and its
 * background to a fixed opaque brush; IsSync is a plain settable flag.
 */
using BELROBEX.EvveLia;
using System.Windows.Media;

namespace BELROBEX.Gui.VoiceServiceWizard
{
	public class VoiceServicePortNodeTag : PortAsNodeTag
    {
		public bool IsSync { get; set; }            

		public VoiceServicePortNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, NetworkNodeTag.EnumNodeStatus nodeStatus) 
            : base (nodeStyle, nodeEnabled, nodeStatus)
        {
            ExtraInfo = "FXS";
            BackgroundColor = new SolidColorBrush(Color.FromArgb(255, 97, 226, 148));

		}

	}
}
