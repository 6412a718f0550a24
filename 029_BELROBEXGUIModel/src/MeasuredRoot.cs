/*
 * Acts as the root of the measured network tree. It is built on a root address with no parent, and
 * disposing it disposes every child it reports.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class MeasuredRoot : NetworkElementGui
    {
        /// <summary>
        /// The root has no parent, so null is passed as the parent.
        /// </summary>
        public MeasuredRoot()
            : base(new Common.Model.NetworkElementData(Address.CreateAddress(AddressType.RootAddress)), null)
        {
            ElementType = "Root";
            NdacServerId = EnumNdacServerId.eNdacNetworkMonitor;
            SetExtraContent();
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = MethodResult.OK;
                    // The result filled by GetChildren is not checked; whatever collection comes
                    // back is disposed.
                    foreach (KeyValuePair<int, Common.Model.INetworkElement> kvp in GetChildren(ref result))
                    {
                        kvp.Value.Dispose();
                    }
                }
                IsDisposed = true;
            }
        }

        public override bool Equals(object obj)
        {
            var ne = obj as NetworkElementGui;
            return ne != null && ElementAddress.Equals(ne.ElementAddress);
        }

        public override int GetHashCode()
        {
            return ElementAddress.GetHashCode();
        }
    }
}
