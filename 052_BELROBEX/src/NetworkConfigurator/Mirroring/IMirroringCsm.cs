/*
 * Declares the directions in which a port can take part in a mirroring session, and the contract
 * for a mirroring CSM. Its session operations each take a Scenario and a session number: creating,
 * enabling, disabling, destroying and removing sessions, setting or removing the destination port,
 * and adding, reconfiguring or removing source ports with a direction.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Mirroring;
using System.Data;

namespace BELROBEX.NetworkConfigurator.Mirroring
{
	public enum MirroringSourcePortConfig
	{
		ingress,
		egress,
		both,
		/// <summary>Not a source port: the port is offered again (the scripting API's AddSourcePort).</summary>
		available
	};
}

namespace BELROBEX.Mirroring.NetworkConfigurator.Mirroring
{
	public interface IMirroringCsm : ICSM
	{
		void EnableMirrorStatus(Scenario scenario);
		void DestroyMirroring(Scenario scenario, int mirrorSession);
		void CreateMirroring(Scenario scenario, int mirrorSession);
		void DisableMirroring(Scenario scenario, int mirrorSession);
		void EnableMirroring(Scenario scenario, int mirrorSession);
		void RemoveMirroring(Scenario scenario, int mirrorSession);
		void SetDestinationPort(Scenario scenario, int mirroringSession, IMirroringPort port);
		void RemoveDestinationPort(Scenario scenario, int mirroringSession, IMirroringPort port);

		void AddMirroringSourcePort(Scenario scenario, int mirroringSession, IMirroringPort sourcePort, MirroringSourcePortConfig config);
		void SetMirroringSourcePortConfig(Scenario scenario, int mirroringSession, IMirroringPort sourcePort, MirroringSourcePortConfig config);
		void RemoveMirroringSourcePort(Scenario scenario, int mirroringSession, IMirroringPort sourcePort);

		/// <summary>
		/// Returns three tables and reports failures through result rather than through the return
		/// value.
		/// </summary>
		System.Tuple<DataTable, DataTable, DataTable> RetrieveTables(ref MethodResult result);
	}
}
