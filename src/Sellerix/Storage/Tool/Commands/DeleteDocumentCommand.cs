/*
 * Declares the "deletedoc" command with one required option, --docName or -doc, naming the Drive
 * document to remove. The delete lookup compares names case-sensitively, so the name must match
 * exactly.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class DeleteDocumentCommand : Command
{
    private const string CommandName = "deletedoc";

    protected static string CommandDescription => @"delete storage or localization document
			'deletedoc {docName}' - delete storage doc by name;
";

    public DeleteDocumentCommand() :
        base(CommandName, CommandDescription)
    {
        Option<string> docNameOption = new(
            new[] { "--docName", "-doc" },
            "Document name");

        docNameOption.IsRequired = true;
        AddOption(docNameOption);
    }
}
