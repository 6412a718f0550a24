/*
 * Serializable data-transfer object naming a card to create: the node's Address, the slot name and
 * the card type string. The properties only store and return their backing fields, with no checks.
 */
using System;

namespace BELROBEX.Common.Property
{
    [Serializable]
    public class CreateCardDto
    {
        private Address nodeAddress;
        private string slotName;
        private string cardType;

        public Address NodeAddress
        {
            get
            {
                return this.nodeAddress;
            }

            set
            {
                this.nodeAddress = value;
            }
        }

        public string SlotName
        {
            get
            {
                return this.slotName;
            }

            set
            {
                this.slotName = value;
            }
        }

        public string CardType
        {
            get
            {
                return this.cardType;
            }

            set
            {
                this.cardType = value;
            }
        }

    }
}
