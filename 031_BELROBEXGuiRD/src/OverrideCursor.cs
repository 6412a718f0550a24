using System;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Shows the given cursor over the whole application until disposed, then the cursor shown before:
    /// using (new OverrideCursor(Cursors.Wait)) { ... }
    /// </summary>
    public sealed class OverrideCursor : IDisposable
    {
        private readonly Cursor previousCursor;

        public OverrideCursor(Cursor cursor)
        {
            previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previousCursor;
        }
    }
}
