/*
 * Tags a connection element together with a partial element and the pair of nodes it joins. Once
 * ConfigureDisplayPorts runs, it also holds the source and target ports and their display text;
 * until then those properties are null.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class DefaultConnTag: ModelItemTag
    {
        public IElement PartialElement { get; set; }
        public ElementPair NodePair { get; set; }

        public string DisplaySourcePort { get; private set; }
        public string DisplayTargetPort { get; private set; }

        public IElement SourcePort { get; private set; }
        public IElement TargetPort { get; private set; }   
        
        public DefaultConnTag(IElement conn, IElement partialElement, ElementPair nodePair)
            : base(conn)
        {
            PartialElement = partialElement;
            NodePair = nodePair;
        }

        public void ConfigureDisplayPorts(IElement source, IElement target)
        {
            SourcePort = source;
            TargetPort = target;
            // Display text is the parent name, a slash, then the port name, so port P on parent C
            // gives "C/P". A null port gives an empty string; a non-null port needs a parent.
            DisplaySourcePort = (source == null ? string.Empty : source.Parent.GetElementName() + "/" + source.GetElementName());
            DisplayTargetPort = (target == null ? string.Empty : target.Parent.GetElementName() + "/" + target.GetElementName());
        }
    }
}
