/*
 * Pairs an expected and a measured protocol dependent element with the names of the properties
 * that differ between them. The constructor copies the names into a new list, so later changes to
 * the source sequence are not seen, and the setters are private.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	public class PDEModificationInfo
	{
		public PDEModificationInfo(IProtocolDependentElement expected, IProtocolDependentElement measured, IEnumerable<string> props)
		{
			ExpectedPDE = expected;
			MeasuredPDE = measured;
			ChangedProperties = new List<string>(props);
		}

		public IProtocolDependentElement ExpectedPDE { get; private set; }
		public IProtocolDependentElement MeasuredPDE { get; private set; }
		public List<string> ChangedProperties { get; private set; }
	}
}
