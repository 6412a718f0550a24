using BELROBEX.Common;
using System.Collections.Generic;
using BELROBEX.EvveLia;
using BELROBEX.ReportServer;
#pragma warning disable 1591

namespace BELROBEX.GUI.ReportServer
{
	/// <summary>
	/// Factory class for getting GUI-derived classes
	/// </summary>
	public class RegisteredTypes : RegisteredTypesBase
	{
		/// <summary>
		/// Implementation for getting appropriate type classes for the component 
		/// GUI host.  The host needs these to get the GUI side of the services up 
		/// and running.
		/// </summary>
		/// <param name="destination"></param>
		/// <returns></returns>
		public override Dictionary<string, System.Type> GetTypes( TypeDestination destination )
		{
			var types = new Dictionary<string, System.Type>();

			// Each destination returns only its own entries; any other destination gets an empty
			// dictionary.
			switch ( destination )
			{
				case TypeDestination.GuiAddon:
					types.Add( "ReportServerAddon", typeof( ReportServerAddon ) );
					break;
				case TypeDestination.GuiExternalMiniApp:
					// these ultimately need to be equal to the business side types names for GUI<->Service connections to work
					types.Add( "InventoryExtMiniAppVM", typeof( InventoryExtMiniAppVM ) );
					break;
					case TypeDestination.GuiInventory:
					// these ultimately need to be equal to the business side types names for GUI<->Service connections to work
					types.Add( typeof( EventReport ).Name, typeof( EventReport ) );
					types.Add( typeof( TimedEventReport ).Name, typeof( TimedEventReport ) );
					types.Add( typeof( FiberOpticsReport ).Name, typeof( FiberOpticsReport ) );
					types.Add( typeof( HWInventory ).Name, typeof( HWInventory ) );
					types.Add( typeof( LinkConfiguration ).Name, typeof( LinkConfiguration ) );
					types.Add( typeof( PortOccupancy ).Name, typeof( PortOccupancy ) );
					types.Add( typeof( ServiceConfiguration ).Name, typeof( ServiceConfiguration ) );
					types.Add( typeof( TunnelConfiguration ).Name, typeof( TunnelConfiguration ) );
					types.Add( typeof( SynceReport ).Name, typeof( SynceReport ) );
					types.Add( typeof( SoftWareReport ).Name, typeof( SoftWareReport ) );
					break;
					}

			return types;
		}
	}
}
