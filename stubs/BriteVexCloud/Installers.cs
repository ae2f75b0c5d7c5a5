// Installer look-ups of the replacement service (GetRecommendedSQL, System, SaveEndUserDatas),
// answered from catalogue/sqlversions.json, catalogue/systems.json and catalogue/endusers.json.
// The installers themselves are catalogue files served as blobs: blobs/<system version id>/ for
// the products (Componentes and SDK too), blobs/sql/, blobs/sqlms/ and blobs/net-framework/ for
// the SQL Server, Management Studio and .NET Framework redistributables.
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

static class Installers
{
	class RecommendedSql
	{
		public string System { get; set; }
		public string Version { get; set; }
		public string Name { get; set; }
		public string InstallerName { get; set; }
	}

	public static void MapInstallers(this WebApplication app, string catalogue)
	{
		var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
		var endUsersLock = new object();

		// SQL Server version recommended for a system version. The Windows version comes first
		// and may hold slashes: GET /api/GetRecommendedSQL/<windows>/<type>/<system>/<version>
		app.MapGet("/api/GetRecommendedSQL/{**path}", (string path) =>
		{
			var parts = path.Split('/');
			var recommended = JsonSerializer.Deserialize<List<RecommendedSql>>(File.ReadAllText(Path.Combine(catalogue, "sqlversions.json")), options)
				.FirstOrDefault(x => parts.Length >= 3 && string.Equals(x.System, parts[^2], StringComparison.OrdinalIgnoreCase) && x.Version == parts[^1]);
			return recommended == null ? Results.NotFound() : Results.Json(new { recommended.Name, recommended.InstallerName });
		});

		// The systems the service knows, with their ids: GET /api/System
		app.MapGet("/api/System", () => Results.Text(File.ReadAllText(Path.Combine(catalogue, "systems.json")), "application/json"));

		// Stores the end user's data of a computer, replacing what it had: POST /api/SaveEndUserDatas
		app.MapPost("/api/SaveEndUserDatas", (GetUserData data) =>
		{
			if (string.IsNullOrEmpty(data.ComputerID))
				return false;
			lock (endUsersLock)
			{
				var file = Path.Combine(catalogue, "endusers.json");
				var users = JsonSerializer.Deserialize<List<GetUserData>>(File.ReadAllText(file), options);
				data.ID = users.FirstOrDefault(x => x.ComputerID == data.ComputerID)?.ID ?? data.ID ?? Guid.NewGuid().ToString();
				users.RemoveAll(x => x.ComputerID == data.ComputerID);
				users.Add(data);
				File.WriteAllText(file, JsonSerializer.Serialize(users, new JsonSerializerOptions { WriteIndented = true }));
			}
			return true;
		});
	}
}
