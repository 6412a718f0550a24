/*
 * Serves as the abstract base for service-type elements. It reports layer2 unless overridden and
 * has load and process hooks that return false by default.
 */
using BELROBEX.Common;
using System.Windows;
using DevExpress.Xpf.Core;

namespace BELROBEX.GUIModel
{
    public abstract class ServiceType : ElementGui
    {
        public virtual EWhichServiceType WhichServiceType
        {
            get { return EWhichServiceType.layer2; }
        }

        protected ServiceType(Common.Address elementAddress, GuiRD.EnumLedStatus status) : base(elementAddress)
        {
            ElementStatus = status;
            ElementType = "ServiceType";
            SetExtraContent();
        }

        public enum EWhichServiceType
        {
            layer2,
            layer3,
        }

        /// <summary>
        /// Both hooks return false here; a subclass overrides them to handle its children.
        /// </summary>
        public virtual bool LoadServiceChildren()
        {
            return false;
        }

        public virtual bool ProcessServiceChildren()
        {
            return false;
        }

    }
}
