/*
 * A row for the measurement overview that exposes the config data's settings as display strings
 * for binding. Numeric settings are turned into text on every read, and the text settings are
 * passed straight through from the config data. The source and destination node names are looked
 * up once and then cached.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class MeasurementViewRowTag : ElementRowTag
    {
        private ILspPingAndTraceMeasurementConfigData configData;

        #region Properties

        public string NumberOfEchoRequests
        {
            get { return configData.NumberOfEchoRequests.ToString(); }
        }

        public string PacketSize
        {
            get { return configData.PacketSize.ToString(); }
        }

        public string TtlValue
        {
            get { return configData.TtlValue.ToString(); }
        }

        public string ReceiveTimeoutString
        {
            get { return configData.ReceiveTimeoutString; }
        }

        public string SendIntervalString
        {
            get { return configData.SendIntervalString; }
        }

        public string TrafficClassFieldString
        {
            get { return configData.TrafficClassFieldString; }
        }

        public string SourceNode
        {
            get
            {
                // The name is cached after the first lookup that finds a node. While the config
                // has no source node, the lookup repeats on every read and returns null. Once a
                // name is cached, a later change of the config's source node no longer changes the
                // returned text.
                if (string.IsNullOrEmpty(sourceNodeString))
                {
                    IElement element = configData.SourceNode;
                    if (element != null)
                    {
                        sourceNodeString = element.GetElementName();
                    }
                }
                return sourceNodeString;
            }
        }

        public string DestinationNode
        {
            get
            {
                // This uses the same caching as SourceNode, but reads the config's DestNode.
                if (string.IsNullOrEmpty(destinationNodeString))
                {
                    IElement element = configData.DestNode;
                    if (element != null)
                    {
                        destinationNodeString = element.GetElementName();
                    }
                }
                return destinationNodeString;
            }
        }
        #endregion

        private string sourceNodeString;
        private string destinationNodeString;

        /// <summary>
        /// The config data is kept by reference and read on each property access. As a result,
        /// changes to its numeric and text settings appear whenever the view reads them again.
        /// </summary>
        public MeasurementViewRowTag(IElement element, ILspPingAndTraceMeasurementConfigData configData) : base(element, null, false, false, "", "")
        {
            this.configData = configData;
        }
    }
}
