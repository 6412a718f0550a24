/*
 * Builds the root node of the configured network tree as a GUI network element whose data carries
 * a root address and no parent. On disposal it disposes every child returned by GetChildren. The
 * IsDisposed flag makes any later Dispose call do nothing.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    public class ConfiguredRoot : NetworkElementGui
    {
        public ConfiguredRoot()
            : base(new NetworkElementData(Address.CreateAddress(AddressType.RootAddress)), null)
        {
            ElementType = "Root";
            SetExtraContent();

            NdacServerId = EnumNdacServerId.Unknown;
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = MethodResult.OK;
                    var children = GetChildren(ref result);
                    foreach(KeyValuePair<int, INetworkElement> child in children)
                    {
                        child.Value.Dispose();
                    }
                }
                this.IsDisposed = true;
            }
        }
    }
}
