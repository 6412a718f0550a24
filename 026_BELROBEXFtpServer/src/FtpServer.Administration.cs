/*
 * Overrides the administrative operations of the server's base class: checking firmware archive
 * signatures with an external signer process, health pings, stopping and tracing.
 * CheckFirmwareSignature turns each load name into a zip path in the firmware directory and
 * rejects names that resolve outside it, using IsInsideFolder. It then runs the signer and maps
 * the signer's output to error codes. Ping reports the errors the constructor recorded, and
 * whether the constructor reached the point where it sets the started event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BELROBEX.Common;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace BELROBEX.FtpServer
{
    public partial class FtpServer
    {
        /// <summary>
        /// Adds one error code for each archive that fails, so a result with no added codes means
        /// every archive verified. An exception at any point ends the loop and adds
        /// failedToCheckSignature.
        /// </summary>
        public override void CheckFirmwareSignature(List<string> loadNames, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "CheckFirmwareSignature({0})", loadNames.Count);
            Stopwatch spWatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            try
            {
                foreach (string loadName in loadNames)
                {
                    // With the default firmware directory, load name "abc" gives
                    // "C:\FtpRoot\Firmware\abc.zip". A name such as "..\x" resolves to
                    // "C:\FtpRoot\x.zip" and is rejected below.
                    string firmwareFile = settings.FtpRootFirmwareDirectory + @"\" + loadName + ".zip";
                    // Quotes are stripped before the check in the same way as for the signer
                    // argument, so the check and the process see the same path. Path.GetFullPath
                    // may throw on an invalid name, and the outer catch handles that.
                    if (!IsInsideFolder(settings.FtpRootFirmwareDirectory, firmwareFile.Replace("\"", String.Empty)))
                    {
                        Logging.Write(KnownTracer.FtpServer, TracingLevel.Warning, "Firmware file is not inside the firmware directory: {0}", loadName);
                        result.AddErrorCode(new FTPMethodResult(FTPErrorCode.firmwareIncorrectSignature));
                        continue;
                    }

                    using (System.Diagnostics.Process process = new Process())
                    {
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.FileName = "otnsigner-1.0.0.exe"; //set the file name.
                        // Wrapping the path in quotes keeps a path that contains spaces as one
                        // argument. Any quotes inside it were removed first, so the argument
                        // cannot be split.
                        process.StartInfo.Arguments = "\"" + firmwareFile.Replace("\"", String.Empty) + "\""; //set the arguments.
                        process.StartInfo.RedirectStandardOutput = true;
                        process.StartInfo.RedirectStandardError = true;
                        process.StartInfo.StandardOutputEncoding = Encoding.ASCII;
                        process.StartInfo.StandardErrorEncoding = Encoding.ASCII;
                        Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Start process : {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments);
                        process.Start(); //start the process.
                        process.BeginErrorReadLine();
                        // All standard output is read before waiting, so the child cannot block on
                        // a full output pipe. The wait then allows up to 10 seconds more, and the
                        // exit code is not examined.
                        using (StreamReader procout = process.StandardOutput)
                        {
                            //get the output in a string.
                            string output = procout.ReadToEnd();

                            process.WaitForExit(10000);
                            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "{0} {1} output : {2}", process.StartInfo.FileName, process.StartInfo.Arguments, output.Trim());

                            // Only output containing "Jar verified" counts as success. Output
                            // containing "No .SF file" is reported as unsigned, and anything else,
                            // including empty output, as an incorrect signature.
                            if (String.IsNullOrWhiteSpace(output) || !output.Contains("Jar verified"))
                            {
                                if (output.Contains("No .SF file"))
                                {
                                    result.AddErrorCode(new FTPMethodResult(FTPErrorCode.firmwareNotSigned));
                                }
                                else
                                {
                                    result.AddErrorCode(new FTPMethodResult(FTPErrorCode.firmwareIncorrectSignature));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Exception {0}", e.ToString());
                result.AddErrorCode(new FTPMethodResult(FTPErrorCode.failedToCheckSignature));
            }

            spWatch.Stop();
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "CheckFirmwareSignature finished : result = {0} (time in method: {1})", result, spWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The base folder is given exactly one trailing backslash before the comparison, so
        /// "C:\FtpRoot\Firmware" does not match a sibling path such as
        /// "C:\FtpRoot\FirmwareOld\a.zip". The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string basePath = Path.GetFullPath((baseFolder ?? String.Empty).TrimEnd('\\', '/') + @"\");
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the startup errors under lck, because the constructor's helpers add to the same
        /// list. It then tests the started event without waiting. A result with no codes means
        /// construction completed and recorded nothing.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();

            try
            {
                lock (lck)
                    foreach (var error in startupErrors)
                        result.AddErrorCode(error);

                if (!started.WaitOne(0))
                    result.AddErrorCode(new FTPMethodResult(FTPErrorCode.ftpServerNotFullyStarted));
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new FTPMethodResult(FTPErrorCode.unknownException, exception.ToString()));
            }

            Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Ping FTPServer ({0}): result is {1}", guid, result);
        }

        /// <summary>
        /// Application.Exit asks the Windows Forms message loops to close and then returns. The OK
        /// result therefore does not mean the process has already ended.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            Application.Exit();
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new FTPMethodResult(FTPErrorCode.unknownException, "This method has not been implemented yet."));
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new FTPMethodResult(FTPErrorCode.unknownException, "This method has not been implemented yet."));
            return String.Empty;
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
        }

        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            Stopwatch spWatch = System.Diagnostics.Stopwatch.StartNew();


            string result = "";
            try
            {
                // The parameter named tracer hides the field, so this.tracer is required here. If
                // the call throws, the exception text becomes the return value instead of
                // propagating.
                result = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception exception)
            {
                result = exception.ToString();
            }

            spWatch.Stop();
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Trace() -> {0}. Time = {1}", result, spWatch.ElapsedMilliseconds);

            return result;
        }
    }
}
