/*
 * Gives LSP trace results their own GUI result type, which keeps all of its behaviour from
 * GuiResult.
 */
using System.Xml.Serialization;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.IWCF;
using BELROBEX.IocContainer;

namespace BELROBEX.LspPingAndTrace
{
	/// <summary>
	/// Gui's result for LSP trace
	/// </summary>
	public class LspTraceGuiResult : GuiResult
	{
		/// <summary>
		/// Passes all three arguments unchanged to the GuiResult constructor and adds no state of
		/// its own.
		/// </summary>
		public LspTraceGuiResult(ElementGui parentElement, Address measurementAddress, ResultSummary summary) :
			base(parentElement, measurementAddress, summary)
		{
		}
	}
}
