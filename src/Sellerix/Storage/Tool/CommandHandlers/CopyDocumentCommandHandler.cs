/*
 * Handler for copying documents between environments. It checks both environment names, turns the
 * document type text into two exclusion flags and formats source and target document names from
 * the configured patterns. It then passes them to DocumentService, which does the Drive and Sheets
 * work. AppConfig.ProjectShortName and AppConfig.GoogleApplicationName must already be set, or
 * CopyStorageDoc throws before any Google request is made.
 */
using System.CommandLine.Invocation;
using Sellerix.Storage.Tool.Services;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class CopyDocumentCommandHandler : ICommandHandler
{
    public string NameEnvFrom { get; set; } = null!;
    public string NameEnvTo { get; set; } = null!;
    public string DocType { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        // Bails out when either name is empty.
        if (string.IsNullOrEmpty(NameEnvFrom) ||
            string.IsNullOrEmpty(NameEnvTo))
        {
            return -1;
        }

        // The type is matched by substring and "storage" is tested first. So "storage" copies only
        // the storage doc (localization excluded), "loc" copies only the localization doc, and
        // anything else, such as the default "all", copies both.
        if (DocType.Contains("storage"))
            CopyStorageDoc(NameEnvFrom, NameEnvTo, false, true);
        else
        {
            if (DocType.Contains("loc"))
                CopyStorageDoc(NameEnvFrom, NameEnvTo, true, false);
            else
                CopyStorageDoc(NameEnvFrom, NameEnvTo, false, false);
        }

        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }

    public bool CopyStorageDoc(string fromEnv, string toEnv, bool? withoutStorage = false, bool? withoutLocalization = false)
    {
        if (string.IsNullOrEmpty(AppConfig.ProjectShortName))
            throw new Exception("ProjectShortName not set, pls set Project Short Name, use command: -p_sn ProjectShortName");

        if(string.IsNullOrEmpty(AppConfig.GoogleApplicationName))
            throw new Exception("Project Name (GoogleApplicationName) not set, pls set Project Name, use command: -p_name ProjectName");

        // Each pattern is a format string with the environment name as its single argument. It is
        // applied once for the source environment and once for the target.
        var fromStorageDocName = string.Format(AppConfig.StorageDocPattern, fromEnv);
        var fromLocalizationDocName = string.Format(AppConfig.LocalizationDocPattern, fromEnv);

        var toStorageDocName = string.Format(AppConfig.StorageDocPattern, toEnv);
        var toLocalizationDocName = string.Format(AppConfig.LocalizationDocPattern, toEnv);

        var documentService = new DocumentService();
        documentService.CopyStorageDoc(fromStorageDocName, fromLocalizationDocName, toStorageDocName, toLocalizationDocName, toEnv, withoutStorage, withoutLocalization);

        return true;
    }
}
