/*
 * Builds Google API clients from one credential read from the file whose path AppConfigHandler
 * holds. The first Auth call reads the file and scopes the credential for Sheets and full Drive
 * access; later calls on the same instance reuse it. Each Get...Service call creates a new client.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Services;

public class GoogleDriveServices
{
    static readonly string[] Scopes = new[] { SheetsService.Scope.Spreadsheets, DriveService.Scope.Drive };

    private GoogleCredential? _credential;

    private GoogleCredential? Credential => _credential ?? (_credential = LoadCredentialsFromFile());

    public BaseClientService.Initializer Auth()
    {
        return new BaseClientService.Initializer
        {
            HttpClientInitializer = Credential
        };
    }

    public SheetsService GetSpreadsheetsService(BaseClientService.Initializer initializer)
    {
        return new SheetsService(initializer);
    }

    public DriveService GetDriveService(BaseClientService.Initializer initializer)
    {
        return new DriveService(initializer);
    }

    private GoogleCredential LoadCredentialsFromFile()
    {
        // Every "~/" in the stored path is removed and the result is combined with the base
        // directory, so "~/keys/cred.json" opens keys/cred.json next to the executable. A missing
        // file throws FileNotFoundException.
        using var stream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppConfigHandler.ConfigPath.Replace("~/", "")), FileMode.Open, FileAccess.Read, FileShare.Read);

        return GoogleCredential
            .FromStream(stream)
            .CreateScoped(Scopes);
    }
}
