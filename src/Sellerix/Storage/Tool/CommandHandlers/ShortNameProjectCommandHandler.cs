/*
 * Handler that stores a non-empty project short name in AppConfig.ProjectShortName, echoes it and
 * returns 0; an empty value prints a red error and returns -1. The copy handler refuses to run
 * while this value is unset.
 */
using System.CommandLine.Invocation;
using Spectre.Console;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class ShortNameProjectCommandHandler : ICommandHandler
{
    public string ProjectShortName { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (string.IsNullOrEmpty(ProjectShortName))
        {
            AnsiConsole.Write(new Text("Project short name is empty, pls set project short name.", new Style(Color.Red)));
                
            return -1;
        }

        AppConfig.ProjectShortName = ProjectShortName;

        AnsiConsole.WriteLine("Short project name is - " + ProjectShortName + ".");

        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
