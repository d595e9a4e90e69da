/*
 * Reads a gzip-compressed log file from isolated storage line by line through a reader placed on
 * the base class's decompressing stream.
 */
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;

namespace SELRIZA.Logger
{
	internal class InputFile : LogFile
	{
		private readonly StreamReader _sr;

		public InputFile(IsolatedStorageFile storage, string path) : base(storage, path)
		{
			_sr = new StreamReader(compressionStream);
		}

		public override void Dispose()
		{
			_sr.Dispose();
			base.Dispose();
		}

		public string ReadLine()
		{
			return _sr.ReadLine();
		}

		public bool HasLines()
		{
			// Peek returns -1 once the decompressed data is used up, so this is false at end of
			// file.
			return _sr.Peek() >= 0;
		}

		protected override Stream GetStream(string path) => isoStorage.OpenFile(path, FileMode.Open, FileAccess.Read);
		
		protected override CompressionMode GetCompressMode() => CompressionMode.Decompress;
	}
}
