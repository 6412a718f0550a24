/*
 * Property group whose validation is delegated to an action given at construction; the action
 * receives the element address, the pending values with their targets, and the result.
 */
using System;
using System.Collections.Generic;

using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class ValidationGroup : PropertyGroup
    {
        public ValidationGroup(Action<Address, Dictionary<PropertyData, SetTo>, MethodResult> validationAction, string groupName)
        {
            ValidationAction = validationAction;

            GroupName = groupName;
        }

        private Action<Address, Dictionary<PropertyData, SetTo>, MethodResult> ValidationAction { get; set; }

        public override void Validate(Address address, Dictionary<PropertyData, SetTo> data, ref MethodResult result)
        {
            // A null action makes Validate a no-op that leaves result untouched.
            if (ValidationAction != null)
            {
                ValidationAction(address, data, result);
            }
        }
    }
}
