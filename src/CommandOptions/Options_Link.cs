/*
 * Holds option values in plain classes, one per command, each with only settable string properties
 * and no validation or logic of its own. Any property that is never assigned stays null.
 */
using System.CommandLine;

namespace CommandOptions
{
    class InitOptions
    {
        public string ConfigLink { get; set; }
        public string ProjectName { get; set; }
        public string ProjectShortName { get; set; }
    }

    class CopyDocumentOptions
    {
        public string NameEnvFrom { get; set; }
        public string NameEnvTo { get; set; }
        public string DocType { get; set; }
    }

    class DeleteDocumentOptions
    {
        public string DocName { get; set; }
    }

    class BranchNameOptions
    {
        public string BranchName { get; set; }
    }

    class CreateStorageFolderStructureOptions
	{
        public string EnvName { get; set; }
    }
}
