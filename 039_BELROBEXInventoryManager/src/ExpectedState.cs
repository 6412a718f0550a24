using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Property implementation class for the expected link state property
    /// </summary>
    /// 
    /// See also:
    /// 
    /// <see cref="Values"/>
    public class ExpectedState : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Declaration of Enum-values for the expected link state property
        /// </summary>
        public enum Values
        {
            /// <summary>Expected that link is up.</summary>
            Expected = 0,
            /// <summary>Expected that link is down.</summary>
            NotExpected = 1,
        }

        /// <summary>
        /// Translated with the Common module keys, unlike NeighbourState, which uses
        /// InventoryManager keys.
        /// </summary>
        static Dictionary<int, string> enumToString = new Dictionary<int, string> {
            {(int)Values.Expected, GuiTranslation.Translate("Expected", ModuleType.Common)},
            {(int)Values.NotExpected, GuiTranslation.Translate("NotExpected", ModuleType.Common)}
        };

        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }

        /// <summary>
        /// Defaults to NotExpected (1), so a link is not expected to be up until it is
        /// commissioned.
        /// </summary>
        public override int GetDefaultValue() { return (int)Values.NotExpected; }
        
        public override PropertyType GetPropertyType() { return PropertyType.Information; }        
    }
}
