/*
 * Declares the "branchname" command with one required string option, reachable as --branchName or
 * -branch. Because the option is required, parsing reports an error when it is absent.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class BranchNameCommand : Command
{
    private const string CommandName = "branchname";

    protected static string CommandDescription => "branch name";

    public BranchNameCommand() : base(CommandName, CommandDescription)
    {
        Option<string> optionBranchName = new(
            new[] { "--branchName", "-branch" },
            "Branch name");

        optionBranchName.IsRequired = true;

        AddOption(optionBranchName);
    }
}
