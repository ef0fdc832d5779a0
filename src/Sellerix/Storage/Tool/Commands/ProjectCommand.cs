/*
 * Declares the "projectname" command with one required option for the project name, reachable as
 * --projectname or -p_name.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class ProjectCommand : Command
{
    private const string CommandName = "projectname";

    protected static string CommandDescription => "project name.";

    public ProjectCommand() : base(CommandName, CommandDescription)
    {
        Option<string> optionProject = new(
            new[] { "--projectname", "-p_name" },
            "Project name");

        optionProject.IsRequired = true;

        AddOption(optionProject);
    }
}
