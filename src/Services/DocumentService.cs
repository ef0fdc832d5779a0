using Extensions;
using Google;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Sellerix.Storage.Tool;
using File = Google.Apis.Drive.v3.Data.File;

namespace Services
{
    public class DocumentService
    {
        private readonly GoogleDriveServices _googleDriveServices;

        /// <summary>
        /// Reads every page of a Drive file list.
        /// </summary>
        private static readonly PageStreamer<File, FilesResource.ListRequest, FileList, string> FilePages =
            new((request, token) => request.PageToken = token, response => response.NextPageToken, response => response.Files);

        /// <summary>
        /// init google services: drive and spreadsheets
        /// </summary>
        public DocumentService()
        {
            _googleDriveServices = new GoogleDriveServices();
        }

        private File FindFile(BaseClientService.Initializer initializer, string fileName)
        {
            FilesResource.ListRequest listRequest = _googleDriveServices.GetDriveService(initializer).Files.List();

            // Only spreadsheets are listed, and First throws InvalidOperationException when no
            // name matches case-insensitively.
            listRequest.Q = "mimeType='application/vnd.google-apps.spreadsheet'";
            return listRequest.Execute().Files
                .First(x => x.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Delete storage from google storage folder in drive
        /// </summary>
        /// <param name="docName">storage doc name, pls follow pattern, for example: Storage_%nameEnvFrom%</param>
        /// <returns></returns>
        public bool DeleteStorageDoc(string docName)
        {
            DriveService driveService = _googleDriveServices.Auth().GetDriveService();
            // The listing has no mime filter and compares names case-sensitively, so a folder or
            // other file with this exact name can match; the first match only is deleted.
            File fileToDelete = FilePages.Fetch(driveService.Files.List()).FirstOrDefault(x => x.Name == docName);

            if (fileToDelete != null)
            {
                driveService.Files.Delete(fileToDelete.Id).Execute();
            }

            // Returns false when no document has this name.
            return fileToDelete != null;
        }

        /// <summary>
        /// Get first obj that matches query and file name (case-insensitive match) with selected fields
        /// </summary>
        /// <param name="initializer"></param>
        /// <param name="fileName"></param>
        /// <param name="fields"></param>
        /// <param name="query"></param>
        private static File FindObjectWithFields(BaseClientService.Initializer initializer, string fileName, string fields, string query)
        {
            using DriveService driveService = initializer.GetDriveService();

            FilesResource.ListRequest listRequest = driveService.Files.List();
            listRequest.Q = query;

            // Pages are read only until the name matches; no match, or no result at all, gives null.
            IEnumerable<File> result = FilePages.Fetch(listRequest);

            // Only the first case-insensitive name match is used; duplicates with the same name
            // are ignored.
            File document = result.FirstOrDefault(x => x.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
            if (document == null) return null;

            // A second request fetches the file again so that the requested fields are returned,
            // since the list call returns only its default fields.
            FilesResource.GetRequest request = driveService.Files.Get(document.Id);
            request.Fields = fields;

            return request.Execute();
        }

        /// <summary>
        /// Check and create folder structure for environment
        /// </summary>
        /// <param name="env">Environment name for google folder. Example: QA or Staging etc</param>
        public void CheckStorageFolderStructure(string env)
        {
            BaseClientService.Initializer initializer = _googleDriveServices.Auth();
            DriveService driveService = initializer.GetDriveService();

            try
            {
                // The project folder is found by name anywhere the credential can see, not under a
                // fixed parent.
                File projectIdFolder =
                    FindObjectWithFields(initializer, AppConfig.GoogleApplicationName, "*", "mimeType='application/vnd.google-apps.folder'");

                if (projectIdFolder == null)
                {
                    throw new Exception($"Can't find main Project folder: {AppConfig.GoogleApplicationName}");
                }

                // Folders are created in order Storages, then env, then "Archives env", because
                // each needs its parent's id.
                File storageFolder = GetOrCreateFolder("Storages", initializer, projectIdFolder.Id, driveService);

                File envFolder = GetOrCreateFolder(env, initializer, storageFolder.Id, driveService);

                GetOrCreateFolder($"Archives {env}", initializer, envFolder.Id, driveService);
            }
            catch (GoogleApiException ex)
            {
                // Rewrapping keeps only the message; the status code and inner details of the
                // Google error are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Copy storage doc (and localization doc if need) from one env folder to another env folder in google drive.
        /// If folder with env name is not exist - this method create new folder with env name by pattern and copy storage/localization there
        /// old files will be moved to Archive folder inside env folder
        /// </summary>
        /// <param name="originalStorageSheetName"></param>
        /// <param name="originalLocalizationSheetName"></param>
        /// <param name="copySheetName"></param>
        /// <param name="copyLocalizationSheetName"></param>
        /// <param name="toEnv"></param>
        /// <param name="withoutStorage">no storage doc to copy</param>
        /// <param name="withoutLocalization">no localization doc to copy</param>
        /// <returns></returns>
        public bool CopyStorageDoc(string originalStorageSheetName, string originalLocalizationSheetName,
            string copySheetName, string copyLocalizationSheetName, string toEnv, bool? withoutStorage = false, bool? withoutLocalization = false)
        {
            BaseClientService.Initializer initializer = _googleDriveServices.Auth();
            DriveService driveService = initializer.GetDriveService();

            File originalFile = FindObjectWithFields(initializer, originalStorageSheetName, "*",
                "mimeType='application/vnd.google-apps.spreadsheet'");

            if (originalFile == null)
            {
                throw new Exception($"Can't find main Storage doc file: {originalStorageSheetName}");
            }

            try
            {
                // Storages is looked up by name alone, not under the project folder, so the first
                // folder named Storages wins.
                File storageFolder =
                    FindObjectWithFields(initializer, "Storages", "*", "mimeType='application/vnd.google-apps.folder'");

                if (storageFolder == null)
                {
                    throw new Exception($"Can't find main Storage folder");
                }

                //check and create toEnv folder
                //check and create archiveFolder folder

                File envFolder = GetOrCreateFolder(toEnv, initializer, storageFolder.Id, driveService);

                File archiveFolder = GetOrCreateFolder($"Archives {toEnv}", initializer, envFolder.Id, driveService);

                //copy doc
                if (withoutStorage == null || withoutStorage == false)
                {
                    CopyDocAndArchive(copySheetName, initializer, archiveFolder, driveService, envFolder, originalFile);
                }

                // Skipped when the target localization name is empty or withoutLocalization is true.
                if (!string.IsNullOrEmpty(copyLocalizationSheetName) &&
                    (withoutLocalization == null || withoutLocalization == false))
                {
                    File localizationDoc = FindObjectWithFields(initializer, originalLocalizationSheetName, "*",
                        "mimeType='application/vnd.google-apps.spreadsheet'");

                    // A missing source localization doc ends the method with true, so no link is
                    // written into the storage copy.
                    if (localizationDoc == null)
                        return true;

                    CopyDocAndArchive(copyLocalizationSheetName, initializer, archiveFolder, driveService, envFolder,
                        localizationDoc);

                    // Runs after both copies so that both target documents exist and can be found
                    // by name.
                    SetLocalizationDocLinkInStorage(copySheetName, copyLocalizationSheetName);
                }

                return true;
            }
            catch (GoogleApiException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private static File GetOrCreateFolder(string folderName, BaseClientService.Initializer initializer,
            string parentFolderId, DriveService driveService)
        {
            // Search is limited to direct children of the parent, so the same folder name can
            // exist under different parents.
            File folder =
                FindObjectWithFields(initializer, folderName, "*",
                    $"mimeType='application/vnd.google-apps.folder' and parents in '{parentFolderId}'");

            if (folder == null)
            {
                folder = new File
                {
                    Name = folderName,
                    Parents = new List<string> { parentFolderId },
                    MimeType = "application/vnd.google-apps.folder",
                };

                FilesResource.CreateRequest request = driveService.Files.Create(folder);
                // Only the id is requested; callers rely on Id alone from a newly created folder.
                request.Fields = "id";
                folder = request.Execute();
            }

            return folder;
        }

        private static void CopyDocAndArchive(string copySheetName, BaseClientService.Initializer initializer, File archiveFolder, DriveService driveService, File envFolder, File originalFile)
        {
            // The existing target is found by name anywhere on the drive, not only inside the env
            // folder.
            File documentToArchive = FindObjectWithFields(initializer, copySheetName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

            Console.WriteLine("Start copy file " + copySheetName);

            if (documentToArchive != null)
            {
                //check if need to archive
                File archive = new File
                {
                    Name = $"Old-{copySheetName}-v until_{DateTime.UtcNow:g}",
                    Parents = new List<string> { archiveFolder.Id }
                };
                FilesResource.CopyRequest requestArchiveCopy = driveService.Files.Copy(archive, documentToArchive.Id);
                requestArchiveCopy.Fields = "*";
                // The archive copy is made before the delete, so the old document is never removed
                // without a saved copy.
                requestArchiveCopy.Execute();

                //delete old storage after storage copy archive
                driveService.Files.Delete(documentToArchive.Id).Execute();
                Console.WriteLine("Archive old file " + copySheetName);
            }

            File copiedDoc = new File
            {
                Name = copySheetName,
                Parents = new List<string> { envFolder.Id }
            };

            //finally copy localization and/or storage
            FilesResource.CopyRequest requestCopy = driveService.Files.Copy(copiedDoc, originalFile.Id);
            requestCopy.Fields = "*";
            requestCopy.Execute();

            Console.WriteLine("Finish copy file " + copySheetName);
        }

        private void SetLocalizationDocLinkInStorage(string storageDocName, string localizationDocName)
        {
            BaseClientService.Initializer initializer = _googleDriveServices.Auth();

            File localizationDoc = FindObjectWithFields(initializer, localizationDocName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");
            File storageDoc = FindObjectWithFields(initializer, storageDocName, "*", "mimeType='application/vnd.google-apps.spreadsheet'");

            if (localizationDoc == null || storageDoc == null) return;

            // The cell gets the spreadsheet URL built from the document id.
            var localizationUrl = "https://docs.google.com/spreadsheets/d/" + localizationDoc.Id;

            var updateRequest = new Google.Apis.Sheets.v4.Data.BatchUpdateValuesRequest()
            {
                Data = new List<Google.Apis.Sheets.v4.Data.ValueRange> {
                         new ()
                         {
                            MajorDimension="ROWS",
                            Range ="LocalizationConfig!B1:B1",
                            Values = new List<IList<object>> { new List<object> { $"\"{localizationUrl}\"" } }
                         }
                    },
                ValueInputOption = "USER_ENTERED"
            };

            var service = _googleDriveServices.GetSpreadsheetsService(initializer);
            // The Get call confirms the spreadsheet exists; its id is then used for the update.
            var spreadsheet = service.Spreadsheets.Get(storageDoc.Id).Execute();

            service.Spreadsheets.Values.BatchUpdate(updateRequest, spreadsheet.SpreadsheetId).Execute();
        }
    }
}
