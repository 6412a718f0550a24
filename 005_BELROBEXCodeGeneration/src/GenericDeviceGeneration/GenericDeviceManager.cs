/*
 * Stores generic device descriptions as one XML file each in a config folder, keeps their images
 * in a resource folder, and moves the files GenericDeviceCompiler generates between the
 * generated-types and modules folders. The description list in memory is the shared state: Load
 * fills it from disk, SaveGenericDeviceDescriptions replaces it and writes it back, and
 * GenerateGenericDevices and DeleteUnusedGenericDeviceImages read it. Generated files are keyed by
 * their path relative to the generated-types folder, and MD5 hash strings of them let a caller
 * find which files differ between two places. Public operations report failure through their
 * MethodResult, except the generated-file and hash reads, which have no catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.GenericDeviceGeneration
{
    public class GenericDeviceManager : IGenericDeviceManager
    {
        /// <summary>
        /// Added to an image name to form its file name; only the single-image get, save and delete
        /// use it, while listing and cleanup take files of any extension.
        /// </summary>
        public const string GenericDeviceImageFileExtension = "png";

        /// <summary>
        /// Load and SaveGenericDeviceDescriptions clear and refill this one list in place, and
        /// GetGenericDeviceDescriptions hands out the list itself, so a caller's changes to it
        /// reach this state.
        /// </summary>
        private List<GenericDeviceDescription> GenericDeviceDescriptions { get; } = new List<GenericDeviceDescription>();

        /// <summary>
        /// Resolved on every read from the directory of the executing assembly, two levels up, then
        /// GenericDevices\Config; the folder is created if missing, so reading the property can
        /// write to disk.
        /// </summary>
        public string ConfigPath
        {
            get
            {
                var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "..\\..\\GenericDevices\\Config\\");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Same rule as ConfigPath, ending in GenericDevices\Resources; images are kept here flat
        /// and no subfolders are searched.
        /// </summary>
        public string ResourcePath
        {
            get
            {
                var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "..\\..\\GenericDevices\\Resources\\");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Set only after Load reads every file without error, and no code here sets it back to
        /// false, so after the first successful load GenerateGenericDevices uses the in-memory
        /// list, including one put there by SaveGenericDeviceDescriptions.
        /// </summary>
        private bool GenericDeviceDescriptionsLoaded 
        { 
            get; 
            set; 
        } 

        public bool IsDisposed { get; protected set; }

        /// <summary>
        ///Called to destroy this instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing; only the first call clears the list, and only when
            // disposing is true.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Clear the device descriptions
                    GenericDeviceDescriptions.Clear();
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Destroys this instance. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Top-level XML files in the config folder only; Load reads exactly these, and Save
        /// deletes from the same set.
        /// </summary>
        private IEnumerable<FileInfo> GetConfigFiles()
        {
            DirectoryInfo di = new DirectoryInfo(ConfigPath);
            return di.GetFiles("*.xml");
        }

        /// <summary>
        /// Writes the in-memory list to the config folder, then removes XML files no description
        /// wrote. Writing comes first so an exception on any write jumps to the catch before
        /// anything is deleted, leaving the old files in place. Example: descriptions A and B with
        /// A.xml and C.xml on disk give A.xml and B.xml written and C.xml deleted.
        /// </summary>
        private void Save(out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                // File names compare as the file system does: without case on Windows only.
                var writtenConfigFiles = new HashSet<string>(Path.DirectorySeparatorChar == '\\' ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);

                // First of all write the new files
                foreach (var genericDeviceDescription in GenericDeviceDescriptions)
                {
                    var doc = new System.Xml.Linq.XDocument(genericDeviceDescription.Serialize());

                    // Each description goes to its Name plus .xml; two descriptions with the same
                    // name write the same file and the later one wins. The path is resolved first
                    // so a name holding .. or separators is checked where it really lands.
                    var configFilePath = Path.GetFullPath(Path.Combine(ConfigPath, genericDeviceDescription.Name + ".xml"));
                    if (!IsInsideFolder(ConfigPath, configFilePath))
                    {
                        throw new UnauthorizedAccessException($"The generic device description '{genericDeviceDescription.Name}' is outside of the config folder.");
                    }
                    doc.Save(configFilePath);
                    writtenConfigFiles.Add(configFilePath);
                } 

                // Then delete the old ones
                foreach (var oldConfigFile in new DirectoryInfo(ConfigPath).GetFiles("*.xml"))
                {
                    // FullName and the GetFullPath results above are both absolute, so a file
                    // written in this pass matches its set entry and is kept.
                    if (!writtenConfigFiles.Contains(oldConfigFile.FullName))
                    {
                        oldConfigFile.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, $"Error saving the generic device descriptions.{Environment.NewLine}{ex}");
                result.AddErrorCode(new BDMethodResult(BDErrorCode.savingGenericDevicesFailed, ex.ToString()));
                return;
            }
        }

        /// <summary>
        /// Replaces the in-memory list with one description per XML file; files for which
        /// FromXElement returns null are skipped, and unless forced a loaded list is reused. A file
        /// that fails to parse stops the load: the list keeps what was read so far and the loaded
        /// flag keeps its earlier value.
        /// </summary>
        private void Load(bool forceReload, out MethodResult result)
        {
            result = MethodResult.OK;

            if (!forceReload && GenericDeviceDescriptionsLoaded)
            {
                // Already loaded, nothing to do
                return;
            }

            try
            {
                // Clear the device descriptions
                GenericDeviceDescriptions.Clear();

                // Create a new list of device descriptions from the xml files
                foreach (var configFile in GetConfigFiles())
                {
                    var deviceDescription = GenericDeviceDescription.FromXElement(System.Xml.Linq.XDocument.Load(configFile.FullName).Root);

                    if (deviceDescription != null)
                    {
                        GenericDeviceDescriptions.Add(deviceDescription);
                    }
                }

                GenericDeviceDescriptionsLoaded = true;

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, $"Successfully loaded {GenericDeviceDescriptions.Count} generic device descriptions.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, $"Error loading the generic device descriptions.{Environment.NewLine}{ex}");
                result.AddErrorCode(new BDMethodResult(BDErrorCode.loadingGenericDevicesFailed, ex.ToString()));
                return;
            }
        }

        public List<GenericDeviceDescription> GetGenericDeviceDescriptions(out MethodResult result)
        {
            // Always forces a reload, so the result matches the disk and discards unsaved
            // in-memory changes.
            Load(forceReload: true, result: out result);
            return GenericDeviceDescriptions;
        }

        /// <summary>
        /// Saves generic device descriptions.
        /// </summary>
        public void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions, out MethodResult result)
        {
            // Copied before clearing because the caller may pass the very list
            // GetGenericDeviceDescriptions returned; clearing first would empty the input too and
            // save nothing.
            var newDescriptions = genericDeviceDescriptions.ToList();
            GenericDeviceDescriptions.Clear();
            GenericDeviceDescriptions.AddRange(newDescriptions);
            Save(out result);
            // Images are pruned only after the descriptions are saved, and that step's result
            // replaces the save result.
            if (result.Success)
            {
                DeleteUnusedGenericDeviceImages(out result);
            }
        }

        /// <summary>
        /// Generates generic devices from generic device descriptions.
        /// </summary>
        public void GenerateGenericDevices(out MethodResult result)
        {
            // Reads from disk only if nothing has been loaded yet; otherwise the current in-memory
            // list is used.
            Load(forceReload: false, result: out result);
            if (!result.Success)
            {
                return;
            }

            var bitmaps = GetGenericDeviceImages(out result);
            if (!result.Success)
            {
                return;
            }

            // The compiler gets the descriptions and all images keyed by file name without
            // extension.
            GenericDeviceCompiler.GenerateGenericDevices(GenericDeviceDescriptions, bitmaps, out result);
        }

        /// <summary>
        /// Lists every file under the generated-types folder and its subfolders, creating the
        /// folder first so a first run yields no files rather than a missing-directory exception.
        /// The enumeration is lazy and runs when the caller iterates.
        /// </summary>
        private static IEnumerable<FileInfo> GetGeneratedGenericDeviceFiles()
        {
            var path = GenericDeviceCompiler.GeneratedTypesFolder;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories).Select(f => new FileInfo(f));
        }

        /// <summary>
        /// Maps each generated file's relative key to the MD5 of its content as BitConverter text,
        /// two hex digits per byte joined by dashes, so a 16-byte hash becomes a 47-character
        /// string. Read errors are not caught and reach the caller.
        /// </summary>
        public Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out MethodResult result)
        {
            result = MethodResult.OK;

            var generatedGenericDeviceFiles = GetGeneratedGenericDeviceFiles();

            var fileHashes = new Dictionary<string, string>();

            using (var hashProvider = new MD5CryptoServiceProvider())
            {
                foreach (var file in generatedGenericDeviceFiles)
                {
                    // Strips the folder and one separator to get the relative key: folder C:\Gen
                    // and file C:\Gen\Sub\A.dll give Sub\A.dll. The other generated-file methods
                    // and SaveGeneratedGenericDeviceFiles use the same key form.
                    var key = file.FullName.Replace(GenericDeviceCompiler.GeneratedTypesFolder + Path.DirectorySeparatorChar, string.Empty);

                    using (var stream = File.OpenRead(file.FullName))
                    {
                        var hashBytes = hashProvider.ComputeHash(stream);
                        // Converting to string should be faster when comparing the hashes than using a byte array.
                        var hashString = BitConverter.ToString(hashBytes);

                        fileHashes.Add(key, hashString);
                    }
                }
            }

            return fileHashes;
        }

        /// <summary>
        /// Returns every generated file's bytes under the same relative keys as the hashes.
        /// </summary>
        public Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(out MethodResult result)
        {
            result = MethodResult.OK;

            var generatedGenericDeviceFiles = GetGeneratedGenericDeviceFiles();

            var fileDictionary = new Dictionary<string, byte[]>();
            foreach (var file in generatedGenericDeviceFiles)
            {
                var key = file.FullName.Replace(GenericDeviceCompiler.GeneratedTypesFolder + Path.DirectorySeparatorChar, string.Empty);
                fileDictionary.Add(key, File.ReadAllBytes(file.FullName));
            }
            return fileDictionary;
        }

        /// <summary>
        /// Returns only files whose key appears in the given list, matched without case; list
        /// entries with no matching file are simply absent from the result.
        /// </summary>
        public Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out MethodResult result)
        {
            result = MethodResult.OK;

            var generatedGenericDeviceFiles = GetGeneratedGenericDeviceFiles();

            var fileDictionary = new Dictionary<string, byte[]>();

            foreach (var file in generatedGenericDeviceFiles)
            {
                var key = file.FullName.Replace(GenericDeviceCompiler.GeneratedTypesFolder + Path.DirectorySeparatorChar, string.Empty);
                if (generatedGenericDeviceFilePaths.Contains(key, StringComparer.OrdinalIgnoreCase))
                {
                    fileDictionary.Add(key, File.ReadAllBytes(file.FullName));
                }
            }
            return fileDictionary;
        }
        
        /// <summary>
        /// Checks a map of relative key to hash string, in the form
        /// GetGeneratedGenericDeviceFileHashes makes, against local files and returns the keys
        /// whose file is missing or whose hash differs. Local files with no key in the map are
        /// never reported.
        /// </summary>
        public List<string> GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes, out MethodResult result)
        {
            result = MethodResult.OK;

            var pathsToUpdate = new List<string>();

            // ModulesFolder checks the copied files; any other value checks the generated-types
            // folder.
            var path = genericDeviceFileLocation == GenericDeviceFileLocation.ModulesFolder
                ? GenericDeviceCompiler.ModulesFolder
                : GenericDeviceCompiler.GeneratedTypesFolder;

            using (var hashProvider = new MD5CryptoServiceProvider())
            {
                foreach (var fileHash in fileHashes)
                {
                    var file = Path.Combine(path, fileHash.Key);
                    if (!File.Exists(file))
                    {
                        pathsToUpdate.Add(fileHash.Key);
                        continue;
                    }

                    using (var stream = File.OpenRead(file))
                    {
                        var hashBytes = hashProvider.ComputeHash(stream);
                        
                        // Compare the string representations of both file hashes
                        if (!fileHash.Value.Equals(BitConverter.ToString(hashBytes)))
                        {
                            pathsToUpdate.Add(fileHash.Key);
                        }
                    }
                }
            }

            return pathsToUpdate;
        }

        /// <summary>
        /// Writes each entry under the generated-types folder at its relative key, making
        /// subfolders as needed, then optionally mirrors the folder to modules. Entries written
        /// before a failing one stay on disk; later ones are not written.
        /// </summary>
        public void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                foreach (var file in generatedGenericDeviceFiles)
                {
                    var path = Path.Combine(GenericDeviceCompiler.GeneratedTypesFolder, file.Key);
                    // A key with .. or a rooted path would land outside the folder; such an entry
                    // throws and the catch turns it into an error result.
                    if (!IsInsideFolder(GenericDeviceCompiler.GeneratedTypesFolder, path))
                    {
                        throw new UnauthorizedAccessException($"The generated generic device file '{file.Key}' is outside of the generated types folder.");
                    }
                    var directory = Path.GetDirectoryName(path) ?? GenericDeviceCompiler.GeneratedTypesFolder;

                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    File.WriteAllBytes(path, file.Value);
                }

                if (copyToModulesFolder)
                {
                    // The copy's own result replaces the OK set above, so copy failures reach the
                    // caller.
                    CopyGeneratedGenericDeviceFilesToModulesFolder(out result);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, $"Error saving the generated generic device files.{Environment.NewLine}{ex}");
                result.AddErrorCode(new BDMethodResult(BDErrorCode.savingGeneratedGenericDeviceFilesFailed, ex.ToString()));
                return;
            }
        }

        /// <summary>
        /// Copies all generated files of generic devices to the 'Modules' folder.
        /// </summary>
        public void CopyGeneratedGenericDeviceFilesToModulesFolder(out MethodResult result)
        {
            // Copies every generated file, not only those just saved, so the modules folder
            // receives the full set; files copied before an error remain.
            result = MethodResult.OK;
            try
            {
                foreach (var file in GetGeneratedGenericDeviceFiles())
                {
                    // Build the target path for the generic device file
                    var target = file.FullName.Replace(GenericDeviceCompiler.GeneratedTypesFolder, GenericDeviceCompiler.ModulesFolder);

                    // Check if the required subfolder exists
                    var directory = Path.GetDirectoryName(target) ?? GenericDeviceCompiler.ModulesFolder;

                    // The target swaps the generated-types folder for the modules folder, so
                    // subfolders are mirrored: Gen\Sub\A.dll becomes Modules\Sub\A.dll, and a
                    // missing subfolder is created before copying.
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    // Copy the file to the target location
                    file.CopyTo(target, overwrite: true);
                }
            }
            catch (IOException ex)
            {
                // IOException, which includes a file held open elsewhere, gets its own log line
                // without exception text; the error code still carries it. This catch must precede
                // the general one.
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, "Error copying the generated generic device files to the 'Modules' folder because some files were locked by another process.");
                result.AddErrorCode(new BDMethodResult(BDErrorCode.copyingGeneratedGenericDeviceFilesFailed, ex.ToString()));
                return;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, $"Error copying the generated generic device files to the 'Modules' folder.{Environment.NewLine}{ex}");
                result.AddErrorCode(new BDMethodResult(BDErrorCode.copyingGeneratedGenericDeviceFilesFailed, ex.ToString()));
                return;
            }
        }

        /// <summary>
        /// Reads every file in the resource folder whatever its extension, keyed by name without
        /// extension and without case. Two files sharing a base name, such as a.png and a.bmp, make
        /// Add throw; on any error the result is null, not a partial dictionary.
        /// </summary>
        public Dictionary<string, byte[]> GetGenericDeviceImages(out MethodResult result)
        {
            result = MethodResult.OK;

            var bitmaps = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            try
            {
                var directoryInfo = new DirectoryInfo(ResourcePath);

                foreach (var fileInfo in directoryInfo.EnumerateFiles())
                {
                    bitmaps.Add(Path.GetFileNameWithoutExtension(fileInfo.Name), ReadFile(fileInfo.FullName));
                }
                
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information,
                    $"Returning {bitmaps.Count} generic device images.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                    $"Error loading the generic device images.{Environment.NewLine}{ex}");

                result.AddErrorCode(new BDMethodResult(BDErrorCode.loadingGenericDeviceImagesFailed, ex.ToString()));

                bitmaps = null;
            }

            return bitmaps;
        }

        public byte[] GetGenericDeviceImage(string fileName, out MethodResult result)
        {
            result = MethodResult.OK;

            byte[] image = null;
            try
            {
                // The name becomes name.png under the resource folder; a name holding .. is
                // resolved by IsInsideFolder and refused if it leaves the folder.
                var filePath = Path.Combine(new DirectoryInfo(ResourcePath).FullName, $"{fileName}.{GenericDeviceImageFileExtension}"); 
                if (!IsInsideFolder(ResourcePath, filePath))
                {
                    throw new UnauthorizedAccessException($"The generic device image '{fileName}' is outside of the resource folder.");
                }
                if (File.Exists(filePath))
                {
                    image = ReadFile(filePath);

                    Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information,
                        $"Returning generic device image '{fileName}'.");
                }
                else
                {
                    Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                        $"Generic device image '{fileName}' not found.");

                    // A missing image is an error with no exception text and returns null, unlike
                    // DeleteGenericDeviceImage, which treats it as done.
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.loadingGenericDeviceImagesFailed));
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                    $"Error loading generic device image '{fileName}'.{Environment.NewLine}{ex}");

                result.AddErrorCode(new BDMethodResult(BDErrorCode.loadingGenericDeviceImagesFailed, ex.ToString()));

                image = null;
            }

            return image;
        }

        public void SaveGenericDeviceImage(string fileName, byte[] bytes, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                var filePath = Path.Combine(new DirectoryInfo(ResourcePath).FullName, $"{fileName}.{GenericDeviceImageFileExtension}");
                if (!IsInsideFolder(ResourcePath, filePath))
                {
                    throw new UnauthorizedAccessException($"The generic device image '{fileName}' is outside of the resource folder.");
                }
                // Overwrites an existing image of the same name.
                File.WriteAllBytes(filePath, bytes);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information,
                    $"Saved generic device image '{fileName}'.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                    $"Error saving generic device image '{fileName}'.{Environment.NewLine}{ex}");

                result.AddErrorCode(new BDMethodResult(BDErrorCode.savingGenericDeviceImageFailed, ex.ToString()));
            }
        }

        public void DeleteGenericDeviceImage(string fileName, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                var filePath = Path.Combine(new DirectoryInfo(ResourcePath).FullName, $"{fileName}.{GenericDeviceImageFileExtension}");
                if (!IsInsideFolder(ResourcePath, filePath))
                {
                    throw new UnauthorizedAccessException($"The generic device image '{fileName}' is outside of the resource folder.");
                }
                // File.Delete does not throw when the file is absent, so deleting a missing image
                // still logs success and leaves the result OK.
                File.Delete(filePath);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information,
                    $"Deleted generic device image '{fileName}'.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                    $"Error deleting generic device image '{fileName}'.{Environment.NewLine}{ex}");

                result.AddErrorCode(new BDMethodResult(BDErrorCode.deletingGenericDeviceImageFailed, ex.ToString()));
            }
        }

        /// <summary>
        /// Keeps a resource file only if some description's NodeCreationImageFileName equals its
        /// base name without case; blank names match nothing. It reads the in-memory list, so it
        /// reflects the last load or save, and an empty list removes every file in the folder.
        /// </summary>
        public void DeleteUnusedGenericDeviceImages(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                var directoryInfo = new DirectoryInfo(ResourcePath);
                
                // ToList fixes the set before any file is deleted and gives the count for the log.
                var unusedImages = directoryInfo.EnumerateFiles().Where(fileInfo =>
                {
                    var fileName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                    return !GenericDeviceDescriptions.Any(gdd => !string.IsNullOrWhiteSpace(gdd.NodeCreationImageFileName) && gdd.NodeCreationImageFileName.Equals(fileName, StringComparison.OrdinalIgnoreCase));
                }).ToList();

                foreach (var unusedImage in unusedImages)
                {
                    unusedImage.Delete();
                }

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information,
                    $"Deleted {unusedImages.Count} unused generic device images.");
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error,
                    $"Error deleting unused generic device images.{Environment.NewLine}{ex}");

                result.AddErrorCode(new BDMethodResult(BDErrorCode.deletingGenericDeviceImageFailed, ex.ToString()));
            }
        }

        /// <summary>
        /// Resolves both paths and checks that the target starts with the folder plus one
        /// separator, without case. Example: folder C:\Res gives root C:\Res\; C:\Res\a.png passes,
        /// C:\Res\..\a.png resolves to C:\a.png and fails, and C:\ResOld\a.png fails because of the
        /// added separator. An empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the whole file in one ReadBytes call sized by the stream length, cast to int.
        /// </summary>
        private static byte[] ReadFile(string fullPath)
        {
            using (var fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
            {
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    return binaryReader.ReadBytes((int)fileStream.Length);
                }
            }
        }
    }
}
