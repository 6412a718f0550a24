namespace BELROBEX.LicenseManager
{
	/// <summary>
	/// Summary description for AlarmCodes.
	/// </summary>
	public enum AlarmCodes
	{
		/// <summary>
		/// As the only member, LicenseAlarm has the value 0; inserting a member before it changes
		/// that value.
		/// </summary>
		LicenseAlarm
	}
}
