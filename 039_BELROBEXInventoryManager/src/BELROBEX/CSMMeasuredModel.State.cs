namespace BELROBEX.InventoryManager
{
    public partial class CSMMeasuredModel
    {
        /// <summary>
        /// Controller presence as the controller card table reports it.
        /// </summary>
        public static class CardPresentState
        {
            public enum Value
            {
                PRESENT = 1,
                NOT_PRESENT = 2
            }
        }
    }
}
