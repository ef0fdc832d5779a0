/*
 * Extension that wraps an initializer in a new DriveService; each call returns a separate client
 * that the caller owns.
 */
using Google.Apis.Drive.v3;
using Google.Apis.Services;

namespace Sellerix.Storage.Tool.Services;

public static class GoogleInitializerExt
{
    public static DriveService GetDriveService(this BaseClientService.Initializer initializer)
    {
        return new DriveService(initializer);
    }
}
