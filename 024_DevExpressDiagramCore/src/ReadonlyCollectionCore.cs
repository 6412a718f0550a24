/*
 * Base for immutable collections. The constructors copy the input into a new list, and each
 * "modifying" method builds a new TCollection through the derived Create instead of changing this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core {
    public abstract class ReadonlyCollectionCore<T, TCollection> : ReadOnlyCollection<T>
        where TCollection : ReadOnlyCollection<T> {
        protected abstract TCollection Create(IEnumerable<T> values);
        protected ReadonlyCollectionCore()
            : base(new List<T>()) {
        }
        protected ReadonlyCollectionCore(IEnumerable<T> values): base(values.ToList()) {
        }
        /// <summary>
        /// Copies to an array and replaces one slot. An index outside 0..Count-1 throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public TCollection SetElementAt(int index, T value) {
            return Create(this.ToArray().Do(x => x[index] = value));
        }
        internal TCollection SelectCore(Func<T,T> selector) {
            return Create(this.Select(selector)); 
        }
        internal TCollection SelectCore(Func<T, int, T> selector) {
            return Create(this.Select(selector));
        }
    }
}
