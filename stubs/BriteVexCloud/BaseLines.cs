// Baselines of the replacement service (GetBaseLine, GetBaseLineExternalProgram), answered from
// catalogue/baselines/<system version id>.json (the GetBaseLineResult of that version: its
// components and, per component, the files with their MD5, registry keys, services, COM, ports,
// databases, web services, prerequisites, information, protocols, derived applications, processes
// and operating system / SQL / .NET requirements) and catalogue/externalprograms/<program>.json.
// The files a baseline lists are stored in blobs/<system version id>/ for the repair to download.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;

static class BaseLines
{
	public static void MapBaseLines(this WebApplication app, string catalogue)
	{
		// Baseline of a system version: GET /api/GetBaseLine/<system version id>
		app.MapGet("/api/GetBaseLine/{systemVersionId:guid}", (Guid systemVersionId) =>
		{
			var path = Path.Combine(catalogue, "baselines", systemVersionId.ToString().ToLowerInvariant() + ".json");
			return File.Exists(path) ? Results.Text(File.ReadAllText(path), "application/json") : Results.NotFound();
		});

		// Compatibility baseline of an outside program (SSMS): GET /api/GetBaseLineExternalProgram/<program>
		app.MapGet("/api/GetBaseLineExternalProgram/{program}", (string program) =>
		{
			var path = Path.Combine(catalogue, "externalprograms", Path.GetFileName(program) + ".json");
			return File.Exists(path) ? Results.Text(File.ReadAllText(path), "application/json") : Results.NotFound();
		});
	}
}
