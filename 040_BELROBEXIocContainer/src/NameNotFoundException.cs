/*
 * Exception type for a missing name; it carries no message.
 */
using System;
namespace BELROBEX.IocContainer
{
    public class NameNotFoundException : Exception
    {
        public NameNotFoundException()
        {

        }
    }
}
