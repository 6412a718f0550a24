/*
 * Serializable object that reports its type and id and creates an instance.
 */
using System;

namespace DevExpress.Diagram.Core.Native.Serialization
{
    public interface ICustomSerializableObject {
        System.Type ObjectType { get; }
        String ObjectId { get; }
        object Create();
    }
}
