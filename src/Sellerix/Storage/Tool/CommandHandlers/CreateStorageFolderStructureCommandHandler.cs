/*
 * Handler that takes a non-empty environment name and has DocumentService find the project folder
 * and create any missing Storages, environment and archive folders beneath it. It then prints
 * "Done." in green; an empty name returns -1 with no output.
 */
using System.CommandLine.Invocation;
using Spectre.Console;
using Sellerix.Storage.Tool.Services;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class CreateStorageFolderStructureCommandHandler : ICommandHandler
{
    public string EnvName { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (string.IsNullOrEmpty(EnvName))
        {
            return -1;
        }

        var documentService = new DocumentService();

        documentService.CheckStorageFolderStructure(EnvName);

        AnsiConsole.Write(new Text("Done.", new Style(Color.Green)));
        
        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
