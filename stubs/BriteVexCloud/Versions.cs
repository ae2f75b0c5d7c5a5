// Version look-ups of the replacement service (GetLastVersion, GetSystemVersionId), answered from
// catalogue/versions.json: one entry per system, version and diagnostic type with the id whose
// blob container (catalogue/blobs/<id>/) holds that version's installer and technical letter.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

static class Versions
{
	class SystemVersionEntry
	{
		public string System { get; set; }
		public string Version { get; set; }
		public string Type { get; set; }
		public Guid SystemVersionId { get; set; }
	}

	public static void MapVersions(this WebApplication app, string catalogue)
	{
		var versions = JsonSerializer.Deserialize<List<SystemVersionEntry>>(File.ReadAllText(Path.Combine(catalogue, "versions.json")));
		bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		// Latest version of a system, as a JSON string: GET /api/GetLastVersion/<system>
		app.MapGet("/api/GetLastVersion/{system}", (string system) =>
		{
			var last = versions.Where(x => Same(x.System, system)).OrderByDescending(x => Version.Parse(x.Version)).FirstOrDefault();
			return last == null ? Results.NotFound() : Results.Json(last.Version);
		});

		// Id of a system version for a diagnostic type, as a JSON Guid: GET /api/GetSystemVersionId/<system>/<version>/<type>
		app.MapGet("/api/GetSystemVersionId/{system}/{version}/{type}", (string system, string version, string type) =>
		{
			var entry = versions.FirstOrDefault(x => Same(x.System, system) && x.Version == version && Same(x.Type, type));
			return entry == null ? Results.NotFound() : Results.Json(entry.SystemVersionId);
		});
	}
}
