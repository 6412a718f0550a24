/*
 * Rewinds a MemoryStream and reads it all as text. Disposing the reader also closes the stream, so
 * it cannot be used afterwards.
 */
namespace DevExpress.Diagram.Core.Native {
    using System.IO;

	static class StreamExtensions {
		public static string GetString(this System.IO.MemoryStream memoryStream) {
			memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
			using (var reader = new System.IO.StreamReader(memoryStream)) {
				return reader.ReadToEnd();
			}
		}
	}
}
