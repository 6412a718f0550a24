/*
 * Judges a dialog result string; the ref message can be rewritten by it.
 */
using System;

namespace BELROBEX.EvveLia
{
    public delegate bool InputDialogControlResultValidator(String result, ref String message);
}
