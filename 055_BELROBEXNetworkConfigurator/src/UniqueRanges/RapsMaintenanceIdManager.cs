namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Reserves unique IDs for RAPS Maintenance Entities.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Using before static initalization to initialize static dictionary.")]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Using before static initalization to initialize static dictionary.")]
	public class RapsMaintenanceIdManager : ReservationManager
	{
		/// <summary>
		/// first unique faultage Id, may not be changed (GUI)
		/// </summary>
		public override int MinLabel
		{
			// With the exclusive upper bound, valid IDs are 1 to 99999.
			get { return 1; }
		}

		/// <summary>
		/// last unique faultage Id, may not be changed (GUI)
		/// </summary>
		public override int Maxabel
		{
			// This value itself is out of range, because the maximum is exclusive.
			get { return 100000; }
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public RapsMaintenanceIdManager()
		{
		}
	}
}
