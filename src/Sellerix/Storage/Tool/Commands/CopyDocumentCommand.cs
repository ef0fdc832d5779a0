/*
 * Declares the "copydoc" command with required source and target environment options and an
 * optional document type. The type option's default factory yields "all". The multi-line
 * description is the help text and lists the three type choices.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class CopyDocumentCommand : Command
{
    private const string CommandName = "copydoc";

    private static string CommandDescription => @"copy storage, localization documents from environment
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo' -type 'storage'' - copy only storage doc from env to env;
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo' -type 'loc'' - copy only localization doc from env to env;
			'copydoc -envfrom 'nameEnvFrom' -envto 'nameEnvTo''  - copy storage doc with localization from env to env;
";

    /// <summary>
    /// Passed as a default-value factory to the Option constructor. "all" contains neither
    /// "storage" nor "loc", so the handler treats an omitted -type as a request to copy both
    /// documents.
    /// </summary>
    private readonly Func<string> _defaultDocTypeOption = () => "all";

    public CopyDocumentCommand() : base(CommandName, CommandDescription)
    {
        Option<string> envFromOption = new(
            new[] { "--nameenvfrom", "-envfrom" },
            "Source Env name");

        envFromOption.IsRequired = true;
        AddOption(envFromOption);

        Option<string> envToOption = new(
            new[] { "--nameenvto", "-envto" },
            "Destination Env name");

        envToOption.IsRequired = true;
        AddOption(envToOption);

        Option<string> docType = new(
            new[] { "--doctype", "-type" }, _defaultDocTypeOption,
            "Document type: storage or localization");

        docType.IsRequired = false;
        AddOption(docType);
    }
}
