/*
 * Adapts an IActualPaddingInfo to the IAdjustment interface. ToAdjustment wraps it in a private
 * adapter that forwards HasChanges and Apply to the wrapped info, so padding changes can be
 * handled alongside other adjustments.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
    public static class ActualPaddingInfoExtensions {
        public static IAdjustment ToAdjustment(this IActualPaddingInfo actualPaddingInfo) {
            return actualPaddingInfo.With(x => new ActualPaddingInfoAdjustment(x));
        }
        sealed class ActualPaddingInfoAdjustment : IAdjustment {
            readonly IActualPaddingInfo actualPaddingInfo;
            public ActualPaddingInfoAdjustment(IActualPaddingInfo actualPaddingInfo) {
                Guard.ArgumentNotNull(actualPaddingInfo, "actualPaddingInfo");
                this.actualPaddingInfo = actualPaddingInfo;
            }
            bool IAdjustment.HasChanges {
                get { return actualPaddingInfo.HasChanges; }
            }
            /// <summary>
            /// The iterator yields exactly one element, the wrapped info's Item, and reads it only
            /// when enumerated.
            /// </summary>
            IEnumerable<IDiagramItem> IAdjustment.Items {
                get {
                    yield return actualPaddingInfo.Item;
                }
            }
            void IAdjustment.Apply(ITransaction transaction) {
                actualPaddingInfo.Apply(transaction);
            }
            /// <summary>
            /// Appends a CRLF so that each adjustment's text ends a line.
            /// </summary>
            public override string ToString() {
                return actualPaddingInfo.ToString() + "\r\n";
            }
        }
    }
}
