using System;

namespace GuiModel.Model.HelperClasses
{
    /// <summary>
    /// Marks a protocol type with its place among the protocol types (Order, ProtocolTypeComparer sorts by it)
    /// and the translation key of its display name (DisplayNameKey).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OrderAttribute : Attribute
    {
        public int Order { get; set; }

        public string DisplayNameKey { get; set; }
    }
}
