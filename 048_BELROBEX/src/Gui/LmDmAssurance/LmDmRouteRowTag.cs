/*
 * Row tag that passes the route name to the string base tag and keeps the route's position and its
 * between-nodes route information.
 */
using System;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.LmDmWizard;

namespace BELROBEX.Gui.LmDmAssurance
{
    public class LmDmRouteRowTag : StringRowTag
    {
        public RouteBetweenNodes RouteInfo { get; set; }
        public int Index { get; set; }

        #region ctor

        public LmDmRouteRowTag(string routeName, int index, RouteBetweenNodes routeInfo)
            : base(routeName)
        {
            this.RouteInfo = routeInfo;
            this.Index = index;
        }

        #endregion
    }
}
