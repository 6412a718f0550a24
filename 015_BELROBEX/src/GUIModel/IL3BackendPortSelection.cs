/*
 * Declares a port-selection contract: an event signalling that initialisation is done, an update
 * taking a card, its front-end and back-end children and per-address bandwidth tuples, port
 * selection, disposal and a graph accessor.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.GUIModel
{
    public interface IL3BackendPortSelection
    {

        event EventHandler InitbackEndPortSelectionControlDone;
        void UpdateNodeCardCombination(IElement l3Card, List<IElement> feChilds, List<IElement> beChilds,
            Dictionary<Address, Tuple<double, int>> backEndPortsBandwidths);

        void Dispose();


        void SelectDeselectPort(IElement element, bool select);

        GraphTwoStylesVM GetMyGraphBase();
    }
}
