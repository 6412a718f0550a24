namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
	using static NetworkConfigurator;

	using BELROBEX.Common;

	/// <summary>
	/// Reserves Unique IDs for MPLS Labels
	/// </summary>
	public class MplsLabelManager : ReservationManager
	{
		/// <summary>
		/// the minimum MPLS label to be assigned
		/// MPLS labels in the range of 0-15 are reserved by MMU as soon as a connection is transmitted to MMU
		/// </summary>
		public override int MinLabel { get { return NC.AppSettings.GetSetting<int>("MplsLabelRangeMin"); } }
		/// <summary>
		/// the maximum MPLS label to be assigned
		/// </summary>
		public override int Maxabel { get { return NC.AppSettings.GetSetting<int>("MplsLabelRangeMax"); } }

		/// <summary>
		/// Adds an errorcode to the result object that represents the state that the label requested
		/// is not available because it is already assigned.
		/// Allows sub-types to change the error message for sub-types.
		/// </summary>
		/// <param name="label">The requested label</param>
		/// <param name="result">The result to add the error to.</param>
		protected override void AddLabelInUseErrorCode(int label, MethodResult result)
		{
			// The in-use error comes from a shared helper instead of the base error code.
			NCDefinitions.AddLabelUnavailable(result, label);
		}

		/// <summary>
		/// Adds an errorcode to the result object that represents the state that the label requested
		/// is outside the valid range.
		/// Allows sub-types to change the error message for sub-types.
		/// </summary>
		/// <param name="label">The requested label</param>
		/// <param name="result">The result to add the error to.</param>
		protected override void AddOutOfRangeErrorCode(int label, MethodResult result)
		{
			// MinLabel and Maxabel read the settings on each access. The available list is built
			// once at construction, so a later setting change moves the range check but not the
			// list.
			result.AddErrorCode(new NCMethodResult(NCErrorCode.mplsLabelOutOfRange, label, MinLabel, Maxabel));
		}
	}
}
