/*
 * Opens a storage stream for a path and wraps it in a GZipStream, with subclasses choosing how the
 * file is opened and whether data is compressed or decompressed. Readers and writers in subclasses
 * sit on compressionStream, so all their text passes through gzip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;

namespace SELRIZA.Logger
{
    internal abstract class LogFile : IDisposable
    {
        protected readonly IsolatedStorageFile isoStorage;
        private readonly Stream stream;
        protected readonly Stream compressionStream;
        public long Length => stream.Length;

        public LogFile(IsolatedStorageFile storage, string path)
        {
            // Set before GetStream runs because the subclass overrides of GetStream use
            // isoStorage.
            isoStorage = storage;
            stream = GetStream(path);
            compressionStream = new GZipStream(stream, GetCompressMode());
        }

        public virtual void Dispose()
        {
            // The gzip stream is closed first so its trailing data reaches the file before the
            // underlying stream closes.
            compressionStream.Dispose();
            stream.Dispose();
        }

        protected abstract Stream GetStream(string path);
        protected abstract CompressionMode GetCompressMode();
    }
}
