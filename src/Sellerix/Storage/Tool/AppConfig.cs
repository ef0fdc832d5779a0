/*
 * Holds process-wide mutable settings that handlers read during their checks. The two pattern
 * properties build format strings from ProjectShortName and BranchName, and each keeps a {0}
 * placeholder for the caller to fill.
 */
namespace Sellerix.Storage.Tool
{
    /// <summary>
    /// Hold application global settings and configuration defaults
    /// </summary>
    public static class AppConfig
    {
        public static string GoogleApplicationName { get; set; }

        public static string ProjectShortName { get; set; }

        public static string BranchName { get; set; }

        public static string ConfigPath { get; set; }

        public static string StorageDocPattern
        {
            get
            {
                // With ProjectShortName "Abc" and BranchName "dev" this yields "Abc Storage
                // {0}-dev". With an empty or null branch it yields "Abc Storage {0}-Main". A null
                // ProjectShortName concatenates as empty, giving " Storage {0}-Main".
                var name = ProjectShortName  + " Storage {0}";

                if (!string.IsNullOrEmpty(BranchName))
                {
                    name = name  + "-" + BranchName;
                }
                else
                {
                    name = name  + "-Main";
                }

                return name;
            }
        }

        public static string LocalizationDocPattern
        {
            get
            {
                // Uses the same branch suffix rule as StorageDocPattern, with "Localization" added
                // to the name.
                var name = ProjectShortName  + " Storage Localization {0}";

                if (!string.IsNullOrEmpty(BranchName))
                {
                    name = name + "-" + BranchName;
                }
                else
                {
                    name = name + "-Main";
                }

                return name;
            }
        }
    }
}
