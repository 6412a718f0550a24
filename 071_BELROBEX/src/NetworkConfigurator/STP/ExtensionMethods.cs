namespace BELROBEX.NetworkConfigurator.STP
{
	using Layer2;

	/// <summary>
	/// Extension methods for RSTP.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Returns the enabled RSTP protocol of the given virtual LAN.
		/// </summary>
		/// <param name="virtualLan">The virtual LAN to find RSTP protocol for.</param>
		/// <returns>The first enabled RSTP protocol, or null if there is none.</returns>
		public static MstpProtocol GetEnabledRstpProtocol(this IVirtualLan virtualLan)
		{
			MstpProtocol mstp = null;

			// Only the first enabled protocol of this type is returned; any others are ignored.
			var lldpProtocols = ((IElementNc)virtualLan).GetEnabledProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName);
			if (lldpProtocols.Count > 0)
				mstp = lldpProtocols[0];

			return mstp;
        }

        /// <summary>
        /// Returns true if the virtual LAN is inserted in the default MSTP protocol. Returns false otherwise.
        /// </summary>
        /// <param name="virtualLan">The virtual LAN to check.</param>
        /// <returns>True if virtual LAN is inserted in default MSTP protocol.</returns>
        public static bool IsInsertedInDefaultMSTPProtocol(this IVirtualLan virtualLan)
        {
            MstpProtocol mstp = virtualLan.GetEnabledRstpProtocol();
            // Instance 0 is treated as the default MSTP protocol; any other instance is not.
            return (mstp != null) && (mstp.InstanceId == 0);
        }
	}
}
