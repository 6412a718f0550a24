/*
 * Contract for a named group of properties on an element: it can be initialized, validates a batch
 * of pending values keyed by data with their targets, and forwards changes to dependent
 * properties, optionally configuration-only.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.ElementManager
{
    public interface IPropertyGroup
    {
        bool IsForcedTransaction { get; set; }
        bool IsTransactional { get; set; }
        IElement Parent { get; set; }

        String GroupName { get; set; }

        void Initialize(ref MethodResult result);
        void Validate(Address address, Dictionary<PropertyData, SetTo> data, ref MethodResult result);
        void NotifyDependentProperties(Selection selection, params PropertyData[] data);        
        void NotifyConfigurationOnlyDependentProperties(Selection selection, params PropertyData[] data);
    }
}
