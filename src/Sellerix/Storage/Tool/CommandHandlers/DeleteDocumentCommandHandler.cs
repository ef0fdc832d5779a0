/*
 * Handler that deletes a Drive document by its exact name through DocumentService. When no file
 * has that name it prints a red message and returns -1; otherwise it prints a confirmation and
 * returns 0. An empty name returns -1 silently.
 */
using System.CommandLine.Invocation;
using Spectre.Console;
using Sellerix.Storage.Tool.Services;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class DeleteDocumentCommandHandler : ICommandHandler
{
    public string DocName { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (string.IsNullOrEmpty(DocName))
        {
            return -1;
        }

        var documentService = new DocumentService();
        if (!documentService.DeleteStorageDoc(DocName))
        {
            AnsiConsole.Write(new Text("File not found " + DocName + ".", new Style(Color.Red)));
            return -1;
        }

        AnsiConsole.WriteLine();
        AnsiConsole.WriteLine("File was deleted " + DocName + ".");

        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
