/*
 * Performs the Drive and Sheets work behind the command handlers. Objects are resolved by name: a
 * list request filtered by MIME type, and sometimes by parent, is paged through FilePages, the
 * first case-insensitive name match wins, and a Get then fetches its full metadata. On that basis
 * the class deletes documents, builds a project, Storages, environment and archive folder chain,
 * and copies spreadsheets into an environment folder after archiving the previous copy. It also
 * writes the localization copy's link into the storage copy. Google API errors inside the folder
 * and copy operations are rethrown as plain exceptions that carry only the message.
 */
using System.Linq.Expressions;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Sellerix.Storage.Tool.CommandHandlers;
using Sellerix.Storage.Tool.Extensions;
using File = Google.Apis.Drive.v3.Data.File;

namespace Sellerix.Storage.Tool.Services;

public class DocumentService
{
    /// <summary>
    /// Holds the lazily loaded credential, so every Auth call on this DocumentService reuses one
    /// credential read from the configured file.
    /// </summary>
    private readonly GoogleDriveServices _googleDriveServices;

    /// <summary>
    /// Reads every page of a Drive file list.
    /// </summary>
    private static readonly PageStreamer<File, FilesResource.ListRequest, FileList, string> FilePages =
        new((request, token) => request.PageToken = token, response => response.NextPageToken, response => response.Files);

    public DocumentService()
    {
        _googleDriveServices = new GoogleDriveServices();
    }

