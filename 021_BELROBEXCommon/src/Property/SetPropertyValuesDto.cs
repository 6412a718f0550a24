/*
 * Serializable data-transfer object carrying an element Address, PropertyData items each paired
 * with a SetTo value, and a SaveSnmpAgent flag. The properties only store fields.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Property
{
    [Serializable]
    public class SetPropertyValuesDto
    {

        private Address address;
        /// <summary>
        /// As dictionary keys, each PropertyData can appear only once, matched by its own Equals
        /// and GetHashCode.
        /// </summary>
        private Dictionary<PropertyData, SetTo> data;
        private bool saveSnmpAgent;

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

        public Dictionary<PropertyData, SetTo> Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
            }
        }

        public bool SaveSnmpAgent
        {
            get
            {
                return this.saveSnmpAgent;
            }

            set
            {
                this.saveSnmpAgent = value;
            }
        }

    }
}
