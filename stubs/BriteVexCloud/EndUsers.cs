// End-user and postal-code look-ups of the replacement service (GetEndUserDatas,
// GetEndUserDatasWithEmail, GetCPDatas) and its version list (GetAllVersion), answered from
// catalogue/endusers.json, catalogue/cp.json and catalogue/versions.json.
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

static class EndUsers
{
	public static void MapEndUsers(this WebApplication app, string catalogue)
	{
		var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
		List<T> Read<T>(string file) => JsonSerializer.Deserialize<List<T>>(File.ReadAllText(Path.Combine(catalogue, file)), options);
		bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		// Data registered for a computer; an empty object when it has none: GET /api/GetEndUserDatas/<computerId>
		app.MapGet("/api/GetEndUserDatas/{computerId}", (string computerId) =>
			Results.Json(Read<GetUserData>("endusers.json").FirstOrDefault(x => Same(x.ComputerID, computerId)) ?? new GetUserData()));

		// Data registered under an e-mail address: GET /api/GetEndUserDatasWithEmail?email=<e-mail>&id=<id>
		app.MapGet("/api/GetEndUserDatasWithEmail", (string email, string id) =>
			Results.Json(Read<GetUserData>("endusers.json").FirstOrDefault(x => Same(x.Correo, email)) ?? new GetUserData()));

		// State, municipality and neighbourhoods of a postal code: GET /api/GetCPDatas/<cp>
		app.MapGet("/api/GetCPDatas/{cp}", (string cp) =>
		{
			var location = Read<LocationResult>("cp.json").FirstOrDefault(x => x.CP == cp);
			return location == null ? Results.NotFound() : Results.Json(location);
		});

		// Every published version, of one diagnostic type when given: GET /api/GetAllVersion/[<type>]
		app.MapGet("/api/GetAllVersion/{type?}", (string type) =>
			Results.Json(Read<JsonElement>("versions.json")
				.Where(x => string.IsNullOrEmpty(type) || Same(x.GetProperty("Type").GetString(), type))
				.Select(x => new SystemVersionResult { Name = x.GetProperty("System").GetString(), Version = x.GetProperty("Version").GetString() })
				.DistinctBy(x => x.Name + x.Version)));
	}
}
