/*
 * Client-side proxy for the boot daemon service: each operation opens the connection, forwards the
 * call to the remote Client, and turns any exception into a WCFMethodResult error tagged with the
 * operation name instead of throwing. LastStatus is the only state the class keeps, and only a
 * successful PingStatus updates it. The endpoint address can be rewritten by
 * ChangeEndpointAddress, which the host/port constructors call right after base construction.
 * PingStatus uses CreateChannel/CloseChannel, while the other operations use
 * Connect/CloseConnection. Trace reports failure through its returned text rather than a
 * MethodResult.
 */
namespace BELROBEX
{
    using System;
    using System.Collections.Generic;
    using BELROBEX.CodeGeneration.HelperClasses;
    using BELROBEX.Common;

    public class WCFBootDaemonClient : WCFClient<IWCFBootDaemon>, IWCFBootDaemon, IWCFTracer, IWCFPingable, IWCFPingCallback
    {
        public WCFBootDaemonClient(string endpointName)
            : base(endpointName, true)
        {
            // LastStatus starts as Unknown so callers read a defined status before the first
            // successful PingStatus.
            this.LastStatus = new ServerStatus { Status = Status.Unknown };
        }

        public WCFBootDaemonClient(WCFBootDaemonClient client)
            : base(client)
        {
            this.LastStatus = new ServerStatus { Status = Status.Unknown };
        }

        public WCFBootDaemonClient(string host, int port)
            : base((string)null, true)
        {
            this.LastStatus = new ServerStatus { Status = Status.Unknown };

            // Any error recorded while rewriting the address stays in this local result; the
            // constructor still completes.
            var result = MethodResult.OK;
            this.ChangeEndpointAddress(host, port, ref result);
        }

        public WCFBootDaemonClient(string endpointName, string host, int port)
            : base(endpointName, true)
        {
            this.LastStatus = new ServerStatus { Status = Status.Unknown };

            var result = MethodResult.OK;
            this.ChangeEndpointAddress(host, port, ref result);
        }

        ~WCFBootDaemonClient()
        {
            // do cleanup here
            this.Dispose(false);
        }

        public ServerStatus LastStatus { get; set; }

        /// <summary>
        /// Rebuilds the endpoint from the current EndpointAddressUri, keeping its scheme and path
        /// and replacing only host and port, then opens a new channel on it.
        /// </summary>
        public void ChangeEndpointAddress(string ipAddress, int port, ref MethodResult result)
        {
            // The old channel is closed first so that CreateChannel below binds to the new address
            // rather than the previous one.
            this.CloseChannel();

            try
            {
                var uri = this.EndpointAddressUri;
                // A null or empty address keeps the current host, so a caller can change just the
                // port.
                if ((string.IsNullOrEmpty(ipAddress)))
                {
                    ipAddress = uri.Host;
                }

                // Only negative ports fall back to the current port; 0 is kept as given.
                if (port < 0)
                {
                    port = uri.Port;
                }

                this.MyEndpointAddress = new System.ServiceModel.EndpointAddress(uri.Scheme + "://" + ipAddress + ":" + port + uri.AbsolutePath);

                this.CreateChannel();
            }
            catch (Exception e)
            {
                this.CloseChannel();
                // result is passed by ref, so the error is added to whatever the caller's result
                // already holds.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "ChangeEndpointAddress", e.ToString()));
            }
        }

        /// <summary>
        /// Pings the WCFServer. Get State of server.
        /// </summary>
        public ServerStatus PingStatus(out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.CreateChannel();

                // The remote call overwrites result through its out parameter, and LastStatus is
                // updated only when that call returns normally.
                this.LastStatus = this.Client.PingStatus(out result);
                return this.LastStatus;
            }
            catch (Exception e)
            {
                this.CloseChannel();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "PingStatus", e.ToString()));
                // On failure the caller gets a fresh Unreachable status, but LastStatus keeps its
                // last successful value.
                return new ServerStatus { Status = Status.Unreachable };
            }
        }

        public void Restart(int daemonId, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                this.Client.Restart(daemonId, out result);
            }
            catch (Exception e)
            {
                // The connection is closed after a failure so the next call's Connect starts from
                // a fresh state; the same pattern repeats in the operations below.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "Restart", e.ToString()));
            }
        }

        public void StartServices(int daemonId, DbSettings databaseSettings, IDictionary<int, int> overrideProcessDaemons,
                                  List<EndPoint> extraPoints, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                this.Client.StartServices(daemonId, databaseSettings, overrideProcessDaemons, extraPoints, out result);

            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "StartServices", e.ToString()));
            }
        }

        public void StopServices(out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                this.Client.StopServices(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "StopServices", e.ToString()));
            }
        }

        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                this.Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "SwitchServer", e.ToString()));
            }
        }

        public List<string> GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                return this.Client.GetGeneratedGenericDeviceFilesToUpdate(genericDeviceFileLocation, fileHashes, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "GetGeneratedGenericDeviceFilesToUpdate", e.ToString()));
            }

            // Reached only after an exception, so null here means the remote call failed and
            // result carries the error.
            return null;
        }

        public void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                this.Connect();
                this.Client.SaveGeneratedGenericDeviceFiles(generatedGenericDeviceFiles, copyToModulesFolder, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, "SaveGeneratedGenericDeviceFiles", e.ToString()));
            }
        }

        public string Trace(string tracer, string parameters)
        {
            try
            {
                this.Connect();
                return this.Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                this.CloseConnection();
                // No MethodResult exists here, so a failed connection or call is reported as this
                // fixed text in place of the trace.
                return "Exception while connecting to server!";
            }
        }
    }
}
