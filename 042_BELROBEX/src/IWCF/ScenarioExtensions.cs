using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BELROBEX.Common;
using BELROBEX.Scenarios;
using ProtoBuf;

namespace BELROBEX.IWCF
{
    /// <summary>
    /// Helpers that persist scenarios and subscenarios with protobuf-net, build stripped copies
    /// that keep only synchronisation steps and the last step, and read back or delete the files.
    /// </summary>
    public static class ScenarioExtensions
    {
        /// <summary>
        /// Relative path, so it resolves against the current working directory. Changing it moves
        /// where subscenario files are written, read and cleaned up.
        /// </summary>
        private static string subScenariosPath = "SubScenarios";
        public static string SubScenariosPath
        {
            get { return  subScenariosPath; }
            set { subScenariosPath = value; }
        }

        /// <summary>
        /// Replaces the list contents only after the whole file has been deserialized, so a failed
        /// read leaves the list unchanged. Throws if the file does not exist.
        /// </summary>
        public static void ReadFromFile(this List<KeyValuePair<Scenario, MethodResult>> list, string filename)
        {
            List < KeyValuePair<Scenario, MethodResult>> result;
            using (FileStream fileStream = new FileStream(filename, System.IO.FileMode.Open))
            {
                result = ReadFromStream(fileStream);
            }
            list.Clear();
            list.AddRange(result);
        }

        /// <summary>
        /// The caller owns the stream. The data must hold a protobuf-serialized list of
        /// scenario/result pairs.
        /// </summary>
        public static List<KeyValuePair<Scenario, MethodResult>> ReadFromStream(Stream fileStream)
        {  
            var result = Serializer.Deserialize<List<KeyValuePair<Scenario, MethodResult>>>(fileStream);
            return result;
        }

        /// <summary>
        /// Always disposes the source stream, even when creating the file or copying fails.
        /// FileMode.Create overwrites an existing file.
        /// </summary>
        public static void WriteToFile(this Stream theStream, string filename)
        {
            try
            {
                using (FileStream fileStream = new FileStream(filename, System.IO.FileMode.Create))
                {
                    theStream.CopyTo(fileStream);
                }
            }
            finally
            {
                theStream.Dispose();
            }

        }


        /// <summary>
        /// Overwrites any existing file with the serialized pair.
        /// </summary>
        public static void WriteToFile(this KeyValuePair<Scenario, MethodResult> scenarioPair, string filename)
        {
            var dt = scenarioPair.Key.TimeStamp;

            using (FileStream fileStream = new FileStream(filename, System.IO.FileMode.Create))
            {
                Serializer.Serialize(fileStream, scenarioPair);
            }
        }
       
        /// <summary>
        /// Copies address, timestamp, persistence flag and progress step count, and strips every
        /// subscenario, so the progress figures still match the full scenario.
        /// </summary>
        private static Scenario GetStrippedScenario(Scenario nodeScenario)
        {
            Scenario result = new Scenario(nodeScenario.Address, nodeScenario.TimeStamp);
            result.NeedsToBePersisted = nodeScenario.NeedsToBePersisted;

            foreach (SubScenario subScenario in nodeScenario.SubScenarios)
            {
                SubScenario subScenarioStripped = GetStrippedSubScenario(subScenario);
                result.AddSubScenario(subScenarioStripped);
            }
            result.NumberOfProgressSteps = nodeScenario.NumberOfProgressSteps;
            return result;
        }

