/*
 * Declares the copydoc command, which takes two required environment names and a document type.
 * The type is limited to storage, loc or all and defaults to all. CopyDocumentCommandHandler maps
 * storage to a storage-only copy and loc to a localization-only copy.
 */
using System.CommandLine;

namespace Commands
{
    class CopyDocumentCommand : Command
    {
        private const string CommandName = "copydoc";
        private readonly Func<string> _defaultDocTypeOption = () => "all";

        private static string CommandDescription => @"Copy storage, localization documents from environment
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo' -type 'storage'' - copy only storage doc from env to env;
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo' -type 'loc'' - copy only localization doc from env to env;
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo''  - copy storage doc with localization from env to env;
";

        /// <summary>
        /// Copy storage/localization document from one env to another env
        /// </summary>
        public CopyDocumentCommand() : base(CommandName, CommandDescription)
        {
            var fromOption = new Option<string>(new[] { "--nameenvfrom", "-envfrom", }, "Source Env name")
            {
                IsRequired = true
            };

            AddOption(fromOption);

            var toOption = new Option<string>(new[] { "--nameenvto", "-envto" }, "Destination Env name")
            {
                IsRequired = true
            };

            AddOption(toOption);

            // When -type is absent, the delegate supplies "all". The handler copies both documents
            // for any value that contains neither "storage" nor "loc", so "all" takes that path.
            var docTypeOption = new Option<string>(new[] { "--doctype", "-type" }, _defaultDocTypeOption, "Document type: storage or localization");
            docTypeOption.FromAmong("storage", "loc", "all");

            AddOption(docTypeOption);
        }
    }
}
