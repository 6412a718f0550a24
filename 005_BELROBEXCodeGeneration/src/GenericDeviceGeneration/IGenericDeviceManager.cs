/*
 * Declares what a generic device manager offers: reading and saving descriptions, generating
 * devices from them, exchanging generated files by relative path with their hash strings, and
 * reading, saving and deleting images. Every method reports its outcome through an out
 * MethodResult. Two copies of the generated files can be brought in line by taking hashes from one
 * side, asking the other for the paths to update, then fetching and saving just those files.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.GenericDeviceGeneration
{
    public interface IGenericDeviceManager : IDisposable
    {
        string ConfigPath { get; }
        string ResourcePath { get; }

        List<GenericDeviceDescription> GetGenericDeviceDescriptions(out MethodResult result);
        void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions, out MethodResult result);

        void GenerateGenericDevices(out MethodResult result);

        Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out MethodResult result);
        Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(out MethodResult result);
        Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out MethodResult result);

        List<string> GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes, out MethodResult result);
        void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder, out MethodResult result);
        void CopyGeneratedGenericDeviceFilesToModulesFolder(out MethodResult result);

        Dictionary<string, byte[]> GetGenericDeviceImages(out MethodResult result);
        byte[] GetGenericDeviceImage(string fileName, out MethodResult result);
        void SaveGenericDeviceImage(string fileName, byte[] bytes, out MethodResult result);
        void DeleteGenericDeviceImage(string fileName, out MethodResult result);
        void DeleteUnusedGenericDeviceImages(out MethodResult result);
    }
}
