/*
 * Contract for a counter monitor with a plotter; plotted properties sit in a dictionary mapping a
 * string key to a row tag and property pair.
 */
using System.Collections.Generic;
using BELROBEX.EvveLia;

namespace BELROBEX.GuiRD {
    public interface ICounterMonitorInterface {
        CounterControlMode Mode { get; }
        bool CanAutoUpdatePlotter { get; }
        void RefreshGraph();
        Dictionary<string, KeyValuePair<ContentSimpleRowTag, IPropertyGui>> PlottedProperties { get; }
        IMyPlotterBaseVM Plotter { get; }
        void AddToPlotter(string key, ContentSimpleRowTag rowTag, IPropertyGui property);
        void RemoveFromPlotter(string key, IPropertyGui property);
    }
}
