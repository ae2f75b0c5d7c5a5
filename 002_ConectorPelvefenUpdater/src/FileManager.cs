/*
 * Fetches update files from blob storage into the Updater folder, accepts each only after a remote
 * hash service approves its MD5, reads package versions, unzips packages and writes the batch
 * script that installs them. Failures are logged instead of thrown, so callers see them as an
 * unsuccessful response or an empty path.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ConectorPelvefen.Updater
{
	internal class FileManager
	{
		private readonly string _path = Path.Combine(AssemblyHelper.Directory, "Updater");

		internal Response<string> DownloadFile(string file)
		{
			var storage = new BlobStorageUtil();
			// Up to three attempts: a rejected hash deletes the file and waits 3000 ms, and an
			// exception also uses up an attempt.
			var n = 0;
			var increment = 3;
			var result = new Response<string> { success = false };
			int miliseconds = 3000;
			var url = ConfigUtil.Get("RemotePathConector");
			string path = Path.Combine(_path, file);

			while (n < increment)
			{
				try
				{
					// A file left from an earlier run is not downloaded again but is still
					// hash-checked.
					if (!File.Exists(path))
					{
						EventLog.Write("Comenzando la descarga de " + file);
						storage.DownloadUWithURL($"{url}/{file}", path);
						EventLog.Write("Fin de la descarga de " + file);
					}

					EventLog.Write("Comparando los hash");
					// BlobStorage joins the OtrosProductosBlobFolder setting with the last segment
					// of the remote URL, e.g. a/b/c gives folder/c.
					var param = new GetCompareHashParam()
					{
						FileName = Path.GetFileName(path),
						Hash = path.GetMD5FileHash(),
						BlobStorage = $"{ConfigUtil.Get("OtrosProductosBlobFolder")}/{url.Substring(url.LastIndexOf("/") + 1, url.Length - (url.LastIndexOf("/") + 1))}"
					};
					var message = ServiceHelper.CallRestService(new CallServiceParams
					{
						AuthorizationHeader = string.Empty,
						Format = Format.JSON,
						Parameters = new object[] { param },
						RequestUri = new Uri(ConfigUtil.Get("CompareHash")),
						RestMethod = RestMethod.POST,
						TransactionKey = Guid.NewGuid()
					});
					// The service replies with a JSON boolean; true ends the loop with the local
					// path as data.
					result.success = JsonConvert.DeserializeObject<bool>(message);
					if (result.success)
					{
						result.data = path;
						break;
					}
					else if (n < increment)
					{
						File.Delete(path);
						EventLog.Write("Ocurrio un error al comparar los hash");
						System.Threading.Thread.Sleep(miliseconds);//es necesario agregar un tiempo de espera antes de descargar y comparar nuevamente
					}
				}
				catch (Exception ex)
				{
					EventLog.Write("Ocurrio un error al descargar el archivo " + path + ": " + ex.Message);
				}
				n++;
			}
			return result;
		}

		internal string GetFileVersion(string path)
		{
			// Stays "0" when the file is missing; otherwise it takes the JSON version property.
			var version = "0";
			if (File.Exists(path))
			{
				using (var sr = new StreamReader(path))
				{
					string json = sr.ReadToEnd();
					if (json != null)
					{
						dynamic obj = JsonConvert.DeserializeObject(json);
						if (obj != null)
							version = obj.version;
					}
				}
			}

			return version;
		}

		internal string ExtractFile(string filePath)
		{
			var destination = "";
			if (File.Exists(filePath))
			{
				try
				{
					filePath.ExtractToDirectory(_path);
					// Assumes the zip holds a folder named after the archive, so
					// ConectorPelvefen.zip gives Updater/ConectorPelvefen; an empty result means a
					// missing file or a failed extraction.
					destination = Path.Combine(_path, Path.GetFileName(filePath).Replace(".zip", ""));
				}
				catch (Exception ex)
				{
					EventLog.Write("Ocurrio un error al descompactar el archivo " + filePath + ": " + ex.Message);
				}
			}

			return destination;
		}

		internal string GenerateBatch(string pathConectorSource, string pathConectorDestination, string pathConectorManager, string arguments)
		{
			var pathBatch = Path.Combine(_path, "AutoUpdater.bat");
			try
			{
				// Strips &, |, <, >, ^ and line breaks, which cmd.exe treats as separators,
				// redirection or escapes, before the text is put on the manager's command line.
				var safeArguments = arguments == null ? null : Regex.Replace(arguments, @"[&|<>^\r\n]", "");
				var content = new StringBuilder();
				content.AppendLine("ping 127.0.0.1 -n 5 > nul");//Se agrega este ping para dar tiempo a que el exe y la DLL de  la aplicacion principal puedan estar disponibles para poder ser eliminados
				// When either folder is missing, the script only restarts the manager and deletes
				// itself.
				if (Directory.Exists(pathConectorSource) && Directory.Exists(pathConectorDestination))
				{
					content.AppendLine($@"XCOPY /Y /I /E ""{pathConectorSource}"" ""{pathConectorDestination}""");
					content.AppendLine($@"RMDIR /S /Q ""{pathConectorSource}""");
				}

				if (File.Exists(pathConectorManager))
					content.AppendLine($@"""{pathConectorManager}"" {safeArguments}");

				content.AppendLine($@"DEL ""{pathBatch}""");
				File.WriteAllText(pathBatch, content.ToString());
			}
			catch (Exception ex)
			{
				EventLog.Write("Ocurrio un error al generar el archivo " + pathBatch + ": " + ex.Message);
			}

			return pathBatch;
		}
	}
}
