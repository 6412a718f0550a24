using System;

namespace BELROBEX.Common.Property
{
    /// <summary>
    /// The arguments of a CreateNode call, written to the wizard step trace files.
    /// </summary>
    [Serializable]
    public class CreateNodeDto
    {
        public Address ParentAddress { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public int Number { get; set; }
    }
}
