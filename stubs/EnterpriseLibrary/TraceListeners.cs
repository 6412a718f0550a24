// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners: the base of the programs' own
// listeners and the rolling flat file listener that writes formatted entries to a file.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    /// <summary>
    /// Base of listeners named by type in the configuration. A LogEntry is written as one line, through the
    /// Formatter when there is one.
    /// </summary>
    public abstract class CustomTraceListener : TraceListener
    {
        public ILogFormatter Formatter { get; set; }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data) =>
            WriteLine(data is LogEntry entry && Formatter != null ? Formatter.Format(entry) : data?.ToString());
    }

    /// <summary>
    /// Appends each entry to a file; a relative path is taken from the program's folder, and backslashes work
    /// as folder separators. When the file would grow past rollSizeKB (0: never) it is renamed to
    /// name.yyyy-MM-dd.ext (name.yyyy-MM-dd.N.ext when taken) and a new one is started; only the newest
    /// maxArchivedFiles archives are kept (0: all). Without a formatter a TextFormatter is used.
    /// </summary>
    public class RollingFlatFileTraceListener : CustomTraceListener
    {
        private static readonly Encoding FileEncoding = new UTF8Encoding(false);
        private readonly object locker = new object();
        private readonly long rollSize;
        private readonly int maxArchivedFiles;
        private StreamWriter writer;
        private long size;
        private bool closed;

        public RollingFlatFileTraceListener(string fileName, ILogFormatter formatter = null, int rollSizeKB = 0, int maxArchivedFiles = 0)
        {
            string path = Environment.ExpandEnvironmentVariables(fileName).Replace('\\', Path.DirectorySeparatorChar);
            FileName = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            Formatter = formatter ?? new TextFormatter();
            rollSize = rollSizeKB * 1024L;
            this.maxArchivedFiles = maxArchivedFiles;
        }

        public string FileName { get; }

        /// <summary>Writing, rolling and flushing take the listener's own lock.</summary>
        public override bool IsThreadSafe => true;

        public override void Write(string message) => Append(message);

        public override void WriteLine(string message) => Append(message + Environment.NewLine);

        public override void Flush()
        {
            lock (locker)
            {
                writer?.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (locker)
            {
                closed = true;
                writer?.Dispose();
                writer = null;
            }
            base.Dispose(disposing);
        }

        private void Append(string text)
        {
            lock (locker)
            {
                if (closed)
                {
                    return;
                }
                int bytes = FileEncoding.GetByteCount(text);
                if (writer == null)
                {
                    Open();
                }
                if (rollSize > 0 && size > 0 && size + bytes > rollSize)
                {
                    Roll();
                }
                writer.Write(text);
                size += bytes;
            }
        }

        private void Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            FileStream stream = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            size = stream.Length;
            writer = new StreamWriter(stream, FileEncoding);
        }

        /// <summary>A file that cannot be renamed or deleted now is left as it is and written on.</summary>
        private void Roll()
        {
            writer.Dispose();
            writer = null;
            string folder = Path.GetDirectoryName(FileName);
            string name = Path.GetFileNameWithoutExtension(FileName);
            string extension = Path.GetExtension(FileName);
            string stamp = "." + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            try
            {
                string archive = Path.Combine(folder, name + stamp + extension);
                for (int number = 1; File.Exists(archive); number++)
                {
                    archive = Path.Combine(folder, name + stamp + "." + number + extension);
                }
                File.Move(FileName, archive);
                Regex archiveName = new Regex("^" + Regex.Escape(name) + @"\.\d{4}-\d{2}-\d{2}(\.\d+)?" + Regex.Escape(extension) + "$");
                var old = Directory.GetFiles(folder).Where(path => archiveName.IsMatch(Path.GetFileName(path)))
                    .OrderByDescending(File.GetLastWriteTimeUtc).ThenByDescending(path => path.Length).ThenByDescending(path => path, StringComparer.Ordinal)
                    .Skip(maxArchivedFiles > 0 ? maxArchivedFiles : int.MaxValue);
                foreach (string path in old)
                {
                    File.Delete(path);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
            Open();
        }
    }
}
