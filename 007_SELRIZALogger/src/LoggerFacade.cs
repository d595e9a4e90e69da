/*
 * Builds log records for the app and hands them to Logger under one fixed file name. Log and
 * LogException fill a LogItem with the local time, the type name, and the calling class and line,
 * then serialize it to JSON. Reading and removal go through Logger, using the path from
 * GetFileName.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SELRIZA.Core;
using SELRIZA.Logger.Models;

namespace SELRIZA.Logger
{
	public enum LogType
	{
		Info,
		Debug,
		Error,
		DebugError
	}

	/// <summary>
	/// Use this static class to add log messages.
	/// </summary>
	public static class LoggerFacade
	{
		private const string FileName = "selriza.log.gz";

		private static void Info(string data) => Logger.Write(FileName, "INFO " + Time + " " + data + "\n");

		private static void Error(string data) => Logger.Write(FileName, "ERR  " + Time + " " + data + "\n");

		/// <summary>
		/// "G" gives the current culture's general date with long time, for the local clock.
		/// </summary>
		private static string Time => DateTime.Now.ToString("G");

		private static string GetLocation(string country, string region)
		{
			string location = country;
			if (!string.IsNullOrEmpty(region))
			{
				// For example, country "A" and region "B" give "A - B"; a null or empty region
				// leaves just "A".
				location += " - " + region;
			}
			return location;
		}

		private static string NameOfCallingClass
		{
			get
			{
				// Frame 0 is this getter and frame 1 is Log or LogException, so the search starts
				// at their caller. Frames from mscorlib.dll are skipped, and a method with no
				// declaring type gives its own name.
				int i = 2;
				Type type;

				do
				{
					MethodBase method = new StackFrame(i, false).GetMethod();
					type = method.DeclaringType;

					if (type == null)
					{
						return method.Name;
					}

					++i;
				} while (type.Module.Name.Equals("mscorlib.dll", StringComparison.OrdinalIgnoreCase));

				return type.FullName;
			}
		}

		public static void Log(string data, LogType logType = LogType.Info, [CallerLineNumber] int callerLineNumber = 0)
		{
			var contract = new LogItem()
			{
				Date = Time,
				LogType = Enum.GetName(typeof(LogType), logType),
				EntityOrScreen = $"{NameOfCallingClass} line {callerLineNumber}",
				Data = data
			};

			Logger.Write(FileName, JsonConvert.SerializeObject(contract));
		}

		public static void LogException(string data, Exception exception, [CallerLineNumber] int callerLineNumber = 0)
		{
			var contract = new LogItem()
			{
				Date = Time,
				LogType = Enum.GetName(typeof(LogType), LogType.Error),
				EntityOrScreen = $"{NameOfCallingClass} line {callerLineNumber}",
				Data = $"{data} Error message: {exception.Message}{(exception.StackTrace != null ? " Stack trace: " + exception.StackTrace : "")}"
			};

			Logger.Write(FileName, JsonConvert.SerializeObject(contract));
		}

		public static void RemoveLog(string fileName)
		{
			try
			{
				Logger.Remove(fileName);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				throw;
			}
		}

		public static string GetFileName()
		{
			return StorageHelper.Root + "\\" + FileName;
		}

		public static async Task<string> ReadLogsAsync()
		{
			return await Logger.ReadAsStringAsync(GetFileName()).ConfigureAwait(false) ?? "";
		}
	}
}