    private File FindFile(BaseClientService.Initializer initializer, string fileName)
    {
        var listRequest = _googleDriveServices.GetDriveService(initializer).Files.List();
        // Only one page of results is read, with no paging. First throws InvalidOperationException
        // if that page has no case-insensitive match for the name.
        listRequest.Q = "mimeType='application/vnd.google-apps.spreadsheet'";

        return listRequest.Execute().Files.First(x => x.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Returns false when no document has that name; any API failure surfaces as an exception
    /// instead.
    /// </summary>
    public bool DeleteStorageDoc(string docName)
    {
        var driveService = _googleDriveServices.Auth().GetDriveService();

        var listRequest = driveService.Files.List();
        var files = FilePages.Fetch(listRequest);

        // No MIME filter is set, so files of every type are searched, and == compares names
        // exactly and case-sensitively. With duplicate names only the first file returned is
        // deleted, and enumeration stops there, so later pages are not requested.
        var document = files.FirstOrDefault(x => x.Name == docName);

        if (document != null)
        {
            var deleteRequest = driveService.Files.Delete(document.Id);
            deleteRequest.Execute();
        }

        return document != null;
    }

    /// <summary>
    /// List results are filtered by the query, and names are compared case-insensitively. A second
    /// Get with the given field mask returns the File with the requested fields. The DriveService
    /// is disposed when the method returns, after the result has been fetched.
    /// </summary>
    private static File? FindObjectWithFields(BaseClientService.Initializer initializer, string fileName, string fields, string query)
    {
        using var driveService = initializer.GetDriveService();
        var listRequest = driveService.Files.List();
        listRequest.Q = query;
        // Pages are read only until the name matches.
        var files = FilePages.Fetch(listRequest);

        // For example, with a folder query and fileName "storages", a folder named "Storages"
        // matches, and enumeration ends at the first such match.
        var document = files.FirstOrDefault(x => x.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));

        if (document == null)
            return null;

        var getRequest = driveService.Files.Get(document.Id);
        getRequest.Fields = fields;

        return getRequest.Execute();
    }

    public void CheckStorageFolderStructure(string env)
    {
        var initializer = _googleDriveServices.Auth();
        var driveService = initializer.GetDriveService();

        try
        {
            // The project folder is found by AppConfig.GoogleApplicationName with no parent
            // filter, so the first matching folder the credential can see becomes the root.
            var projectFolder = FindObjectWithFields(initializer, AppConfig.GoogleApplicationName, "*", "mimeType='application/vnd.google-apps.folder'");

            if (projectFolder == null)
                throw new Exception("Can't find main Project folder: " + AppConfig.GoogleApplicationName);

            // Each level is created only if missing under its parent, so repeated runs reuse
            // existing folders rather than duplicating them. For env "dev" the chain ends as
            // project, then Storages, then dev, then "Archives dev".
            var storagesFolder = GetOrCreateFolder("Storages", initializer, projectFolder.Id, driveService);

            var environmentFolder = GetOrCreateFolder(env, initializer, storagesFolder.Id, driveService);

            GetOrCreateFolder("Archives " + env, initializer, environmentFolder.Id, driveService);

        }
        catch (Google.GoogleApiException ex)
        {
            // Only GoogleApiException is rewrapped, keeping its message but not its type or
            // status. The missing-project exception above passes through unchanged.
            throw new Exception(ex.Message);
        }
    }

    public bool CopyStorageDoc(
        string originalStorageSheetName,
        string originalLocalizationSheetName,
        string copySheetName,
        string copyLocalizationSheetName,
        string toEnv,
        bool? withoutStorage = false,
        bool? withoutLocalization = false)
    {
        var initializer = _googleDriveServices.Auth();
        var driveService = initializer.GetDriveService();

        // Looked up before the try, so an API failure here surfaces as GoogleApiException rather
        // than the rewrapped form below. A missing source also stops the copy before any folder is
        // created.
        var originalStorageDoc = FindObjectWithFields(initializer, originalStorageSheetName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

        if (originalStorageDoc == null)
            throw new Exception("Can't find main Storage doc file: " + originalStorageSheetName);

        try
        {
            // Unlike CheckStorageFolderStructure, the Storages folder is found by name alone, with
            // no parent filter, and must already exist. The environment and archive folders
            // beneath it are created on demand.
            var storageFolder = FindObjectWithFields(initializer, "Storages", "*", "mimeType='application/vnd.google-apps.folder'");

            if (storageFolder == null)
                throw new Exception("Can't find main Storage folder");

            var envFolder = GetOrCreateFolder(toEnv, initializer, storageFolder.Id, driveService);
            var archiveFolder = GetOrCreateFolder("Archives " + toEnv, initializer, envFolder.Id, driveService);

            // A null flag counts as false, so the storage doc is copied unless the flag is
            // explicitly true.
            if (withoutStorage == null || !withoutStorage.Value)
            {
                CopyDocAndArchive(copySheetName, initializer, archiveFolder, driveService, envFolder, originalStorageDoc);
            }

            // An empty target localization name skips this branch, as localization being excluded does.
            if (!string.IsNullOrEmpty(copyLocalizationSheetName) && (withoutLocalization == null || !withoutLocalization.Value))
            {
                var originalLocalizationDoc = FindObjectWithFields(initializer, originalLocalizationSheetName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

                // A missing source localization doc ends the call with true, after copying at most
                // the storage doc and writing no link.
                if (originalLocalizationDoc == null)
                    return true;

                CopyDocAndArchive(copyLocalizationSheetName, initializer, archiveFolder, driveService, envFolder, originalLocalizationDoc);

                // Runs after the copies exist because it locates both documents by name again.
                // When storage was excluded, the link goes into whatever spreadsheet already
                // carries the storage target name.
                SetLocalizationDocLinkInStorage(copySheetName, copyLocalizationSheetName);
            }

            return true;
        }
        catch (Google.GoogleApiException ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The query restricts matches to folders whose parents include parentFolderId, so folders with
    /// the same name under different parents do not collide.
    /// </summary>
    private static File GetOrCreateFolder(string folderName, BaseClientService.Initializer initializer, string parentFolderId, DriveService driveService)
    {
        var folder =
            FindObjectWithFields(initializer, folderName, "*", $"mimeType='application/vnd.google-apps.folder' and parents in '{parentFolderId}'");

        if (folder == null)
        {
            var folderMetaData = new File
            {
                Name = folderName, Parents = new List<string>() { parentFolderId }, MimeType = "application/vnd.google-apps.folder",

            };

            var request = driveService.Files.Create(folderMetaData);
            // Only the id is requested, so a newly created folder comes back with Id set and other
            // fields empty, while a found folder has full metadata; callers use only Id.
            request.Fields = "id";
            folder = request.Execute();
        }

        return folder;
    }

    private static void CopyDocAndArchive(
        string copySheetName,
        BaseClientService.Initializer initializer,
        File archiveFolder,
        DriveService driveService,
        File envFolder,
        File originalFile)
    {
        // The existing target is found by name across all spreadsheets, not only inside envFolder,
        // so the first same-named spreadsheet anywhere is the one archived and removed.
        var documentToArchive =
            FindObjectWithFields(initializer, copySheetName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

        Console.WriteLine("Start copy file " + copySheetName);

        if (documentToArchive != null)
        {
            // The archive name embeds the current UTC time in the "g" format, which is the current
            // culture's short date and short time. Archives of the same document made in different
            // minutes therefore get different names.
            var docToArchiveCopyMetaData = new File { Name = $"Old-{copySheetName}-v until_{DateTime.UtcNow:g}", Parents = new List<string>() { archiveFolder.Id } };
            //copy file from Storage to Archive folder
            var archiveCopyRequest = driveService.Files.Copy(docToArchiveCopyMetaData, documentToArchive.Id);
            archiveCopyRequest.Fields = "*";
            // The archive copy completes before the delete, so if copying throws, the existing
            // document stays in place.
            archiveCopyRequest.Execute();
            //delete actual file doc
            driveService.Files.Delete(documentToArchive.Id).Execute();
            Console.WriteLine("Archive old file " + copySheetName);
        }

        // The fresh copy keeps the target name and is placed in envFolder; the source document
        // itself is not modified.
        var copyMetaData = new File { Name = copySheetName, Parents = new List<string>() { envFolder.Id } };

        //copy file from original to project environment folder
        var copyRequest = driveService.Files.Copy(copyMetaData, originalFile.Id);
        copyRequest.Fields = "*";
        copyRequest.Execute();
        Console.WriteLine("Finish copy file " + copySheetName);
    }


    private void SetLocalizationDocLinkInStorage(string storageDocName, string localizationDocName)
    {
        // Builds a fresh initializer around the same cached credential.
        var initializer = _googleDriveServices.Auth();

        var localizationDoc = FindObjectWithFields(initializer, localizationDocName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

        var storageDoc = FindObjectWithFields(initializer, storageDocName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

        // If either document is missing, the method returns quietly and leaves the storage sheet
        // untouched.
        if (localizationDoc == null ||
            storageDoc == null)
            return;

        // The link is the spreadsheet URL formed from the localization copy's id.
        var localizationDocLink = "https://docs.google.com/spreadsheets/d/" + localizationDoc.Id;

        var request = new Google.Apis.Sheets.v4.Data.BatchUpdateValuesRequest
        {
            Data = new List<Google.Apis.Sheets.v4.Data.ValueRange>
            {
                new()
                {
                    // One row holding one value fills exactly cell B1 of the LocalizationConfig
                    // tab, and the text is written with literal double quotes around it.
                    // USER_ENTERED parses the value as if it were typed in. If the tab is missing,
                    // the API call throws, and CopyStorageDoc rewraps that error.
                    MajorDimension = "ROWS",
                    Range = "LocalizationConfig!B1:B1",
                    Values = new List<IList<object>>
                    {
                        new List<object> { $"\"{localizationDocLink}\"" }
                    }
                }
            },
            ValueInputOption = "USER_ENTERED"
        };

        var sheetsService = _googleDriveServices.GetSpreadsheetsService(initializer);

        // The spreadsheet is fetched first, and the SpreadsheetId it returns, which is the storage
        // doc's id, addresses the batch update.
        var getSpreadsheetRequest = sheetsService.Spreadsheets.Get(storageDoc.Id);
        var spreadsheet = getSpreadsheetRequest.Execute();

        var batchRequest = sheetsService.Spreadsheets.Values.BatchUpdate(request, spreadsheet.SpreadsheetId);
        batchRequest.Execute();
    }

}
