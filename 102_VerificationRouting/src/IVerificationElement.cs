namespace VerificationRouting
{
    /// <summary>
    /// Provides the interface for all multilayer elements.
    /// </summary>
    public interface IVerificationElement
    {
        /// <summary>
        /// Gets or sets the new property indicating, whether the element is "new" or "old" context.
        /// Used in verification scenarios.
        /// </summary>
        bool IsNew { get; set; }
    }
}
