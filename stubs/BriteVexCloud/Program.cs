// Stands in for the remote Britevex service that the URLs of the programs' appsettings.json name:
// its public blob storage (UrlAzureBlobs, RemotePathConector, ...) and its REST API (CompareHash, ...).
// Every answer comes from the catalogue folder shipped beside this program:
//   catalogue/blobs/<container>/<blob path>   the stored files, served as {UrlAzureBlobs}<container>/<blob path>
//   catalogue/versions.json                   the systems' versions and their ids (Versions.cs)
//   catalogue/endusers.json, cp.json          end users by computer and postal codes (EndUsers.cs)
//   catalogue/sqlversions.json, systems.json  recommended SQL Server and the system list (Installers.cs)
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Security.Cryptography;

var app = WebApplication.CreateBuilder(args).Build();
var blobs = Path.Combine(AppContext.BaseDirectory, "catalogue", "blobs");

string BlobPath(params string[] parts) => Path.Combine(blobs, Path.Combine(parts));

// Public blob download: GET /blobs/<container>/<blob path>
app.MapGet("/blobs/{**blob}", (string blob) =>
	File.Exists(BlobPath(blob)) ? Results.File(BlobPath(blob), "application/octet-stream") : Results.NotFound());

// True when Hash is the MD5 of the file FileName stored in the blob folder BlobStorage, in Base64
// as a blob's ContentMD5 is given.
app.MapPost("/api/CompareHash", (GetCompareHashParam param) =>
{
	var path = BlobPath(param.BlobStorage ?? "", param.FileName ?? "");
	if (!File.Exists(path))
		return false;
	using (var stream = File.OpenRead(path))
		return Convert.ToBase64String(MD5.HashData(stream)) == param.Hash;
});

app.MapVersions(Path.Combine(AppContext.BaseDirectory, "catalogue"));
app.MapEndUsers(Path.Combine(AppContext.BaseDirectory, "catalogue"));
app.MapInstallers(Path.Combine(AppContext.BaseDirectory, "catalogue"));
app.MapBaseLines(Path.Combine(AppContext.BaseDirectory, "catalogue"));

app.Run();
