namespace BELROBEX.CodeGeneration.GenericDeviceGeneration
{
    /// <summary>
    /// Enumeration ModuleId
    /// </summary>
    public enum ModuleId
    {
        /// <summary>
        /// The generic device module
        /// </summary>
        GenericDevices = 29
    }
}
