using System;

namespace GuiModel.Model.HelperClasses
{
    /// <summary>
    /// Places a protocol type among the others (ProtocolTypeComparer sorts by Order) and names the
    /// translation key of its display name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OrderAttribute : Attribute
    {
        public int Order { get; set; }

        public string DisplayNameKey { get; set; }
    }
}
