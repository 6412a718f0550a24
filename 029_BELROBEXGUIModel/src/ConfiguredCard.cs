/*
 * Defines an abstract card element for the GUI model and a nested integer property that is shown
 * as a text cell. The constructor stores the parent and the element type from the supplied data,
 * then runs SetExtraContent. It also sets the NDAC server id to the network configurator value.
 * Disposal clears the element properties only on an explicit dispose, and only the first time.
 */
namespace BELROBEX.GUIModel
{
    using Common.Model;
    using BELROBEX.Common;
    using System;

    public abstract class ConfiguredCard : NetworkElementGui
    {
        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            #region Public Methods

            public override void LoadPropertyBehaviours()
            {
                // Marks this as a state-change property, then registers its single behaviour, a
                // text box in both GUI positions; the trailing 80 is passed through unchanged.
                base.StateChangeProperty = true;
                // To Text cell
                var supportedText = new GuiPropertyBehaviour(
                    EGuiType.TextBox,
                    EGuiType.TextBox,
                    false,
                    true,
                    true,
                    Common.EmType.eint,
                    EIndicatorStatus.eIndicatorOff,
                    base.EmPropertyType,
                    null,
                    true,
                    false,
                    80);
                PropertyBehaviours.Add(supportedText);
            }

            #endregion Public Methods
        }

        #region Private Fields

        private ICardImplementationCommon cardImplementationCommon;

        #endregion Private Fields

        #region Public Properties

        public ICardImplementationCommon CardImplementationCommon
        {
            get
            {
                return this.cardImplementationCommon;
            }

            protected set
            {
                this.cardImplementationCommon = value;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        public ConfiguredCard(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            // The 'as' cast yields null when the parent is not an IModelElement, so ElementParent
            // can be null even when a parent was passed.
            this.ElementParent = parent as IModelElement;
            this.ElementType = networkElementData.Type;
            // Runs after ElementParent and ElementType are assigned, so it can read both values.
            this.SetExtraContent();

            // Init NDAC capabilities
            NdacServerId = BELROBEX.GuiRD.EnumNdacServerId.eNdacNetworkConfigurator;
        }
        #endregion Public Constructors

        protected override void Dispose(bool disposing)
        {
            // IsDisposed makes repeated calls do nothing. Properties are cleared only when
            // disposing is true, not on the finalizer path.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    this.ClearElementProperties();
                }

                this.IsDisposed = true;
            }
        }

        #region Public Methods

        /// <summary>
        /// Virtual so a derived card can answer true; this base card answers false.
        /// </summary>
        public virtual bool IsInterfaceCard()
        {
            return false;
        }

        #endregion Public Methods
    }
}
