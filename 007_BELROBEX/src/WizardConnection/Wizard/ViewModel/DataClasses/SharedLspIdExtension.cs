/*
 * Wraps an LSP as a key whose equality depends only on its links, not its end nodes; the
 * ToSharedLspId extension builds one from an LSPInfo, and ToString and the debugger display show
 * the links as a comma-separated string.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses
{
	[System.Diagnostics.DebuggerDisplay("{SourceNode} --> {DestinationNode} via {MyLinks()}")]
	public class SharedLspId
	{
		public string SourceNode { get; private set; }
		public string DestinationNode { get; private set; }
		public List<LinkAddress> Links { get; private set; }

		public SharedLspId(LSPInfo lsp)
		{
			Links = lsp.Links;
			// Requires EdgeNodes to hold at least two entries; the first is taken as source and
			// the second as destination.
			SourceNode = lsp.EdgeNodes[0].ToString();
			DestinationNode = lsp.EdgeNodes[1].ToString();
		}

		public override string ToString()
		{
			return Links.ToCommaSeparatedString();
		}

		/// <see>
		/// http://stackoverflow.com/questions/10203445/extension-method-to-update-equals-and-gethashcode
		/// </see>
		public override bool Equals(object obj)
		{
			var other = obj as SharedLspId;
			// ReSharper disable once MergeConditionalExpression
			return other == null ? false : Equals(other);
		}

		protected bool Equals(SharedLspId other)
		{
			// Source and destination nodes play no part here, so two LSPs whose links match under
			// AddressEqualityComparer compare equal whatever their ends.
			return Links.IsEqualSet<Address>(other.Links, new AddressEqualityComparer());
		}

		public override int GetHashCode()
		{
			return 0;
		}

		string MyLinks()
		{ 
			return Links.ToCommaSeparatedString();
		}
	}

	public static class SharedLspIdExtensions
	{
		public static SharedLspId ToSharedLspId(this LSPInfo lsp)
		{
			return new SharedLspId(lsp);
		}
	}
}
