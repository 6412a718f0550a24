using BELROBEX.Common;
using BELROBEX.Common.Model;
using System;
using System.Windows;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// This object is used to expose the structure of a LinkEndPoint.<PgMainNE><br/>
    /// It holds the needed description to be used to create simulated and live element.
    /// </summary>
    public class LinkEndPoint : NetworkElementGui
    {

        /// <summary>
        /// That is the link end point alarm state property.<br/>
        /// </summary>
        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            /// <summary>
            /// Adds one read-only, GUI-only integer behaviour for the alarm state. Calling this
            /// more than once appends duplicate behaviours.
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                //Property and group name for PropertyCollectionGrid<br/>
                //1st and 2nd param.: Used only for GUI properties - BackendName and BackendGroup<br/>
                //3rd and 4th param.: Default edit and read permissions - BackendEditAllowed and BackendReadAllowed<br/>
                //Last two params.: Only used for GUI properties - ConfigProperty and StateChangeProperty<br/>

                StateChangeProperty = true;                 //this is the property that is checked for the change in pgCaption (Icon and Name)
                // Marked as a state change property, so a change in its value refreshes the
                // caption icon and name. The final 80 is passed as given.
                GuiPropertyBehaviour property = new GuiPropertyBehaviour
                    (IPropertyImplementationGUI.EGuiType.TextBox,  // UIElement type
                    IPropertyImplementationGUI.EGuiType.GuiTypeNone, // PropertyInfo type
                     false,  // Can't Edit
                     true,  // Can read
                     true, // Gui only
                     EmType.eint,  //GUI property type
                     EIndicatorStatus.eIndicatorOff,     // Does not matter at this point
                     EmPropertyType,      // Get get EmPropertyType from parent (this case PropertyImplementationGUI) 
                     null,      // Don't need a converter
                     true,      // This is a state change property
                     false,
                     80);

                // Appends to PropertyBehaviours rather than replacing it.
                PropertyBehaviours.Add(property);
            }
        }

        /// <summary>
        /// That is the link end point expected state property.<br/>
        /// </summary>
        public class GuiExpectedState : PropertyImplementationGUI<int>
        {
            /// <summary>
            /// Same layout as the alarm state property; only the GUI property type differs.
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                //Property and group name for PropertyCollectionGrid<br/>
                //1st and 2nd param.: Used only for GUI properties - BackendName and BackendGroup<br/>
                //3rd and 4th param.: Default edit and read permissions - BackendEditAllowed and BackendReadAllowed<br/>
                //Last two params.: Only used for GUI properties - ConfigProperty and StateChangeProperty<br/>

                StateChangeProperty = true;                 //this is the property that is checked for the change in pgCaption (Icon and Name)
                // Read-only and GUI-only, and a change in its value triggers a caption refresh.
                GuiPropertyBehaviour property = new GuiPropertyBehaviour
                    (IPropertyImplementationGUI.EGuiType.TextBox,  // UIElement type
                    IPropertyImplementationGUI.EGuiType.GuiTypeNone, // PropertyInfo type
                     false,  // Can't Edit
                     true,  // Can read
                     true, // Gui only
                     EmType.eint,  // GUI property type
                     EIndicatorStatus.eIndicatorOff,     // Does not matter at this point
                     EmPropertyType,      // Get get EmPropertyType from parent (this case PropertyImplementationGUI) 
                     null,      // Don't need a converter
                     true,      // This is a state change property
                     false,
                     80);

                // Appends to the existing behaviour list.
                PropertyBehaviours.Add(property);
            }
        }

        /// <summary>
        /// That is the link end point neighbour state property.<br/>
        /// </summary>
        public class GuiNeighbourState : PropertyImplementationGUI<int>
        {
            /// <summary>
            /// Same layout as the other link end point state properties, using the neighbour state
            /// type.
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                //Property and group name for PropertyCollectionGrid<br/>
                //1st and 2nd param.: Used only for GUI properties - BackendName and BackendGroup<br/>
                //3rd and 4th param.: Default edit and read permissions - BackendEditAllowed and BackendReadAllowed<br/>
                //Last two params.: Only used for GUI properties - ConfigProperty and StateChangeProperty<br/>

                StateChangeProperty = true;                 //this is the property that is checked for the change in pgCaption (Icon and Name)
                // Read-only GUI-only state change property; the argument order must match the
                // other two.
                GuiPropertyBehaviour property = new GuiPropertyBehaviour
                    (IPropertyImplementationGUI.EGuiType.TextBox,  // UIElement type
                    IPropertyImplementationGUI.EGuiType.GuiTypeNone, // PropertyInfo type
                     false,  // Can't Edit
                     true,  // Can read
                     true, // Gui only
                     EmType.eint,  // GUI property type
                     EIndicatorStatus.eIndicatorOff,     // Does not matter at this point
                     EmPropertyType,      // Get get EmPropertyType from parent (this case PropertyImplementationGUI) 
                     null,      // Don't need a converter
                     true,      // This is a state change property
                     false,
                     80);

                // Appends to the existing behaviour list.
                PropertyBehaviours.Add(property);
            }
        }

        /// <summary>
        /// Defaults to notExpected until it is set.
        /// </summary>
        private EnumExpectedState expectedState = EnumExpectedState.notExpected;
        private Address address;

        /// <summary>
        /// Property for the NE expected state.
        /// </summary>
        public EnumExpectedState ExpectedState
        {
            get { return expectedState; }
            set { expectedState = value; }
        }

        /// <summary>
        /// Property for the Link Endpoint Address.
        /// </summary>
        public Address LinkEndPointAddress
        {
            get { return address; }
            set { address = value; }
        }
        /// <summary>
        /// Default constructor of a LinkEndPoint.<PgMainNE>
        /// </summary>
        /// <param name="address">Address</param>
        public LinkEndPoint(Address address)
        {
            // Only the address is stored. The base class receives no element data, so
            // ElementParent and ElementType stay unset on this path.
            this.address = address;
        }
        /// <summary>
        /// Constructor of a LinkEndPoint from network element data.<PgMainNE>
        /// </summary>
        /// <param name="networkElementData">NetworkElementData</param>
        /// <param name="parent">INetworkElement</param>
        public LinkEndPoint(NetworkElementData networkElementData, INetworkElement parent) :
            base(networkElementData, parent)
        {
            // The as cast gives null when the parent does not implement IModelElement, and a null
            // parent also leaves ElementParent null.
            ElementParent = parent as IModelElement;
            // Throws if networkElementData is null, although the base constructor receives it
            // first.
            ElementType = networkElementData.Type;
        }
    }
}
