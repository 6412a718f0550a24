namespace BELROBEX.ElementManager
{
	/// <summary>
	/// Root element of the element tree.
	/// </summary>
	public class Root : Element
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Root"/> class.
		/// </summary>
		public Root()
		{
		}

		/// <summary>
		/// The root element has no alarm state of its own.
		/// </summary>
		public override void UpdateAlarmState()
		{
		}
	}
}
