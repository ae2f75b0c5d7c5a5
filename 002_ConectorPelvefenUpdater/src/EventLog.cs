/*
 * Writes timestamped lines to Updater/EventLog.txt under the assembly directory; the static
 * constructor deletes any previous log on first use, so each run starts a new file.
 */
using Britevex.Diagnostic.Common;
using System;
using System.IO;

namespace ConectorPelvefen.Updater
{
	internal class EventLog : IDisposable
	{
		private static StreamWriter _logWriter;

		static EventLog()
		{
			var pathFile = Path.Combine(AssemblyHelper.Directory, "Updater", "EventLog.txt");
			if (File.Exists(pathFile))
				File.Delete(pathFile);
			Directory.CreateDirectory(Path.GetDirectoryName(pathFile));
			_logWriter = new StreamWriter(pathFile);
		}

		public static void Write(string message)
		{
			_logWriter.WriteLine($"{DateTime.Now:dd/MM/yyyy HH:mm:ss}: {message}");
			// Flushing after every line keeps entries on disk even if the process ends without
			// Dispose.
			_logWriter.Flush();
		}

		public void Dispose()
		{
			_logWriter.Close();
			_logWriter?.Dispose();
		}
	}
}
