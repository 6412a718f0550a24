/*
 * Serializable data-transfer object pairing an element Address with a list of PropertyData to set
 * on it. Both are plain stored fields, and the list is null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Property
{
    [Serializable]
    public class SetPropertyValueDto
    {
        private Address address;
        private List<PropertyData> propertyData;

        public Address Address
        {
            get
            {
                return this.address;
            }

            set
            {
                this.address = value;
            }
        }

        public List<PropertyData> PropertyData
        {
            get
            {
                return this.propertyData;
            }

            set
            {
                this.propertyData = value;
            }
        }

    }
}
