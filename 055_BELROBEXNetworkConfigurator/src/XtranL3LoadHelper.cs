/*
 * Builds the load scenarios for card elements and adds two steps for layer-2 cards: writing
 * database info and saving the configuration between a start and a stop synchronisation step.
 * Before a load, the card is checked for a detected card-type conflict. When there is one, the
 * base load is skipped and an error result comes back in its place. Elements of the wrong type get
 * a scenario made only from their address, and no other steps.
 */
namespace BELROBEX.NetworkConfigurator
{
	using System.Collections.Generic;
	using BELROBEX.NetworkConfigurator.DDMib;
	using BELROBEX.NetworkConfigurator.Interface;
	using BELROBEX.Scenarios;
	using Common;
	using BELROBEX.Common;

	public class XtranL3LoadHelper : XtranLoadHelper
	{
		public XtranL3LoadHelper(NetworkElementNC networkElement, DDMibFactory factory, INetworkConfigurator nc) :
			base(networkElement, factory, nc)
		{
		}

		/// <summary>
		/// Passes the current local time as a string, the configurator's current database name and
		/// the running assembly's version to the card. Non-layer-2 elements get a scenario made
		/// only from their address.
		/// </summary>
		protected override Scenario UpdateDatabaseinfo()
		{
			if (this.NetworkElement as IL2Card is IL2Card l2Card)
			{
				var dateLoaded = System.DateTime.Now.ToString();
				var databaseFile = this.NetworkConfigurator.CurrentDatabaseName;
				string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

				return l2Card.LoadDatabaseinfo(dateLoaded, databaseFile, version);
			}
			return new Scenario(this.NetworkElement.Address, true);
		}

		/// <summary>
		/// Wraps the save step in its own sub-scenario, placed between the start and stop persist
		/// synchronisation steps, so the save runs inside that synchronisation window.
		/// </summary>
		protected override Scenario SaveConfiguration()
		{
			if (this.NetworkElement as IL2Card is IL2Card l2Card)
			{
				var scenario = new Scenario(l2Card.GetElementAddress(), true);
				var subSenario = new SubScenario(l2Card.GetElementAddress(), SubScenarioAction.SaveConfiguration, l2Card.GetElementAddress());

				scenario.AddStep(new ScenarioSynchronisationStep(l2Card.GetScenarioAddress(), BELROBEX.NetworkConfigurator.NetworkConfigurator.SYNC_START_WAIT_PERSIST));
				subSenario.AddStep(new SaveConfigurationStep(l2Card.GetElementAddress()));
				scenario.AddSubScenario(subSenario);
				scenario.AddStep(new ScenarioSynchronisationStep(l2Card.GetScenarioAddress(), BELROBEX.NetworkConfigurator.NetworkConfigurator.SYNC_STOP_WAIT_PERSIST));
				return scenario;
			}

			return new Scenario(NetworkElement.Address, true);
		}

		/// <summary>
		/// Returns one scenario and result pair per outcome. Non-card elements get a scenario made
		/// only from their address and an empty result.
		/// </summary>
		protected override List<KeyValuePair<Scenario, MethodResult>> GetLoadScenario(bool saveSnmpAgent,
			bool traceScenario, bool cleanupScenarioFiles, bool cleanupScenario, Cookie cookie = null, bool persistForChildNeeded = false)
		{
			var result = new List<KeyValuePair<Scenario, MethodResult>>();
			var l3Card = NetworkElement as ICard;

			if (l3Card != null)
			{
                // With the testing switch on and the debug state anything but SKIP_LOAD, the base
                // load runs without the conflict check.
                if (ForTestingOnly.IsEnabled && (ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.SKIP_LOAD))
                {					
					return base.GetLoadScenario(saveSnmpAgent, traceScenario, cleanupScenarioFiles, cleanupScenario, cookie, persistForChildNeeded);
                }
                // A conflict blocks the load: the caller gets a scenario made only from the
                // element's address and a cardTypeConflict error.
                if (l3Card.HasConflictingDetectedCardTypes())
                {
                    var methodResult = new MethodResult();
                    methodResult.AddErrorCode(new NCMethodResult(NCErrorCode.cardTypeConflict, this.NetworkElement.Address));

                    result.Add(new KeyValuePair<Scenario, MethodResult>(new Scenario(this.NetworkElement.Address, true), methodResult));
                }
                else
                {
					return base.GetLoadScenario(saveSnmpAgent, traceScenario, cleanupScenarioFiles, cleanupScenario, cookie, persistForChildNeeded);
                }
			}
			else
			{
				result.Add(new KeyValuePair<Scenario, MethodResult>(new Scenario(this.NetworkElement.Address, true), new MethodResult()));
			}

			return result;
		}

		/// <summary>
		/// Tells callers this helper loads cards, not whole nodes.
		/// </summary>
		public override bool LoadHelperForNode => false;

	}
}
