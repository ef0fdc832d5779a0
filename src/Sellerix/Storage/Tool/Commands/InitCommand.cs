/*
 * Declares the "init" command with one required option, --configlink or -cfgl, carrying the path
 * of the credential file later read for Google authentication.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class InitCommand : Command
{
    private const string CommandName = "init";

    public InitCommand() : base(CommandName, "init config.")
    {
        Option<string> optionConfigLink = new(
            new[] { "--configlink", "-cfgl" },
            "Config Link");

        optionConfigLink.IsRequired = true;

        AddOption(optionConfigLink);
    }
}
