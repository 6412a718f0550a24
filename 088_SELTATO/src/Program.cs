/*
 * Starts an FTP server as a console process: it registers handlers that log unhandled exceptions
 * and console control events, pins the process to the first processor, wraps the server in a
 * service host and opens it. After opening, any startup errors the server holds are printed under
 * a banner; otherwise the startup time is logged. The main thread then runs a message loop. The
 * process exits with code -1 from the control-event handler, or with code 0 once that loop
 * returns.
 */
using System;
using System.Diagnostics;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.FtpServer;

namespace SELTATO
{
  class Program
  {
    [System.STAThread]
    public static void Main(string[] args)
    {
      // Registered first so that failures anywhere in the rest of startup are logged.
      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

      // Times initialization, affinity setup and host opening, but the result is reported only
      // when startup produced no errors.
      var iStopwatch = Stopwatch.StartNew();

      AppCommon.Initialize(true);

      var iController = new ConsoleCtrl();
      iController.ControlEvent += InputHandler;

      SetProcessorAffinity();

      Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Starting FTP server");

      BELROBEX.FtpServer.FtpServer iFTPServer = new FtpServer();

      var iHost = BELROBEX.ServiceHostHelper.Create(iFTPServer);
      iHost.Open();

      var iErrors = iFTPServer.StartupErrors;

      if (iErrors != null && iErrors.Count > 0)
      {
        // The current colors are saved so the banner can be drawn red on black and the old colors
        // restored before the error details.
        var iForegroundColor = Console.ForegroundColor;
        var iBackgroundColor = Console.BackgroundColor;

        Console.WriteLine("");
        Console.WriteLine("");

        Console.ForegroundColor = ConsoleColor.Red;
        Console.BackgroundColor = ConsoleColor.Black;

        Console.WriteLine("  _   _   _____ ____  ____   ___  ____    _   _ ");
        Console.WriteLine(" | | | | | ____|  _ \\|  _ \\ / _ \\|  _ \\  | | | |");
        Console.WriteLine(" | | | | |  _| | |_) | |_) | | | | |_) | | | | |");
        Console.WriteLine(" |_| |_| | |___|  _ <|  _ <| |_| |  _ <  |_| |_|");
        Console.WriteLine(" (_) (_) |_____|_| \\_\\_| \\_\\\\___/|_| \\_\\ (_) (_)");

        Console.WriteLine("");
        Console.WriteLine(" --------  FAILED TO START FTP SERVER  --------");
        Console.WriteLine("");

        Console.ForegroundColor = iForegroundColor;
        Console.BackgroundColor = iBackgroundColor;

        Console.WriteLine("");
        // A count of 1 prints "1 error occurred", and a count of 3 prints "3 errors occurred".
        Console.WriteLine("{0} error{1} occurred during startup:", iErrors.Count, (iErrors.Count > 1) ? "s" : "");
        Console.WriteLine("");

        var iIndex = 1;
        foreach (var iItem in iErrors)
        {
          Console.WriteLine("-----------------------------");
          Console.WriteLine("Error {0}:", iIndex);
          Console.WriteLine();
          Console.WriteLine(iItem.ToString());

          iIndex++;
        }
      }
      else
      {
        iStopwatch.Stop();
        Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "FTP Server started in {0}ms.", iStopwatch.ElapsedMilliseconds);
      }

      // Blocks the main thread in a message loop with no form, so the log, flush and exit below
      // run only after the loop returns.
      System.Windows.Forms.Application.Run();
      Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "FTP Server stopped.");
      Logging.Flush();
      Environment.Exit(0);
    }

    private static void SetProcessorAffinity()
    {
      try
      {
        Process iCurrentProcess = Process.GetCurrentProcess();

        long iCurrentMask = (long)iCurrentProcess.ProcessorAffinity;
        // Keeps only bit 0 of the existing mask, so a mask of 0x0F becomes 0x01 and the process
        // runs only on the first processor.
        iCurrentMask &= 0x01;
        iCurrentProcess.ProcessorAffinity = (IntPtr)iCurrentMask;

        // set main thread to correct processor as well(NOT REQUIRED)
        ProcessThread iMainThread = iCurrentProcess.Threads[0];
        // Set to 0x01 directly, not derived from the mask, and applied to the first thread in the
        // process's thread list.
        iCurrentMask = 0x01;
        iMainThread.ProcessorAffinity = (IntPtr)iCurrentMask;
      }
      catch (Exception ex)
      {
        // Affinity is best effort: any exception is logged and startup continues.
        Logging.Write(KnownTracer.FtpServer, TracingLevel.Error, "General exception setting processor affinity: {0}", ex.ToString());
      }
    }

    public static void InputHandler(BELROBEX.Common.ConsoleCtrl.ConsoleEvent consoleEvent)
    {
      Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "FTP Server stopped with Event: {0}", consoleEvent);

      // Flushed before exiting so the stop message reaches the log.
      Logging.Flush();
      Environment.Exit(-1);
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // Only logs and flushes; this handler does not end the process itself.
      Logging.Write(KnownTracer.FtpServer, TracingLevel.Error, "Unhandled exception : {0} {1}", (e.ExceptionObject as Exception).Message, (e.ExceptionObject as Exception).StackTrace);
      Logging.Flush();
    }
  }
}
