// Stand-in for DevExpress.Diagram.Core members the report designer (020) uses that 023/024 do not: running an
// action in a transaction of the undo manager (DevExpress.Utils) and the selection's tools model, whose values are
// set by property name (DevExpress.Diagram.Core.Native). Small working replacements.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public static class UndoManagerExtensions
    {
        /// <summary>Runs the action in a new transaction and commits it to the undo manager.</summary>
        public static void Execute(this UndoManager undoManager, Action<ITransaction> action, bool allowMerge = false)
        {
            var transaction = new Transaction();
            action(transaction);
            undoManager.Commit(transaction, allowMerge);
        }
    }
}

namespace DevExpress.Diagram.Core.Native
{
    /// <summary>The values the tools (ribbon, toolbox) set on the selected items, by property name.</summary>
    public class SelectionToolsModel<T>
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { object value; return values.TryGetValue(propertyName, out value) ? value : null; }
            set { values[propertyName] = value; }
        }
    }
}
