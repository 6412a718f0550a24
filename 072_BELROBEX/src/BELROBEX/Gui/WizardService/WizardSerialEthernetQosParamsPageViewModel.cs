/*
 * Serial-over-Ethernet QoS parameter page that reuses the generic QoS page and supplies only
 * serial-Ethernet service info.
 */
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using Microsoft.Practices.Unity;
using BELROBEX.WizardService;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.Graph;
using System;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardService
{
	#region SerialEthernetWizardQosParamsPageViewModel

	public class WizardSerialEthernetQosParamsPageViewModel : WizardQosParamsPageViewModel
	{
		// constructor
		public WizardSerialEthernetQosParamsPageViewModel(GuiWizard gWiz)											: base(gWiz)
		{
			ItsServiceInfo = new GuiSerialEthernetServiceInfo();
		}

		/// <summary>
		/// An exception from the base graph initialization is shown in a message box and logged
		/// instead of being passed on.
		/// </summary>
		protected override void Graph_InitGraphModelDone(object sender, EventArgs e)
		{
			try
			{
				base.Graph_InitGraphModelDone(sender, e);
			}
			catch (Exception ex)
			{
				DXMessageBox.Show("InitGraphModel: " + ex.Message);
				Logging.LogException(ex, KnownTracer.GUI);
			}
		}
	}

	#endregion
}
