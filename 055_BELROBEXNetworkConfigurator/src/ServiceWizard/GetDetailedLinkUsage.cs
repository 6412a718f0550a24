/*
 * Builds a LinkUsage entry for every WAN link. It then walks each Xtran connection's services and
 * LSPs in nested parallel loops. For each link of an LSP that carries a pseudowire for the
 * service, it adds the policer bandwidth at the link's to-port and from-port. The filled
 * dictionary's values go to the data handler.
 */
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using System.Threading.Tasks;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	internal class GetDetailedLinkUsage<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
		where TPortType : class, INCPort
		where TDatahandlerType : class, IServiceWizardDataHandler
		where TServiceType : class, IService
	{
		public GetDetailedLinkUsage(INetworkConfigurator nc) : base(nc) { }

		public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			var links = new ThreadsafeDictionary<ILink, LinkUsage>();

			Parallel.ForEach(this.NetworkConfigurator.WanLinks, link =>
			{
				var linkUsage = new LinkUsage(link.Address as LinkAddress);				
				// Capacity is widened to long before the multiplication by 1000, so 3,000,000
				// gives 3,000,000,000 without int overflow.
				linkUsage.LinkCapacityLayer1 = ((long)link.Capacity) * 1000;
				linkUsage.LinkCapacityLayer2 = link.Layer2Capacity;
				linkUsage.ReservedBandwidth = link.ReservedBandwidth;
				links.Add(link, linkUsage);
			});

			Parallel.ForEach(this.NetworkConfigurator.ConnectionList, c =>
			{
				IXtranConnection x = c as IXtranConnection;
				if(x != null)
				{
					Parallel.ForEach(x.ConnectedServices, s =>
					{
						Parallel.ForEach(x.LSPs, lsp =>
						{
							var pw = lsp.FindPseudowireForService(s);
							if(pw != null)
							{
								Parallel.ForEach(lsp.Links, link =>
								{
									BandwidthProfile egGrBw = pw.GetPolicerBandwidthInPort(link.ToPort, lsp);
									BandwidthProfile inGrBw = pw.GetPolicerBandwidthInPort(link.FromPort, lsp);
									// Links where both profiles are empty get no usage added. The
									// lock serializes updates from the parallel loops to the
									// shared dictionary.
									if(!egGrBw.IsEmpty || !inGrBw.IsEmpty)
									{
										lock (links)
											links[link].AddLinkUsage(x, s, egGrBw, inGrBw);
									}
								});
							}
						});
					});
				}
			});

			// Runs after all loops have finished, since Parallel.ForEach returns only when every
			// iteration is done.
			wizardDataHandler.SetLinkUsage(links.Values);
		}
	}
}
