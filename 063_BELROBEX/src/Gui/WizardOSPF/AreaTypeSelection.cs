namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Types of area.
    /// </summary>
    public enum AreaTypeSelection
    {
        /// <summary>
        /// Area should be a backbone.
        /// </summary>
        eBackBone,

        /// <summary>
        /// Area should be a stub.
        /// </summary>
        eStub,

        /// <summary>
        /// Area should be a totally stub.
        /// </summary>
        eTotallyStub,
    }
}
