/*
 * Row tag for a configured measurement that reads its display values from a configuration data
 * object. Priority and message count are turned into strings on every read. The source and
 * destination node names are cached once found.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LmDmAssurance
{
    /// <summary>
    /// Uses IElement for md and temporary configuration
    /// </summary>
    public class MeasurementViewRowTag : ElementRowTag
    {
        /// <summary>
        /// Source for every display property below.
        /// </summary>
        ILmDmMeasurementConfigData configData;
        public string Priority
        {
            get { return configData.Priority.ToString(); }
        }

        public string Interval
        {
            get { return configData.Interval; }
        }

        public string MaxTime
        {
            get { return configData.MaxTime; }
        }

        public string NrMessages
        {
            get { return configData.NrMessages.ToString(); }
        }

        string sourceNodeString;
        public string SourceNode
        {
            get
            {
                // The name is looked up only while the cache is null or empty. If no node is set,
                // null is returned and the lookup is tried again on the next read. Once a name is
                // cached, later node changes are not seen.
                if (string.IsNullOrEmpty( sourceNodeString ))
                {
                    var sourceNode = this.configData.SourceNode;
                    if (sourceNode != null)
                    {
                        sourceNodeString = sourceNode.GetElementName();
                    }
                }
                return sourceNodeString;
            }
        }

        string destinationNodeString;
        public string DestinationNode
        {
            get
            {
                // Same caching as SourceNode: a null destination returns null, and the name is
                // fixed after the first successful lookup.
                if (string.IsNullOrEmpty( destinationNodeString ))
                {
                    var destination = this.configData.DestNode;
                    if (destination != null)
                    {
                        destinationNodeString = destination.GetElementName();
                    }
                }
                return destinationNodeString;
            }
        }

        public MeasurementViewRowTag( IElement element, ILmDmMeasurementConfigData configData )
            : base( element )
        {
            this.configData = configData;
        }
    }
}
