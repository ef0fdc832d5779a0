using System.CommandLine.Invocation;
using System.Threading.Tasks;
using Spectre.Console;
using Sellerix.Storage.Tool;

namespace CommandHandlers
{
    internal class CopyDocumentCommandHandler : ICommandHandler
    {
        public string NameEnvFrom { get; set; }
        public string NameEnvTo { get; set; }
        public string DocType { get; set; }

        public int Invoke(InvocationContext context)
        {
            return InvokeAsync(context).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public Task<int> InvokeAsync(InvocationContext context)
        {
            // The check fails when either name is empty.
            if (string.IsNullOrEmpty(NameEnvFrom) || string.IsNullOrEmpty(NameEnvTo))
            {
                const string message = "Enironment names is not valid, pls repeat.";

                AnsiConsole.Write(
                    new Text(message,
                        new Style(foreground: Color.Red)));

                return Task.FromResult(-1);
            }

            // Order matters: "storage" is checked before "loc", and "all" falls through to copy
            // both.
            if (DocType.Contains("storage"))
            {
                // Storage only: withoutLocalization is true.
                CopyStorageDoc(NameEnvFrom, NameEnvTo, false, true);

                return Task.FromResult(0);
            }

            if (DocType.Contains("loc"))
            {
                CopyStorageDoc(NameEnvFrom, NameEnvTo, true, false);

                return Task.FromResult(0);
            }

            CopyStorageDoc(NameEnvFrom, NameEnvTo);

            return Task.FromResult(0);
        }

        /// <summary>
        /// Copy storage doc (and localization doc if need) from one env folder to another env folder in google drive.
        /// if folder with env name is not exist - this method create new folder with env name by pattern and copy storage/localization there
        /// old files will be moved to Archive folder inside env folder
        /// </summary>
        public bool CopyStorageDoc(string fromEnv, string toEnv, bool? withoutStorage = false, bool? withoutLocalization = false)
        {
            if (string.IsNullOrEmpty(AppConfig.ProjectShortName))
            {
                throw new Exception("ProjectShortName not set, pls set Project Short Name");
            }

            if (string.IsNullOrEmpty(AppConfig.GoogleApplicationName))
            {
                throw new Exception("Project Name (GoogleApplicationName) not set, pls set Project Name");
            }

            // Doc names come from configured format patterns with the env name as argument 0.
            var originalStorageSheetName = string.Format(AppConfig.StorageDocPattern, fromEnv);
            var originalLocalizationSheetName = string.Format(AppConfig.LocalizationDocPattern, fromEnv);
            var copySheetName = string.Format(AppConfig.StorageDocPattern, toEnv);
            var copyLocalizationSheetName = string.Format(AppConfig.LocalizationDocPattern, toEnv);

            var service = new Services.DocumentService();
            service.CopyStorageDoc(originalStorageSheetName, originalLocalizationSheetName, copySheetName, copyLocalizationSheetName, toEnv, withoutStorage, withoutLocalization);

            return true;
        }
    }
}
