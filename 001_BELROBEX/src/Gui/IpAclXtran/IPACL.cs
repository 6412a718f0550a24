/*
 * Defines the IP ACL protocol node, which is created with an active LED status and supplies the
 * wizard data handler that edits it. The handler is reused from existing wizard state unless the
 * caller asks for a fresh one.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.Gui.IpAclXtran
{
	public class IPACL : Protocol
	{
		//---------------------------------------------------------------------------------------------------------------

		public IPACL( GUIModel.Model guimodel, int databaseId, string protocolName, Address protAdd )
			: base(guimodel, EnumLedStatus.Active, protAdd)
		{
			
		}

		//---------------------------------------------------------------------------------------------------------------

		public static List<AMenuItem> GetContextMenu()
		{
			var retList = new List<AMenuItem>();
			return retList;
		}

		//---------------------------------------------------------------------------------------------------------------

		public override WizardDataHandler GetDatahandler( bool createNew = false )
		{
			// Without createNew, an existing handler is returned unchanged; failing that, one is
			// built around the stored wizard data, whose as cast yields null if it is not
			// IpAclWizardData.
			if ( !createNew )
			{
				if ( ItsWizardDataHandler != null )
				{
					return ItsWizardDataHandler;
				}
				if ( ItsWizardData != null )
				{
					return new IpAclDataHandler( ItsWizardData as IpAclWizardData );
				}
			}
			// Reached when createNew is true or when neither a handler nor wizard data exists.
			return new IpAclDataHandler();
		}

		//---------------------------------------------------------------------------------------------------------------
	}
}
