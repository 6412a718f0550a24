/*
 * Combines four inherited interfaces and adds read-only access to a license-usage notification
 * handler, the license directory, a CD key and the configuration database.
 */
using System.ServiceModel;

namespace BELROBEX.LicenseManager
{
	/// <summary>
	/// IWCF LicenseManager Interface.
	/// </summary>
	public interface ILicenseManager : IWCFLicenseManager, IWCFTracer, IWCFPingable, IWCFServer
	{
		LMNoticicationHandler NotificationHandlerLicenseUsage
		{
			get;
		}

		string GetLicenseDirectory();
		
		string CDKey
		{
			get;
		}


		BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess Database
		{
			get;
		}
	}
}
