/*
 * Appends records to a gzip log in isolated storage and reads them back as LogItem objects. Write
 * queues each record per file name, then takes one process-wide semaphore and drains that queue
 * through WriteData. WriteData rewrites the whole file: it copies the old lines into a .tmp file,
 * appends the new record, then deletes the log and renames the temp file in its place. A first
 * write goes straight to the log file.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SELRIZA.Core;
using SELRIZA.Logger.Models;

namespace SELRIZA.Logger
{
	internal class Logger : IDisposable
	{
		private static readonly SemaphoreSlim LoggingSemaphore = new(1, 1);
		private static readonly ConcurrentDictionary<string, ConcurrentQueue<string>> DataQueues = new();
		private const int MaxLength = 2097152;
		private readonly string FileName;
		private readonly IsolatedStorageFile isoStorage;

		private Logger(string path)
		{
			FileName = path;
			isoStorage = StorageHelper.GetStore();
			isoStorage.CreateDirectory(StorageHelper.Root);
		}

		public async Task WriteData(string data)
		{
			string logFileName = StorageHelper.Root + "\\" + FileName;
			string tmpFileName = logFileName + ".tmp";
			bool logExists = isoStorage.FileExists(logFileName);
			string outFileName = logExists ? tmpFileName : logFileName;

			await Task.Run(() =>
			{
				try
				{
					using (OutputFile outputFile = new(isoStorage, outFileName))
					{
						if (logExists)
						{
							using InputFile inputFile = new(isoStorage, logFileName);
							// When the compressed file is longer than MaxLength, old lines at the
							// start are skipped until their characters plus one per newline reach
							// the new record's length. For example, a 120-character record with
							// old lines of 50 and 80 characters drops both (51, then 132).
							if (inputFile.Length > MaxLength)
							{
								int deleteLength = 0;

								while (deleteLength < data.Length)
								{
									string oldLine = inputFile.ReadLine();
									deleteLength += (oldLine.Length + 1); // Envelope bytes of the \n
								}
							}

							// WriteLine also ends the previous last record, which was written
							// without a trailing newline.
							while (inputFile.HasLines())
							{
								outputFile.WriteLine(inputFile.ReadLine());
							}
						}

						outputFile.Write(data);
					}

					if (!logExists)
					{
						return;
					}

					// The old log is deleted first so its name is free for MoveFile.
					isoStorage.DeleteFile(logFileName);
					isoStorage.MoveFile(tmpFileName, logFileName);
				}
				catch (Exception ex)
				{
					// Errors are only printed to the console, so a failed write does not reach the
					// caller.
					Console.WriteLine(ex);
				}
			});
		}

		private IsolatedStorageFile GetStorage()
		{
			return IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
		}

		public void Dispose()
		{
			isoStorage.Dispose();
		}

		/// <summary>
		/// Callers cannot await this. One writer at a time drains the file's queue, including
		/// records other callers added to it while it held the semaphore.
		/// </summary>
		public static async void Write(string fileName, string data)
		{
			if (!PreferencesSettings.Current.IsLoggingEnabled)
				return;

			ConcurrentQueue<string> dataQueue = DataQueues.GetOrAdd(fileName, _ => new ConcurrentQueue<string>());
			dataQueue.Enqueue(data);

			// A caller that finds the semaphore held still leaves its record queued; if the
			// holder's loop writes it, this caller's loop finds the queue empty and ends at once.
			await LoggingSemaphore.WaitAsync();
			try
			{
				using Logger logger = new(fileName);
				while (dataQueue.TryDequeue(out string logRecord))
				{
					await logger.WriteData(logRecord);
				}
			}
			finally
			{
				_ = LoggingSemaphore.Release();
			}
		}

		public static async Task<List<LogItem>> ReadAsync(string logFileName)
		{
			List<string> lines = new();

			try
			{
				using (IsolatedStorageFile isolatedStorageFile = StorageHelper.GetStore())
				{
					using IsolatedStorageFileStream logStream = isolatedStorageFile.OpenFile(logFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
					using GZipStream gzipStream = new(logStream, CompressionMode.Decompress);
					using StreamReader reader = new(gzipStream);
					while (!reader.EndOfStream)
					{
						lines.Add(await reader.ReadLineAsync());
					}
				}

				// Each stored line is parsed on its own as one LogItem JSON object.
				return lines.Select(JsonConvert.DeserializeObject<LogItem>).ToList();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				throw;
			}
		}

		public static void Remove(string logFileName)
		{
			try
			{
				using IsolatedStorageFile isolatedStorageFile = StorageHelper.GetStore();
				isolatedStorageFile.DeleteFile(logFileName);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				throw;
			}
		}

		public static async Task<string> ReadAsStringAsync(string logFileName)
		{
			List<LogItem> logs = await ReadAsync(logFileName).ConfigureAwait(false);
			return JsonConvert.SerializeObject(logs);
		}
	}
}
