using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The property values read for one element, whether the read took long enough to count as
    /// dirty, and the outcome of the read.
    /// </summary>
    public class PropertyDataEventArgs : EventArgs
    {
        public PropertyDataEventArgs(List<PropertyData> propData, IModelElement modelElement, bool isDirty, MethodResult result)
        {
            PropData = propData;
            ModelElement = modelElement;
            IsDirty = isDirty;
            Result = result;
        }

        public List<PropertyData> PropData { get; private set; }
        public IModelElement ModelElement { get; private set; }
        public bool IsDirty { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
