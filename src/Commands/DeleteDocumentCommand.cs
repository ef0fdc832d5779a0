/*
 * Declares the deletedoc command, whose only input is a required document name option.
 */
using System.CommandLine;

namespace Commands
{
    class DeleteDocumentCommand : Command
    {
        private const string CommandName = "deletedoc";

        protected static string CommandDescription => @"Delete storage or localization document
			'deletedoc {docName}' - delete storage doc by name;
";

        public string DocName { get; set; }

        /// <summary>
        /// Delete storage or localization document
        /// </summary>
        public DeleteDocumentCommand() : base(CommandName, CommandDescription)
        {
            // The name should follow the storage naming pattern, for example Storage_ followed by
            // the environment name.
            var docNameOption = new Option<string>(new[] { "--docname", "-doc" }, "Document name")
            {
                IsRequired = true
            };

            AddOption(docNameOption);
        }
    }
}
