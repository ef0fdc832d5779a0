/*
 * Handler that stores a non-empty project name as AppConfig.GoogleApplicationName. DocumentService
 * later uses that value as the project folder name, and the copy handler requires it. An empty
 * name prints a red error and returns -1.
 */
using System.CommandLine.Invocation;
using Spectre.Console;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class ProjectCommandHandler : ICommandHandler
{
    public string ProjectName { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (string.IsNullOrEmpty(ProjectName))
        {
            AnsiConsole.Write(new Text("Project name is empty, pls set project name.", new Style(Color.Red)));
            return -1;
        }

        AppConfig.GoogleApplicationName = ProjectName;

        AnsiConsole.WriteLine("Project name added - " + ProjectName + ".");

        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
