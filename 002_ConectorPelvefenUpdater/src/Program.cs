/*
 * Entry point: "0" prints whether a newer version exists, "1" applies the update, and text after
 * an & in the first argument goes to the manager.
 */
using System;

namespace ConectorPelvefen.Updater
{
	internal class Program
	{
		private static void Main(string[] args)
		{
			try
			{
				if (args.Length == 0)
					return;
				var opcion = args[0];
				var arguments = string.Empty;
				if (opcion.Contains("&"))
				{
					// Only the text between the first and second & is kept as arguments.
					var split = opcion.Split("&", StringSplitOptions.None);
					opcion = split[0];
					arguments = split[1];
				}

				switch (opcion)
				{
					case "0":
						Console.OutputEncoding = System.Text.Encoding.UTF8;
						var handler = UpdateManager.ExistsUpdate().ToString();
						Console.WriteLine(handler);
						break;
					case "1":
						UpdateManager.ApplyBatchUpdate(arguments);
						break;

					default:
						break;
				}
			}
			catch (Exception ex)
			{
				EventLog.Write("Ocurrio el siguiente error: " + ex.Message);
			}
		}
	}
}
