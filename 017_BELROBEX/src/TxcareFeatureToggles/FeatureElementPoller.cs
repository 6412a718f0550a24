namespace BELROBEX.TxcareFeatureToggles
{
	/// <summary>
	/// Generic devices are polled by the element manager's shared element poller instead of each
	/// by its own polling thread. On by default (the element manager always builds its element
	/// poller); key FeatureElementPoller can switch it off.
	/// </summary>
	public class FeatureElementPoller : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
