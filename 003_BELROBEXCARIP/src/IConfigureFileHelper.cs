/*
 * Reads a string, an integer, or a section's key-to-integer map from a settings source.
 */
using System.Collections.Generic;

namespace BELROBEX.CARIP
{
    public interface IConfigureFileHelper
    {
        string ReadValue(string section, string key);

        int ReadIntValue(string section, string key);

        void ReadMappings(string section, Dictionary<string, int> mapping);
    }
}
