using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;
using Sellerix.Storage.Tool;

namespace Services
{
    /// <summary>
    /// processing main Google authentication processes
    /// </summary>
    public class GoogleDriveServices
    {
        /// <summary>
        /// Full spreadsheets and drive scopes, needed to list, copy, delete and edit files.
        /// </summary>
        private static readonly string[] Scopes =
        {
            "https://www.googleapis.com/auth/spreadsheets",
            "https://www.googleapis.com/auth/drive"
        };

        private GoogleCredential _credential;

        /// <summary>
        /// Credentials load lazily on first use and are cached for this instance only.
        /// </summary>
        private GoogleCredential Credential => _credential ?? (_credential = LoadCredentialsFromFile());

        /// <summary>
        /// General initializer for google auth
        /// </summary>
        /// <returns></returns>
        public BaseClientService.Initializer Auth()
        {
            return new BaseClientService.Initializer
            {
                HttpClientInitializer = Credential,
                BaseUri = Environment.GetEnvironmentVariable("GOOGLE_API_BASE_URI")
            };
        }

        /// <summary>
        /// Google spreadsheet service, using for main spreadsheet operations
        /// </summary>
        /// <param name="initializer"></param>
        public SheetsService GetSpreadsheetsService(BaseClientService.Initializer initializer)
        {
            return new SheetsService(initializer);
        }

        /// <summary>
        /// Google drive service, using for main folder/file operations
        /// </summary>
        /// <param name="initializer"></param>
        /// <returns></returns>
        public DriveService GetDriveService(BaseClientService.Initializer initializer)
        {
            return new DriveService(initializer);
        }

        /// <summary>
        /// First step for google credentials init, it's building credentials from Google config file
        /// </summary>
        private GoogleCredential LoadCredentialsFromFile()
        {
            // A leading "~/" is stripped so the path resolves relative to the app's base
            // directory.
            using var stream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppConfig.ConfigPath.Replace("~/", "")),
                FileMode.Open, FileAccess.Read, FileShare.Read);

            return GoogleCredential.FromStream(stream)
                .CreateScoped(Scopes);
        }
    }
}