        /// <summary>
        /// For non-timestamp actions, keeps all synchronisation steps plus the last step, and
        /// records the real step count so stripped copies can still report it. For example, 10
        /// steps with syncs at 3 and 10 keeps two steps, with RealStepCount 10.
        /// </summary>
        public static SubScenario GetStrippedSubScenario(this SubScenario subScenario)
        {
            SubScenario result = new SubScenario(subScenario);

            // Timestamp updates keep every step, so nothing is lost for that action.
            if (subScenario.Action != SubScenarioAction.UpdateTimestamp)
            {
                if (subScenario.StepsCount > 0)
                {
                    // Restripping a stripped copy must keep the original count, not the reduced
                    // one.
                    if (!subScenario.IsStrippedScenario)
                    {
                        result.RealStepCount = subScenario.StepsCount;
                    }
                    else
                    {
                        result.RealStepCount = subScenario.RealStepCount;
                    }

                    // Always write synchronise steps.
                    // These are needed in some cases.
                    foreach (var step in subScenario.Steps)
                    {
                        if (step is ScenarioSynchronisationStep)
                        {
                            result.AddStep(step, true);
                        }
                    }

                    // In case the last step is not a synchronise step, add it.
                    if (!(subScenario.Steps.Last() is ScenarioSynchronisationStep))
                    {
                        result.AddStep(subScenario.Steps.Last(), true);
                    }
                }
            }
            else
            {
                foreach (var step in subScenario.Steps)
                {
                    result.AddStep(step, true);
                }
            }
            // Marks the result so it is neither written to file again nor treated as full content.
            result.IsStrippedScenario = true;
            return result;
        }

        /// <summary>
        /// Produces "&lt;type&gt;_&lt;nodeId&gt;_&lt;elementId&gt;.scenario". The address needs a
        /// Node parent so GetParentAddress can give the node id.
        /// </summary>
        public static string GetScenarioFilenameFromElement(this Address elementAddress)
        {
            // Identifier part of the filename. This identifies what type of element has configuration to apply.
            var elementFileIdentifier = GetElementFileIdentifier(elementAddress);
            // create the filename for the element scenario
            return string.Format("{0}_{1}_{2}.scenario", elementFileIdentifier, elementAddress.GetParentAddress(AddressType.NodeAddress).Id, elementAddress.Id);
        }

