namespace BELROBEX.LicenseManager
{
	/// <summary>
	/// Summary description for ModuleId.
	/// </summary>
	public enum ModuleId
	{
		/// <summary>
		/// Set explicitly to 22, so adding or reordering members never changes this value.
		/// </summary>
		LicenseManager = 22
	}
}
