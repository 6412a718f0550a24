/*
 * Item whose content type can be read and set as a Type.
 */
using System;

namespace DevExpress.Diagram.Core.Native.Ribbon {
    public interface IItemWithContentType {
        Type ContentType { get; set; }
    }
}
