/*
 * Contract for a read-only stack whose elements can be enumerated; Pop returns a new stack rather
 * than changing this one.
 */
using System.Collections.Generic;

namespace DevExpress.Internal {
    interface IImmutableStack<out T> : IEnumerable<T> {
        T Peek();
        IImmutableStack<T> Pop();
        bool IsEmpty { get; }
    }
}
