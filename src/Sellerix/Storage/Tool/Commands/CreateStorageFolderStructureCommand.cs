/*
 * Declares the "create_structure" command with one required option, --envName or -env. Its value
 * names the environment folder, and with it the archive folder, to be ensured under the project's
 * Storages folder.
 */
using System.CommandLine;
using Sellerix.Storage.Tool.CommandHandlers;

namespace Sellerix.Storage.Tool.Commands;

internal class CreateStorageFolderStructureCommand : Command
{
    private const string CommandName = "create_structure";

    protected static string CommandDescription => @"check storage folder structure for environment
			'create_structure {nameEnv} - create storage folder structure for env;
";

    public CreateStorageFolderStructureCommand() :
        base(CommandName, CommandDescription)
    {
        Option<string> envNameOption = new(
            new[] { "--envName", "-env" },
            "Environment name");

        envNameOption.IsRequired = true;
        AddOption(envNameOption);
    }
}
