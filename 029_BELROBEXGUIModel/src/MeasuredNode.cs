using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System;
using System.Windows;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// That is the abstract base class for an MeasuredNode.<br/>
    /// It is derived from IPropertyImplementationGUI and INetworkElement.
    /// </summary>
    public abstract class MeasuredNode : NetworkElementGui
    {
        /// <summary>
        /// That is the node connection state property.
        /// </summary>
        public class GuiNodeConnectionState : PropertyImplementationGUI<int>
        {
            /// <summary>
            /// Here is the structure of a property behaviour filled.<br/>
            /// By default all properties are false - careful when implementing this.
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                //Property and group name for PropertyCollectionGrid<br/>
                //1st and 2nd param.: Used only for GUI properties - BackendName and BackendGroup<br/>
                //3rd and 4th param.: Default edit and read permissions - BackendEditAllowed and BackendReadAllowed<br/>
                //Last two params.: Only used for GUI properties - ConfigProperty and StateChangeProperty<br/>

                StateChangeProperty = true;                 //this is the property that is checked for the change in pgCaption (Icon and Name)
                // The connection state is read-only and GUI-only; a change in its value refreshes
                // the caption.
                GuiPropertyBehaviour property = new GuiPropertyBehaviour
                    (IPropertyImplementationGUI.EGuiType.TextBox,  // UIElement type
                    IPropertyImplementationGUI.EGuiType.GuiTypeNone, // PropertyInfo type
                     false,  // Can't Edit
                     true,  // Can read
                     true, // Gui only
                     EmType.eint,   // GUI property type
                     EIndicatorStatus.eIndicatorOff,     // Does not matter at this point
                     EmPropertyType,      // Get get EmPropertyType from parent (this case PropertyImplementationGUI) 
                     null,      // Don't need a converter
                     true,      // This is a state change property
                     false,
                     80);

                // Appends to PropertyBehaviours, so repeated loading duplicates the entry.
                PropertyBehaviours.Add(property);


            }
        }
        /// <summary>
        /// That is the node alarm state property.
        /// </summary>
        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            /// <summary>
            /// Here is the structure of a property behaviour filled.<br/>
            /// By default all properties are false - careful when implementing this.
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                //Property and group name for PropertyCollectionGrid<br/>
                //1st and 2nd param.: Used only for GUI properties - BackendName and BackendGroup<br/>
                //3rd and 4th param.: Default edit and read permissions - BackendEditAllowed and BackendReadAllowed<br/>
                //Last two params.: Only used for GUI properties - ConfigProperty and StateChangeProperty<br/>

                StateChangeProperty = true;                 //this is the property that is checked for the change in pgCaption (Icon and Name)
                // Same layout as the connection state, using the measured node alarm state type.
                GuiPropertyBehaviour property = new GuiPropertyBehaviour
                    (IPropertyImplementationGUI.EGuiType.TextBox,  // UIElement type
                    IPropertyImplementationGUI.EGuiType.GuiTypeNone, // PropertyInfo type
                     false,  // Can't Edit
                     true,  // Can read
                     true, // Gui only
                     EmType.eint,   // GUI property type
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

        public int EMId
        {
            get
            {
                // Read-only alias for Number; there is no separate storage.
                return Number;
            }
        }
    

        /// <summary>
        /// Default constructor for a MeasuredNode.<br/>
        /// </summary>
        /// <param name="networkElementData">NetworkElementData</param>
        /// <param name="parent">INetworkElement</param>
        public MeasuredNode(NetworkElementData networkElementData, INetworkElement parent) :
            base(networkElementData, parent)
        {
            // Null when the parent is not an IModelElement.
            ElementParent = parent as IModelElement;
            ElementType = networkElementData.Type;
            
            // Every new node starts unconfigured and assigned to the NDAC server id, whatever the
            // element data holds.
            IsConfigured = false;
            NdacServerId = EnumNdacServerId.eNdacElementManager;
        }

        #region IDisposable Members

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes repeated Dispose calls no-ops.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Element properties are cleared only on an explicit dispose, not when called
                    // from a finalizer path.
                    ClearElementProperties();
                }
                // The base Dispose is not called; only the flag is set.
                base.IsDisposed = true;
            }
        }

        #endregion


        #region IEquatable<NetworkElementGui> Members

        /// <summary>
        /// Tells if two MeasuredNode object are equals comparing their ElementAddress.<br/>
        /// </summary>
        /// <param name="obj">MeasuredNode</param>
        public override bool Equals(object obj)
        {
            NetworkElementGui other = obj as NetworkElementGui;
            // Any NetworkElementGui can compare equal, not just a MeasuredNode, so equality can
            // hold across types.
            if (null == other) return false;

            // Throws when this node's ElementAddress is null.
            return ElementAddress.Equals(other.ElementAddress);
        }

        /// <summary>
        /// Generates a hash code for MeasuredNode object.<br/>
        /// </summary>
        /// <returns>Int</returns>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals: both are based only on ElementAddress, so changing
            // the address while the node is in a hash set or dictionary loses it.
            return (ElementAddress.GetHashCode());
        }

        #endregion
  
    }
}
