namespace BELROBEX.GUIModel
{
    using System.Collections.Generic;
    using BELROBEX.GuiRD;

    /// <summary>
    /// Indexes registered assurances by network monitor type and by each of their element types.
    /// </summary>
    public class GuiAssuranceFactory
    {
        #region Private Fields

        private readonly Dictionary<string, GuiAssurance> assuranceByNetworkMonitorType = new Dictionary<string, GuiAssurance>();

        private readonly Dictionary<string, GuiAssurance> assuranceByElementType = new Dictionary<string, GuiAssurance>();

        #endregion Private Fields

        #region Public Methods

        public GuiAssuranceFactory()
        {
        }

        public void RegisterAssurance(GuiAssurance assurance)
        {
            // The first registration for a key wins, and later ones with that key are ignored for
            // it. Their other keys can still be added. Keys compare case-sensitively.
            if (!this.assuranceByNetworkMonitorType.ContainsKey(assurance.AssuranceNmType))
            {
                this.assuranceByNetworkMonitorType.Add(assurance.AssuranceNmType, assurance);
            }

            foreach (var type in assurance.AssuranceGuiTypes)
            {
                if (!this.assuranceByElementType.ContainsKey(type))
                {
                    this.assuranceByElementType.Add(type, assurance);
                }
            }
        }

        /// <summary>
        /// Returns the factory's own dictionary, not a copy, so changes made through it affect
        /// later lookups. It holds only the first assurance per network monitor type.
        /// </summary>
        public Dictionary<string, GuiAssurance> GetAllAssurances()
        {
            return this.assuranceByNetworkMonitorType;
        }

        /// <summary>
        /// Gets the GUI Assurance interface instance for the given network monitor type.
        /// </summary>
        /// <param name="name">The name of the underlying object.</param>
        /// <returns>The GUI Assurance interface instance for the given network monitor type.</returns>
        public GuiAssurance FindAssuranceByNmType(string name)
        {
            // An unknown type gives null. A null name throws from the dictionary.
            if (this.assuranceByNetworkMonitorType.ContainsKey(name))
            {
                return this.assuranceByNetworkMonitorType[name];
            }

            return null;
        }

        /// <summary>
        /// Gets the GUI Assurance interface instance for the given element type.
        /// </summary>
        /// <param name="name">The name of the underlying object.</param>
        /// <returns>The GUI Assurance interface instance for the given element type.</returns>
        public GuiAssurance FindAssuranceByElementType(string name)
        {
            // Follows the same lookup rules as FindAssuranceByNmType.
            if (this.assuranceByElementType.ContainsKey(name))
            {
                return this.assuranceByElementType[name];
            }

            return null;
        }

        #endregion Public Methods
    }
}
