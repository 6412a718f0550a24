/*
 * Builds a row for a measured or configured link, or for one of its ports, and tracks the expected
 * state. For a MeasuredLink, the first constructor looks up both measured endpoints and adds a
 * child row through the second constructor for each one found. For a ConfiguredLink, it adds child
 * rows for the configured ports found. UpdateRow refreshes status and expected state from the
 * element, and children are never loaded on expand.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("{DebuggerDisplayString}")]
    public class MeasuredLinkRowTag : ElementRowTagWithExtra
    {
        private EnumExpectedState expectedState = EnumExpectedState.unknown;
        /// <summary>
        /// Text shown in the debugger: MeasuredLink elements are labelled as links and every other
        /// element as a link port.
        /// </summary>
        private string DebuggerDisplayString
        {
            get
            {
                if(this.ItsElement is MeasuredLink)
                {
                    return "Measured Link : " + ItsElement.ElementAddressName;
                }

                else
                {
                    return "Measured Link Port : " + ItsElement.ElementAddressName;
                }
            }
        }
        public EnumExpectedState ElementExpectedState
        {
            get
            {
                return expectedState;
            }
            set
            {

                // Every assignment, even one with an unchanged value, is logged and raises a
                // change notification.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "?????????????????DCNVM: UpdateElement LINK ROW AGAIN found, new state {0}, old state {1} element {2}", value, expectedState, this.ItsElement.ElementAddress.ToString());
                expectedState = value;
                this.OnPropertyChanged("ElementExpectedState");

            }
        }
        public string FirstEndPoint { get; set; }
        public string SecondEndPoint { get; set; }

        public string LinkPortName { get; set; }

        public MeasuredLinkRowTag(IElement itsElement, IElement parent = null) : base(itsElement, parent)
        {
            MeasuredLink measuredLink = itsElement as MeasuredLink;
            if (measuredLink != null)
            {
                LinkEndPoint firstLinkEndpoint = Statics.ItsIModel.ModelGetMeasuredElement<LinkEndPoint>((measuredLink.ElementAddress as LinkAddress).FirstEndPoint);

                if (firstLinkEndpoint != null)
                {
                    // The child id joins the port address and the link address with a slash, and
                    // the parent id is the link address: port P on link L gives id "P/L" with
                    // parent id "L".
                    this.Children.Add(new MeasuredLinkRowTag(firstLinkEndpoint, measuredLink as IElement, firstLinkEndpoint.ElementAddress + @"/" + measuredLink.ElementAddress, measuredLink.ElementAddress.ToString()));
                }

                LinkEndPoint secondLinkEndpoint = Statics.ItsIModel.ModelGetMeasuredElement<LinkEndPoint>((measuredLink.ElementAddress as LinkAddress).SecondEndPoint);

                if (secondLinkEndpoint != null)
                {
                    this.Children.Add(new MeasuredLinkRowTag(secondLinkEndpoint, measuredLink as IElement, secondLinkEndpoint.ElementAddress + @"/" + measuredLink.ElementAddress, measuredLink.ElementAddress.ToString()));
                }

                // Endpoint texts come from the link address itself, so they are set even when no
                // endpoint element was found in the model.
                this.FirstEndPoint = (measuredLink.ElementAddress as LinkAddress).FirstEndPoint.ToString();
                this.SecondEndPoint = (measuredLink.ElementAddress as LinkAddress).SecondEndPoint.ToString();

                // Set through the property, so this already logs and notifies during construction.
                this.ElementExpectedState = measuredLink.ExpectedState;

                this.LinkPortName = measuredLink.ElementAddress.ToString();
            }

            ConfiguredLink configuredLink = itsElement as ConfiguredLink;

            if (configuredLink != null)
            {
                Port firstPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).FirstEndPoint);

                if (firstPort != null)
                {
                    // Configured ports use the element-and-parent constructor with the link as
                    // parent, not the composed id strings used for measured endpoints.
                    this.Children.Add(new MeasuredLinkRowTag(firstPort, itsElement));
                }

                Port secondPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).SecondEndPoint);

                if (secondPort != null)
                {
                    this.Children.Add(new MeasuredLinkRowTag(secondPort, itsElement));
                }

                this.FirstEndPoint = (configuredLink.ElementAddress as LinkAddress).FirstEndPoint.ToString();
                this.SecondEndPoint = (configuredLink.ElementAddress as LinkAddress).SecondEndPoint.ToString();
            }
        }

        //
        // Summary:
        //     Use carefully. This constructor always creates a Link Port row tag
        public MeasuredLinkRowTag(LinkEndPoint itsElement, IElement parent, string portId, string linkId) : base(portId, linkId)
        {
            // The base constructor here receives only the ids, so the element and parent are
            // assigned afterwards; LinkPortName is the endpoint's own address.
            this.ItsElement = itsElement;
            this.ItsParentElement = parent;
            this.LinkPortName = itsElement.ElementAddress.ToString();
        }

        public override void UpdateRow()
        {
            // Status is copied for every element; expected state is refreshed only for a
            // MeasuredLink or a LinkEndPoint, and other elements keep their last value.
            this.ElementStatus = this.ItsElement.ElementStatus;
            MeasuredLink measuredLink = this.ItsElement as MeasuredLink;
            if (measuredLink != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "!!!!!!!!!!DCNVM: UpdateElement LINK ROW AGAIN found: {0}", measuredLink.ElementAddress.ToString());
                this.ElementExpectedState = measuredLink.ExpectedState;
            }

            LinkEndPoint linkEndPoint = this.ItsElement as LinkEndPoint;

            if (linkEndPoint != null)
            {
                this.ElementExpectedState = linkEndPoint.ExpectedState;
            }
        }

        public override bool GetChildrenOnExpand(ref List<ElementRowTagWithExtra> children)
        {
            // Children are filled in the constructor, so expanding a row fetches nothing and
            // reports false.
            return false;
        }
    }
}
