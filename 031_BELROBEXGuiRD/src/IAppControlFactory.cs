/*
 * Creates graph view models and view contents, and resolves an icon URI for an element address
 * into a ref parameter.
 */
using BELROBEX.Common;
using System;

namespace BELROBEX.GuiRD
{
    public interface IAppControlFactory
    {
        IGraphControlVM CreateGraph(GraphControlType type, string name, int config = 0);
        IViewContent CreateContent();
        bool GetIconUri(Address address, ref Uri uri);
    }
}
