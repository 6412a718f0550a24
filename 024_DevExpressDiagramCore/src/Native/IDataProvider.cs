/*
 * Supplies a sequence of item objects and, separately, the ConnectionInfo links between them.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Diagram.Core.Native {
    public interface IDataProvider {
        IEnumerable<Object> Items { get; }
        IEnumerable<ConnectionInfo> GetConnections();
    }
}
