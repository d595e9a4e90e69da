/*
 * Writes a gzip-compressed log file in isolated storage, creating the file if needed so each write
 * starts from an empty file.
 */
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;

namespace SELRIZA.Logger
{
	internal class OutputFile : LogFile
	{
		private readonly StreamWriter _sw;

		public OutputFile(IsolatedStorageFile storage, string path) : base(storage, path)
		{
			_sw = new StreamWriter(compressionStream);
		}

		public override void Dispose()
		{
			_sw.Dispose();
			base.Dispose();
		}

		public void Write(string data)
		{
			_sw.Write(data);
			_sw.Flush();
		}

		public void WriteLine(string line)
		{
			_sw.WriteLine(line);
		}

		protected override Stream GetStream(string path)
		{
			if (!isoStorage.FileExists(path))
			{
				return isoStorage.CreateFile(path);
			}

			// Truncate empties an existing file, so old bytes are never mixed with the new
			// compressed data.
			return isoStorage.OpenFile(path, FileMode.Truncate, FileAccess.Write);
		}

		protected override CompressionMode GetCompressMode() => CompressionMode.Compress;
	}
}
