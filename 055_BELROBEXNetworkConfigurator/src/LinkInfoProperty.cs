using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// This file containes a property for specifying the description of a link
    /// </summary>
    public class LinkInfoProperty : NCPropertyImplementation<string>
    {
        /// <summary>
        /// Descriptions longer than 500 characters are rejected. Exactly 500 characters still
        /// passes.
        /// </summary>
        private int maxLength = 500;

        /// <summary>
        /// Returns the default string value
        /// </summary>
        /// <returns>The default string</returns>
        public override string GetDefaultValue()
        {
            // An empty string is returned instead of null, so new links start with a description
            // that is safe to measure.
            return "";
        }

        /// <summary>
        /// Checks whether a given string is valid
        /// </summary>
        /// <param name="value">The string to be validated</param>
        public override void ValidateValue(string value, ref MethodResult result)
        {
            // Validate
            base.ValidateValue(value, ref result);

            // The base validation runs first, and the length check is added to the same result, so
            // one value can produce several errors.
            if (value.Length > maxLength)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueExceedsMaximum, maxLength));
            }
        }
    }
}
