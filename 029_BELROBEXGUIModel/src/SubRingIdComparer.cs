/*
 * Orders connections by the ascending SubRingLevel of their ConnectionWizardDataHandler, e.g.
 * level 1 before level 2.
 */
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.GUIModel
{
    public class SubRingIdComparer : IComparer<Connection>
    {
        public int Compare(Connection x, Connection y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            ConnectionWizardDataHandler firstDataHandler = x.GetDatahandler() as ConnectionWizardDataHandler;
            ConnectionWizardDataHandler secondDataHandler = y.GetDatahandler() as ConnectionWizardDataHandler;

            // A null connection, or a handler of another type, makes the pair compare as equal.
            if (firstDataHandler == null || secondDataHandler == null)
            {
                return 0;
            }

            return firstDataHandler.SubRingLevel.CompareTo(secondDataHandler.SubRingLevel);
        }
    }
}
