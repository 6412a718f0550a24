/*
 * Defines an exception type that adds no fields, message or behaviour beyond Exception.
 */
using System;

namespace BELROBEX.SNMP.DART
{
  public class ThreadStopException : Exception
  {
    /// <summary>
    /// Takes no arguments, so the base Exception supplies its default message.
    /// </summary>
    public ThreadStopException()
    {
    }
  }
}
