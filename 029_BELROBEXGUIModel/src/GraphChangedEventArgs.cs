/*
 * Carries the name of the graph whose change an event reports.
 */
using System;

namespace BELROBEX.GUIModel
{
    public class GraphChangedEventArgs : EventArgs
    {
        public string GraphName { get; private set; }

        public GraphChangedEventArgs(string graphName)
        {
            GraphName = graphName;
        }
    }
}
