/*
 * Lets an Initializer create its own DriveService without a GoogleDriveServices instance.
 */
using Google.Apis.Services;

namespace Services
{
    public static class GoogleInitializerExt
    {
        public static Google.Apis.Drive.v3.DriveService GetDriveService(this BaseClientService.Initializer initializer)
        {
            return new Google.Apis.Drive.v3.DriveService(initializer);
        }
    }
}
