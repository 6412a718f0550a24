/*
 * Describes the IP ACL protocol type as a security protocol. Its constructor registers a generic
 * expander group, and its context menu has no entries. It opts out of the protection-pair list
 * mode while leaving every other mode to the base type.
 */
using System.Collections.Generic;
using Order = GuiModel.Model.HelperClasses.OrderAttribute;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.IpAclXtran
{
	[Order( DisplayNameKey = "IPACLType", Order = 400 )]
	public class IPACLType : BELROBEX.GUIModel.ProtocolType
	{
		//---------------------------------------------------------------------------------------------------------------

		public IPACLType( GUIModel.Model guimodel, Address elementAddress) : base(elementAddress, EnumLedStatus.Active)
		{
			// Runs on every construction, adding the "Generic" group for this type at position 0
			// with the generic group key.
			Statics.ItsIModel.AddExpanderGroup( GetType(), 0, "Generic", GUIModel.Model.GROUP_DEF_GENERIC_KEY, true, false, true );
		}

		//---------------------------------------------------------------------------------------------------------------
		
		public static List<AMenuItem> GetContextMenu()
		{
			var retList = new List<AMenuItem>();
			return retList;
		}

		//---------------------------------------------------------------------------------------------------------------
		
		public override ProtocolCategory ProtocolCategory { get { return ProtocolCategory.Security; } }

		//---------------------------------------------------------------------------------------------------------------
		
		public override bool SupportsProtocolListMode( ProtocolListMode protocolListMode )
		{
			// ProtectionPair is always reported as unsupported; any other mode gets the base class
			// answer.
			return protocolListMode == ProtocolListMode.ProtectionPair ? false : base.SupportsProtocolListMode( protocolListMode );
		}

		//---------------------------------------------------------------------------------------------------------------
	}
}
