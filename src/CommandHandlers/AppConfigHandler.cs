/*
 * Stores a config path in shared static state and checks that the file exists, writing a console
 * message when it does not.
 */
using System;
using System.IO;
using Sellerix.Storage.Tool;

namespace CommandHandlers
{
    public static class AppConfigHandler
    {
        public static string ConfigPath = string.Empty;

        public static bool LoadConfig(string configPath)
        {
            // Assigned before the check, so a missing path still stays recorded.
            ConfigPath = configPath;
            
            if (!File.Exists(ConfigPath))
            {
                Console.WriteLine("The config file does not exist. File path: " + ConfigPath);

                return false;
            }

            return true;
        }
    }
}
