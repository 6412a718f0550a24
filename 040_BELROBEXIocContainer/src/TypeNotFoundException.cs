/*
 * Exception type for a missing type; it carries no message.
 */
using System;
namespace BELROBEX.IocContainer
{
    public class TypeNotFoundException : Exception
    {
        public TypeNotFoundException()
        {

        }
    }
}
