/*
 * Keeps the credential file path in a static field and reports whether that file exists; the path
 * is stored even when the check fails.
 */
namespace Sellerix.Storage.Tool.CommandHandlers;

public static class AppConfigHandler
{
    public static string ConfigPath = string.Empty;

    public static bool LoadConfig(string configPath)
    {
        ConfigPath = configPath;
        if (!File.Exists(ConfigPath))
        {
            Console.WriteLine("The config file does not exist. File path: " + ConfigPath);
            return false;
        }

        return true;
    }
}
