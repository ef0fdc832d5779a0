/*
 * Declares the "projectshortname" command with one required option reachable by three aliases:
 * --projectshortname, -p_sh_name and -p_sn. The -p_sn form is the one quoted in the copy handler's
 * error message.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class ShortNameProjectCommand : Command
{
    private const string CommandName = "projectshortname";

    protected static string CommandDescription => "project short name.";

    public ShortNameProjectCommand() : base(CommandName, CommandDescription)
    {
        Option<string> optionShortName = new(
            new[] { "--projectshortname", "-p_sh_name", "-p_sn" },
            "Project short name");

        optionShortName.IsRequired = true;

        AddOption(optionShortName);
    }
}
