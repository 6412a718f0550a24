using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The configured and the measured property values read for one element in one call.
    /// </summary>
    public class BothPropertyDataEventArgs : EventArgs
    {
        public BothPropertyDataEventArgs(IModelElement modelElement, List<PropertyData> configuredPropData, List<PropertyData> measuredPropData, MethodResult result)
        {
            ModelElement = modelElement;
            ConfiguredPropData = configuredPropData;
            MeasuredPropData = measuredPropData;
            Result = result;
        }

        public IModelElement ModelElement { get; private set; }
        public List<PropertyData> ConfiguredPropData { get; private set; }
        public List<PropertyData> MeasuredPropData { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
