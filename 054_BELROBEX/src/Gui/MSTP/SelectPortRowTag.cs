/*
 * Wraps a port element as a PortCheckedRowTag row. The four-argument constructor sets
 * PortCanBeChecked, and errors from base-class disposal are logged instead of being thrown.
 */
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;
using System.Windows.Input;

namespace BELROBEX.Gui.MSTP
{
    public class SelectPortRowTag : PortCheckedRowTag
    {
        #region Constructors

        public SelectPortRowTag(IElement element) : base(element)
        {
        }

        public SelectPortRowTag(IElement element, IElement parent, bool portChecked, ICommand portEnabledCommand)
            : base(element, parent, portChecked, portEnabledCommand)
        {
            // The single-argument constructor does not set this, so those rows keep the base-class
            // value.
            PortCanBeChecked = true;
        }

        #endregion Constructors

        #region Public Methods

        protected override void OnDispose()
        {
            // An exception from base disposal goes to the GUI tracer at Error level and does not
            // reach the caller.
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #endregion Public Methods
    }
}
