using System.Text.Json;
using GoogleApiServer;
using Microsoft.AspNetCore.Builder;

namespace Sellerix.Storage.Tool.Tests;

/// <summary>
/// The stand-in Google API server on a free loopback port, seeded with the given files, and the
/// tool's own Main run against it as a user's command line does.
/// </summary>
public sealed class StandIn : IDisposable
{
    public const string Folder = "application/vnd.google-apps.folder";
    public const string Sheet = "application/vnd.google-apps.spreadsheet";

    private readonly string _directory = Directory.CreateTempSubdirectory().FullName;
    private readonly WebApplication _server;

    public StandIn(params StoredFile[] files)
    {
        File.WriteAllText(StatePath, JsonSerializer.Serialize(new State { Files = files.ToList() }, JsonSerializerOptions.Web));
        _server = GoogleApiStandIn.Build(new[] { "--urls", "http://127.0.0.1:0", "--state", StatePath, "--credentials", CredentialsPath });
        _server.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("GOOGLE_API_BASE_URI", _server.Urls.First() + "/");
    }

    public string ProjectName { get; set; } = "MyProject";

    private string StatePath => Path.Combine(_directory, "state.json");

    private string CredentialsPath => Path.Combine(_directory, "credentials.json");

    public List<StoredFile> Files =>
        JsonSerializer.Deserialize<State>(File.ReadAllText(StatePath), JsonSerializerOptions.Web)!.Files;

    /// <summary>MyProject/Storages/dev, with the given sheets in dev.</summary>
    public static StoredFile[] Project(params string[] devSheets) =>
        new[]
        {
            new StoredFile { Id = "project", Name = "MyProject", MimeType = Folder },
            new StoredFile { Id = "storages", Name = "Storages", MimeType = Folder, Parents = { "project" } },
            new StoredFile { Id = "dev", Name = "dev", MimeType = Folder, Parents = { "storages" } },
        }.Concat(devSheets.Select(name => new StoredFile
        {
            Id = "source " + name, Name = name, MimeType = Sheet, Parents = { "dev" }, Cells = { ["Data!A1"] = name },
        })).ToArray();

    public List<StoredFile> In(string folderName) =>
        Files.Where(f => f.Parents.Contains(Files.Single(folder => folder.Name == folderName).Id)).ToList();

    public Task<(int ExitCode, string Error)> Run(params string[] args) =>
        Main(new[] { "-cfgl", CredentialsPath, "-p_name", ProjectName, "-p_sn", "MP" }.Concat(args).ToArray());

    /// <summary>The tool's Main with these arguments: its exit code and what it wrote to standard error.</summary>
    public static async Task<(int ExitCode, string Error)> Main(params string[] args)
    {
        // AppConfig lives as long as the test process: no run may see an earlier run's -branch.
        AppConfig.BranchName = null!;
        var error = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(error);
        try
        {
            return (await Program.Main(args), error.ToString());
        }
        finally
        {
            Console.SetError(standardError);
        }
    }

    public void Dispose()
    {
        _server.StopAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("GOOGLE_API_BASE_URI", null);
        Directory.Delete(_directory, true);
    }
}
