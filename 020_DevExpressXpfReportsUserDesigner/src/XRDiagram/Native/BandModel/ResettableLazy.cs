/*
 * Holds a lazily computed value together with a reset context derived from that value. The first
 * read of Value calls getValue and then getResetContext on the result. Reset hands the stored
 * context to onReset and immediately computes a new value and context. The static New method only
 * lets the generic arguments be inferred.
 */
using System;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.Layout.Native;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native.BandModel {
    static class ResettableLazy {
        public static ResettableLazy<T, V> New<T, V>(Func<T> getValue, Func<T, V> getResetContext, Action<V> onReset) {
            return new ResettableLazy<T, V>(getValue, getResetContext, onReset);
        }
    }

    /// <summary>
    /// The value and its reset context are always recomputed together, so the context stored here
    /// belongs to the current value.
    /// </summary>
    class ResettableLazy<T, V> {
        public ResettableLazy(Func<T> getValue, Func<T, V> getResetContext, Action<V> onReset) {
            Guard.ArgumentNotNull(getValue, "getValue");
            Guard.ArgumentNotNull(getResetContext, "getResetContext");
            Guard.ArgumentNotNull(onReset, "onReset");

            this.getValue = getValue;
            this.getResetContext = getResetContext;
            this.onReset = onReset;
        }

        readonly Func<T> getValue;
        readonly Func<T, V> getResetContext;
        Action<V> onReset;


        bool initialized;
        T value;
        V resetContext;

        public T Value {
            get {
                // The flag is set before computing, so a read of Value from inside getValue
                // returns the default value instead of recursing.
                if(!initialized) {
                    initialized = true;
                    InitializeValue();
                }
                return value;
            }
        }

        /// <summary>
        /// The old context must reach onReset before InitializeValue overwrites it. If no value has
        /// been computed yet, onReset receives default(V).
        /// </summary>
        public void Reset() {
            onReset(resetContext);
            InitializeValue();
        }

        void InitializeValue() {
            value = getValue();
            resetContext = getResetContext(value);
        }
    }
}
