/*
 * Declares an empty marker attribute that may be applied only to classes.
 */
using System;

namespace BELROBEX.NetworkConfigurator
{
    [AttributeUsage(AttributeTargets.Class)]
    public class N50DDMIBHelper : System.Attribute
    {
        public N50DDMIBHelper()
        {
        }
    }
    
}
