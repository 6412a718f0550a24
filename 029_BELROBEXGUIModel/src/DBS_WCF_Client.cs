/*
 * Turns the database-server client's graph events into DBS_WCF_Command_Object records and hands
 * them to the model's DBS event queue instead of acting on them here. The constructor subscribes
 * both handlers to the base client's events; each handler logs the graph name, wraps its arguments
 * with the matching DbsEventType and enqueues the record.
 */
using BELROBEX.IWCF;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Holds one queued DBS event; a consumer must check Eventtype before reading the payload,
    /// since only the properties that event uses are set.
    /// </summary>
    public class DBS_WCF_Command_Object
    {
    	public DbsEventType Eventtype { get; set; }
    	public string GraphName { get; set; }
    	public GuiViewData GuiViewData { get; set; }
    	
    	public DBS_WCF_Command_Object(DbsEventType dbsEventType)
        {
            Eventtype = dbsEventType;
        }
    }
    
    public class DBS_WCF_Client : WCFDatabaseServerClient
    {
		public DBS_WCF_Client(string endpoint) : base(endpoint)
		{
			DefaultGraphChangedEvent += DBS_WCF_Client_DefaultGraphChangedEvent;
			GraphLayoutChangedEvent += DBS_WCF_Client_GraphLayoutChangedEvent;
		}

		private void DBS_WCF_Client_DefaultGraphChangedEvent(string graphName)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DBS WCF Event: DBS_WCF_Client_DefaultGraphChangedEvent: GraphName: {0}",graphName);
			// Only GraphName is set for this event type, so GuiViewData stays null on the queued
			// record.
			var evt = new DBS_WCF_Command_Object(DbsEventType.DefaultGraphChanged)
			          	{
			          		GraphName = graphName
			          	};
			Statics.ItsIModel.AddToDbsEventQueue(evt);
		}		
		
		private void DBS_WCF_Client_GraphLayoutChangedEvent(string graphName, GuiViewData guiViewData)
		{
			Logging.Write( KnownTracer.GUI, TracingLevel.Information, "DBS WCF Event: DBS_WCF_Client_GraphLayoutChangedEvent: GraphName: {0}",graphName);			
			var evt = new DBS_WCF_Command_Object(DbsEventType.GraphLayoutChanged)
			          	{
			          		GraphName = graphName,
			          		GuiViewData = guiViewData
			          	};
			Statics.ItsIModel.AddToDbsEventQueue(evt);
		}
    }
}
