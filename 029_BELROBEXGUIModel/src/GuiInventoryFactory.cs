using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///     Singleton object used by GuiModel that is assigned a map of all possible inventory objects to be used by
    ///     GuiModel.
    /// </summary>
    public class GuiInventoryFactory
    {
        /// <summary>
        /// Keyed by the runtime type name, so each inventory class can be registered only once.
        /// </summary>
        private readonly Dictionary<string, GuiInventory> inventoryByType = new Dictionary<string, GuiInventory>();

        public GuiInventoryFactory()
        {
        }

        public void RegisterInventory(GuiInventory inventory)
        {
            // Registering a second instance of the same type throws ArgumentException.
            this.inventoryByType.Add(inventory.GetType().Name, inventory);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, GuiInventory> GetAllInventories()
        {
            return this.inventoryByType;
        }

        public GuiInventory FindInventorybyType(string name)
        {
            // Returns null for an unknown type name.
            if (this.inventoryByType.ContainsKey(name))
            {
                return this.inventoryByType[name];
            }

            return null;
        }
    }
}
