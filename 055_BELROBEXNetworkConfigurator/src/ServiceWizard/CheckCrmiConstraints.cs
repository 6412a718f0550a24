/*
 * Keeps the CRMI of a service's bandwidth profile between the CrmiMin and CrmiMax settings, each
 * read as an integer and divided by 1000. The step first builds a throwaway service of the
 * wizard's service type to learn whether the check applies at all. When fixing is enabled, it
 * rewrites ServiceNetworkBurstSize so the value moves back into range. It then adds a warning with
 * the limits, the new and old burst size and the old CRMI. Otherwise it only warns, once for each
 * port QoS setting whose access bandwidth is out of range.
 */
using System;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	internal class CheckCrmiConstraints<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
		where TPortType : class, INCPort
		where TDatahandlerType : class, IServiceWizardDataHandler
		where TServiceType : class, IService
	{
		/// <summary>
		/// True rewrites the network burst size; false only reports the ports that are out of
		/// range.
		/// </summary>
		private readonly bool fixDefaultQosSettings;

		public CheckCrmiConstraints(INetworkConfigurator nc, bool defaultQosSettings) : base(nc)
		{
			fixDefaultQosSettings = defaultQosSettings;
		}

		bool EnableCrmiCheck(TDatahandlerType wizardDataHandler)
		{
			MethodResult tempResult = MethodResult.OK;
			// The GUID-based name keeps the temporary service distinct. tempResult is never read,
			// and a null service is treated as needing the check.
			TServiceType tempService = this.NetworkConfigurator.ServiceFactory.ConstructNewService<TServiceType>(wizardDataHandler.ServiceType, this.NetworkConfigurator, "TempService" + Guid.NewGuid().ToString(), ref tempResult);
			return tempService == null || tempService.EnableCrmiCheck;
		}

		public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			if(!EnableCrmiCheck(wizardDataHandler))
				return;

			if (fixDefaultQosSettings)
			{
				BandwidthProfile bp = wizardDataHandler.ServiceNetworkBandwidthProfile;
				float crmi = bp.Crmi;

				if (crmi < NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000)
				{
					int networkCbsOld = bp.Cbs;
					// Raises the burst to the minimum. With CrmiMin 2 and Cir 10,000,000 this
					// gives ceiling(0.002 × 10,000,000 / 8) = 2500; rounding up keeps it from
					// falling below the limit.
					wizardDataHandler.ServiceNetworkBurstSize = (int)Math.Ceiling(NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000 * bp.Cir / 8);
					// Without port-based calculation, the value just set is replaced by the Cbs of
					// the profile converted with the average packet size and the service overhead.
					if (!wizardDataHandler.PortBasedCalculation)
					{
						BandwidthProfile networkBwp = wizardDataHandler.ServiceNetworkBandwidthProfile.ToNetworkBandwidth(wizardDataHandler.AveragePacketSize, wizardDataHandler.ServiceRelatedOverhead);
						wizardDataHandler.ServiceNetworkBurstSize = networkBwp.Cbs;
					}
					result.AddErrorCode(new NCMethodResult(NCErrorCode.warningCrmiLimitVerificationChangedDefaults,
						NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000, NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000,
						wizardDataHandler.ServiceNetworkBurstSize, networkCbsOld, crmi));
				}

				else if (crmi > NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000)
				{
					int netwCbsOld = bp.Cbs;
					// Floor keeps the burst at or under the maximum. The next lines then raise it
					// to at least the maximum frame size, plus 22 and the service overhead when
					// not port-based, so a small Cir can leave it above CrmiMax.
					wizardDataHandler.ServiceNetworkBurstSize = (int)Math.Floor(NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000 * bp.Cir / 8);
					int burstSize = wizardDataHandler.ServiceNetworkBurstSize;
					bool portBased = wizardDataHandler.PortBasedCalculation;
					int maxFrameSize = wizardDataHandler.ServiceMaximumFrameSize;
					int adjustedBurstSize = Math.Max(burstSize, portBased ? maxFrameSize : maxFrameSize + 22 + wizardDataHandler.ServiceRelatedOverhead);
					wizardDataHandler.ServiceNetworkBurstSize = adjustedBurstSize;
					result.AddErrorCode(new NCMethodResult(NCErrorCode.warningCrmiLimitVerificationChangedDefaults,
						NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000, NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000,
						wizardDataHandler.ServiceNetworkBurstSize, netwCbsOld, crmi));
				}
			}
			else
			{
				foreach (PortQosSettings portSettings in wizardDataHandler.PortQosSettings)
				{
					BandwidthProfile acBandwidthProfile = portSettings.GetAcBandwidth();
					if (acBandwidthProfile.Crmi < NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000 || acBandwidthProfile.Crmi > NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.warningCrmiLimitVerificationFailed,
							portSettings.PortAddress, NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000,
							NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000, acBandwidthProfile.Crmi));
					}
				}
			}
		}
	}
}