        /// <summary>
        /// Any type other than Node or L3Card maps to "Unknown", so such elements share a name
        /// prefix.
        /// </summary>
        public static string GetElementFileIdentifier(this Address elementAddress)
        {
            switch (elementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    return "Node";
                case AddressType.CardAddress:
                    return "L3Card";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// The filename parameter is not used. Each subscenario gets its own file named by owner
        /// and Guid.
        /// </summary>
        public static void WriteSubScenariosToFile(this Scenario theScenario, string filename)
        {
            var dt = theScenario.TimeStamp;

            foreach (SubScenario subScenario in theScenario.SubScenarios)
            {
                WriteSubScenarioToFile(subScenario);
            }
        }

        /// <summary>
        /// The name must match the pattern used by ReadSubScenarioFromFile and
        /// CleanupSubScenarioFilesForElement, which is
        /// "&lt;type&gt;_&lt;nodeId&gt;_&lt;elementId&gt;_&lt;guid&gt;.subscenario".
        /// </summary>
        public static void WriteSubScenarioToFile(this SubScenario subScenario)
        {
            Address elementAddress = subScenario.LoadOwnerAddress;

            // Identifier part of the filename. This identifies what type of element has configuration to apply.
            var elementFileIdentifier = GetElementFileIdentifier(elementAddress);

            // No need to write subscenario if it is stripped.
            if (!subScenario.IsStrippedScenario)
            {
                // create the filename
                string filenamePartial = string.Format("{0}_{1}_{2}_", elementFileIdentifier, elementAddress.GetParentAddress(AddressType.NodeAddress).Id, elementAddress.Id);
                string filename = Path.Combine(SubScenariosPath, filenamePartial + subScenario.Guid + ".subscenario");
                // The directory has to exist before the FileStream opens it.
                CheckAndCreateDirectory(SubScenariosPath);
                using (FileStream fileStream = new FileStream(filename, System.IO.FileMode.Create))
                {
                    Serializer.Serialize(fileStream, subScenario);
                }


                var logString = new StringBuilder();
                logString.AppendLine(string.Format("Subscenario: {0}", subScenario.ToString()));

                foreach (var scenarioStep in subScenario.Steps)
                {
                    logString.AppendLine(string.Format("    {0}", scenarioStep));
                }

                logString.AppendLine("");

                // The log text is built only after the write succeeds, so it is only set for
                // persisted subscenarios.
                subScenario.LogString = logString.ToString();
            }
        }

        private static void CheckAndCreateDirectory(string path)
        {
            var dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists)
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Stores the scenario with a result of OK.
        /// </summary>
        internal static void WriteToFile(this Scenario scenario, string filename)
        {
            WriteToFile(new KeyValuePair<Scenario, MethodResult>(scenario, MethodResult.OK), filename);
        }

        public static Scenario WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario(this KeyValuePair<Scenario, MethodResult> nodeScenario)
        {
            return WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario(nodeScenario.Key);
        }
        /// <summary>
        /// Full subscenarios are written to files before the stripped copy is made. The stripped
        /// copy then overwrites the scenario file under the element's name.
        /// </summary>
        public static Scenario WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario(this Scenario scenario)
        {
            scenario.WriteSubScenariosToFile(ScenarioExtensions.GetScenarioFilenameFromElement(scenario.Address));

            // Strip the content from all subscenarios supplied and keep only the synchronisation steps and the last step, which results in a nearly empty Scenario
            // for states which will not be filled with dynamic information. This empty scenario is more manageable for existing 
            // algorithms in states as, how to count steps etc., ..
            // In this way the statistics and scenario data is kept to be shown in debugger.
            Scenario strippedScenario = ScenarioExtensions.GetStrippedScenario(scenario);
            strippedScenario.WriteToFile(ScenarioExtensions.GetScenarioFilenameFromElement(strippedScenario.Address));

            return strippedScenario;
        }

        /// <summary>
        /// Throws if the file is missing, unlike the subscenario reader, which returns null.
        /// </summary>
        public static KeyValuePair<Scenario, MethodResult> ReadScenarioFromFile(this string fileName)
        {
            //Read the result back in a stripped state.
            KeyValuePair<Scenario, MethodResult> scenarioResult;

            using (FileStream fileStream = new FileStream(fileName, System.IO.FileMode.Open))
            {
                scenarioResult = Serializer.Deserialize<KeyValuePair<Scenario, MethodResult>>(fileStream);
            }
            return scenarioResult;
        }

        /// <summary>
        /// Read the subscenario file identified by guid. The subscenario content is made available by this method.
        /// </summary>
        /// <param name="guid">Guid identifying the subscenario to locate.</param>
        /// <returns>Null if not found, subscenario if found.</returns>
        public static SubScenario ReadSubScenarioFromFile(Guid guid, Address elementAddress)
        {
            // Uses the current SubScenariosPath as it stands when the call is made.
            string pathToUse = SubScenariosPath; 
            return ReadSubScenarioFromFile(guid, elementAddress, pathToUse);
        }

        /// <summary>
        /// Read the subscenario file identified by guid. The subscenario content is made available by this method.
        /// </summary>
        /// <param name="guid">Guid identifying the subscenario to locate.</param>
        /// <returns>Null if not found, subscenario if found.</returns>
        public static SubScenario ReadSubScenarioFromFile(Guid guid, Address elementAddress, string pathToUse)
        {
            // Identifier part of the filename. This identifies what type of element has configuration to apply.
            var elementFileIdentifier = GetElementFileIdentifier(elementAddress);

            // create the filename
            string filenamePartial = string.Format("{0}_{1}_{2}_", elementFileIdentifier, elementAddress.GetParentAddress(AddressType.NodeAddress).Id, elementAddress.Id);
            string filename = Path.Combine(pathToUse, filenamePartial + guid + ".subscenario");
            // Creates the directory even on a read, so a missing folder results in a null return
            // rather than an exception.
            CheckAndCreateDirectory(pathToUse);
            SubScenario subScenario;

            if (File.Exists(filename))
            {
                subScenario = ReadSubScenarioFromFile(filename);
                // The content read back is the full content, so the flag is cleared. This lets
                // stripping recount it and lets it be written again.
                subScenario.IsStrippedScenario = false;
                return subScenario;
            }
            return null;
        }

        private static SubScenario ReadSubScenarioFromFile(string fileName)
        {
            SubScenario subScenario;

            using (FileStream fileStream = new FileStream(fileName, System.IO.FileMode.Open))
            {
                subScenario = Serializer.Deserialize<SubScenario>(fileStream);
            }
            return subScenario;
        }

        public static void DeleteFile(this SubScenario subScenario)
        {
            // This name carries the same type/node/element prefix used when writing.
            Address elementAddress = subScenario.LoadOwnerAddress;
            string filenamePartial = string.Format("{0}_{1}_{2}_", GetElementFileIdentifier(elementAddress), elementAddress.GetParentAddress(AddressType.NodeAddress).Id, elementAddress.Id);
            string filename = Path.Combine(SubScenariosPath, filenamePartial + subScenario.Guid + ".subscenario");
            try
            {
                // Any failure, including a file that is missing or locked, is ignored.
                File.Delete(filename);
            }
            catch (Exception)
            { /* Nothing to do */ }
        }

        /// <summary>
        /// Remove the sync steps if nothing has been added and just the sync step remains.
        /// Remove empty subscenarios and subscenarios with only sync steps.
        /// </summary>
        /// <param name="scenario">Scenario to cleanup.</param>
        /// <param name="initialSteps">Steps in scenario before processing started.</param>
        public static void CleanUpScenarios(this Scenario scenario, int initialSteps)
        {
            // Sync steps are removed only when no non-sync step was added since processing began.
            // Empty and sync-only subscenarios are removed after that.
            if (scenario.StepsCountNonSyncSteps == initialSteps)
            {
                scenario.RemoveSyncSteps();
            }
            scenario.RemoveEmptySubScenarios();
            scenario.RemoveSubScenariosWithOnlySyncSteps();
        }

        /// <summary>
        /// Deletes .scenario and .subscenario files in both the working directory and
        /// SubScenariosPath. Errors are ignored for each call on its own.
        /// </summary>
        public static void CleanupOldFiles()
        {
            DeleteAllFilesWithExtension("scenario", ".");
            DeleteAllFilesWithExtension("scenario", SubScenariosPath);
            DeleteAllFilesWithExtension("subscenario", ".");
            DeleteAllFilesWithExtension("subscenario", SubScenariosPath);
        }

        /// <summary>
        /// Stops at the first file that fails to delete. Files after it in the same directory are
        /// left in place.
        /// </summary>
        public static void DeleteAllFilesWithExtension(string extension, string path = ".")
        {
            try
            {
                if (Directory.Exists(path))
                {
                    foreach (var file in Directory.GetFiles(path, "*." + extension))
                        File.Delete(file);
                }
            }
            catch (Exception)
            { /* Nothing to do */ }
        }

        /// <summary>
        /// The trailing "*" matches every Guid suffix for this element. If one deletion fails, the
        /// rest are skipped without any error.
        /// </summary>
        public static void CleanupSubScenarioFilesForElement(Address elementAddress)
        {
            try
            {
                if (Directory.Exists(SubScenariosPath))
                {

                    string elementFileIdentifier = GetElementFileIdentifier(elementAddress);

                    // create the filename
                    // We select all for this element, including guid filename part.
                    string pathToMatch = string.Format("{0}_{1}_{2}_*", elementFileIdentifier, elementAddress.GetParentAddress(AddressType.NodeAddress).Id, elementAddress.Id);
                    foreach (var file in Directory.GetFiles(SubScenariosPath, pathToMatch))
                    {
                        File.Delete(file);
                    }
                }

            }
            catch (Exception)
            { /* Nothing to do */ }
        }
    }
}
