/*
 * Holds the process-wide table that maps a toggle class name to an overruled on or off state.
 * ConfigureCurrentOverruledFeatures fills the table with supplied values. Otherwise the first read
 * of AllOverruledFeatures loads it from the configuration database, and the result is reused after
 * that. ReadDefaultOverridesFromFile parses name:bool lines from a file in BinFolderLocation and
 * only returns them, leaving the table untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.TxcareFeatureToggles
{
	public static class FeatureToggleOverrules
	{
		private static IConfigDbAccess _database = null;
		private static readonly string fileName = "FeatureToggles.dat";
		private static Dictionary<string, bool> allOverruledFeatures = null;
		internal static readonly string GOD_FEATURE_MODE = "IAmTheAllmightyAtfGod";

		public static string BinFolderLocation { get; set; } = ".";

		private static string OverrideFilePath => Path.Combine(BinFolderLocation, fileName);

		public static Dictionary<string, bool> AllOverruledFeatures
		{
			get
			{
				// A failed database read is not cached, so each later read retries the query until
				// one succeeds.
				if (allOverruledFeatures == null)
				{
					MethodResult result = MethodResult.OK;
					List<Belrobex_Feature_Toggle> featureToggles = Database.GetAllFeatureToggles(-1, ref result);
					if (result.Success)
					{
						allOverruledFeatures = new Dictionary<string, bool>();
						foreach (var featureToggle in featureToggles)
						{							
							// Dictionary.Add throws if two database rows share a description.
							allOverruledFeatures.Add(featureToggle.FeatureToggle_Description, featureToggle.FeatureToggle_Enabled);
						}						
						// The field is set by now, so the AllOverruledFeatures read inside the
						// print returns it without querying again.
						PrintFeatureToggles("database");
					}
					else
					{
						// When no database is available (e.g. fwinit), an instance without any overruled flags is returned
						return new Dictionary<string, bool>();	
					}
				}

				return allOverruledFeatures;
			}
		}

		public static void ConfigureCurrentOverruledFeatures(Dictionary<string, bool> overruledFeatures)
		{
			// Copies the input and replaces any cached table, so the database is not queried
			// afterwards.
			allOverruledFeatures = new Dictionary<string, bool>(overruledFeatures);
			PrintFeatureToggles("boot daemon");
		}

		private static void PrintFeatureToggles(string origin)
		{
			Logging.Write(KnownTracer.Common, TracingLevel.Information, $"Retrieved feature toggles from {origin}");
			var enabledRuntimeFeatures = AllOverruledFeatures.Where(kvp => kvp.Value).Select(kvp => kvp.Key).ToList();
			Logging.Write(KnownTracer.Common, TracingLevel.Debug, $"Enabled feature toggles ({enabledRuntimeFeatures.Count}): {enabledRuntimeFeatures.ToCommaSeparatedString()}");
		}

		private static IConfigDbAccess Database => _database ?? (_database = new ConfigDbAccess());


		public static Dictionary<string, bool> ReadDefaultOverridesFromFile()
		{
			Dictionary<string, bool> defaultFeatures = new Dictionary<string, bool>();

			if (File.Exists(OverrideFilePath))
			{
				string[] lines = File.ReadAllLines(OverrideFilePath);
				foreach (string line in lines)
				{
					var featureState = line.Split(':');
					// E.g. "FeatureLoopback:false" yields (FeatureLoopback, false); lines with no
					// colon, extra colons or a non-boolean value are skipped, and a repeated name
					// throws.
					if (featureState.Length == 2 && Boolean.TryParse(featureState[1], out var enabled))
					{
						defaultFeatures.Add(featureState[0], enabled);
					}
				}
			}

			return defaultFeatures;
		}
	}
}
