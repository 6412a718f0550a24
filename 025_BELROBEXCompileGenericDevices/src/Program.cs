/*
 * Removes any existing GeneratedTypes.dll from the modules folder, initializes the application,
 * runs generic device generation, and prints either a success message or the first error text.
 */
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.Common.Util;
using System;
using System.IO;

namespace BELROBEX.CompileGenericDevices
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Any exception during deletion is swallowed, so generation still runs.
            try
            {
                string generatedFile = Path.Combine(GenericDeviceCompiler.ModulesFolder, "GeneratedTypes.dll");
                if (File.Exists(generatedFile)) { File.Delete(generatedFile); }
            }
            catch (Exception) { }
            AppCommon.Initialize(true);
            IGenericDeviceManager gdManager = new GenericDeviceManager();
            gdManager.GenerateGenericDevices(out var result);
            // On failure only the first entry of Errors is printed.
            System.Console.WriteLine(result.Success ? "Generic Devices successfully compiled!" : "There was an error compiling the generic devices!" + Environment.NewLine + result.Errors[0].ErrorText);
        }
    }
}
