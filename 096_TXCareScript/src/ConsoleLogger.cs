/*
 * Mirrors all console output: construction swaps Console.Out for this writer, and each write is
 * echoed to the saved original writer and also collected in a buffer. When a line ends, the whole
 * line goes to the application tracer at Information level and the buffer is emptied. Optional
 * timestamps mark only the start of each line. Disposing puts the original writer back.
 */
using System;
using System.IO;
using System.Text;

namespace TXCare_Script
{
    public class ConsoleLogger : StringWriter
    {
        public TextWriter OriginalStdOut { get; }

        private readonly StringBuilder buffer = new StringBuilder();

        public bool TimestampConsoleLoggings { get; set; }

        public ConsoleLogger()
        {
            OriginalStdOut = Console.Out;
            // The original writer must be captured first; echoing goes to it, not to Console.Out,
            // so output does not loop back into this writer.
            Console.SetOut(this);
        }

        public override void Write(string value)
        {
            lock (buffer)
            {
                // An empty buffer means a new line is starting, so the timestamp appears once per
                // line rather than on every fragment.
                if (TimestampConsoleLoggings && buffer.Length == 0)
                {
                    OriginalStdOut.Write($"{DateTime.Now}: ");
                }

                OriginalStdOut.Write(value);

                buffer.Append(value);
            }

            
        }

        public override void Write(char value)
        {
            Write(value.ToString());
        }

        public override void Write(char[] buffer, int index, int count)
        {
            Write(new string(buffer, index, count));
        }

        public override void WriteLine()
        {
            WriteLine(string.Empty);
        }

        public override void WriteLine(string value)
        {
           
            lock (buffer)
            {
                if (TimestampConsoleLoggings && buffer.Length == 0)
                {
                    OriginalStdOut.WriteLine($"{DateTime.Now}: {value}");
                }
                else
                {
                    OriginalStdOut.WriteLine(value);
                }

                // The traced text joins earlier Write fragments with the final piece; for example,
                // Write("a") then WriteLine("b") traces "ab".
                BELROBEX.Common.Logging.Write(
                    BELROBEX.Common.KnownTracer.Application,
                    BELROBEX.Common.TracingLevel.Information,
                    buffer + value);

                buffer.Clear();
            }
        }

        public bool IsDisposed { get; protected set; }
        protected override void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls harmless, so Console.Out is restored only
            // once.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // restore original std out
                    Console.SetOut(OriginalStdOut);
                   
                }

               base.Dispose(disposing);
                IsDisposed = true;
            }
        }
        public new void Dispose()
        {
            Dispose(true);
        }
    }

}
