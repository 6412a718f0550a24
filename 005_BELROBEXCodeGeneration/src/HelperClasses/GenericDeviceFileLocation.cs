/*
 * Where generated files live; GetGeneratedGenericDeviceFilesToUpdate checks ModulesFolder for that
 * value, the generated-types folder otherwise.
 */
using System.Runtime.Serialization;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Provides information about the file location for generated generic device files.
    /// </summary>
    [DataContract]
    public enum GenericDeviceFileLocation
    {
        [EnumMember]
        GeneratedTypesFolder,

        [EnumMember]
        ModulesFolder
    }
}
