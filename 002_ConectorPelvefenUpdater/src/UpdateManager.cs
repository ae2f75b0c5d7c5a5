/*
 * Compares the remote package.json version with the installed one and applies an update by
 * downloading and extracting ConectorPelvefen.zip, then starting a generated batch that copies it
 * over the install folder and restarts ConectorPelvefen.Manager.exe.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Schema.Params_Results;
using System;
using System.Diagnostics;
using System.IO;

namespace ConectorPelvefen.Updater
{
	internal class UpdateManager
	{
		private static readonly string _conectorPath = AssemblyHelper.Directory;

		public static bool ExistsUpdate()
		{
			var manager = new FileManager();
			Response<string> response = manager.DownloadFile("package.json");
			if (response.success)
			{
				string newVersion = manager.GetFileVersion(response.data);
				string versionOld = manager.GetFileVersion(Path.Combine(_conectorPath, "package.json"));
				Version.TryParse(newVersion, out Version versionNew);
				Version.TryParse(versionOld, out Version versionCurrent);
				EventLog.Write("Versión instalada: " + versionOld);
				EventLog.Write("Versión en el blob: " + newVersion);
				// An unparseable local version such as "0" counts as 0.0, so any valid remote
				// version wins, while an unparseable remote version gives false; 1.10.0 against
				// 1.2.0 compares numerically and gives true.
				return versionNew != null && versionNew > (versionCurrent ?? new Version());
			}
			return false;
		}

		public static void ApplyBatchUpdate(string arguments)
		{
			var manager = new FileManager();
			Response<string> response = manager.DownloadFile("ConectorPelvefen.zip");
			if (response.success)
			{
				EventLog.Write("Descompactando " + response.data);
				var pathConectorSource = manager.ExtractFile(response.data);

				EventLog.Write("Generando batch");
				var pathConectorManager = Path.Combine(_conectorPath, "ConectorPelvefen.Manager.exe");
				var pathBatch = manager.GenerateBatch(pathConectorSource, _conectorPath, pathConectorManager, arguments);
				// The batch is not awaited; its opening ping delay lets this process exit before
				// files are replaced.
				ExecuteBatch(pathBatch);

				try
				{
					EventLog.Write("Eliminando zip");
					File.Delete(response.data);
				}
				catch (Exception ex)
				{
					EventLog.Write("Ocurrio el siguiente error al eliminar los archivos: " + ex.Message);
				}
			}
		}

		internal static void ExecuteBatch(string pathBatch)
		{
			if (!File.Exists(pathBatch))
				return;
			// Disposing the Process object releases only its handle; the batch keeps running.
			using (Process proc = new Process())
			{
				proc.StartInfo.FileName = pathBatch;
				proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.Verb = "runas";
				proc.StartInfo.CreateNoWindow = true;
				proc.Start();
			}
			EventLog.Write("Se ejecuto el batch " + pathBatch + " con éxito");
		}
	}
}
