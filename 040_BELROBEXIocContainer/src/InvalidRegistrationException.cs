/*
 * Thrown when a second unnamed default mapping would be registered.
 */
using System;

namespace BELROBEX.IocContainer
{
    public class InvalidRegistrationException : Exception
    {
        public InvalidRegistrationException(string message) : base(message)
        {
        }

    }
}
