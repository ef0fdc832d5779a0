/*
 * Command handler that copies a non-empty branch name into the static AppConfig.BranchName and
 * returns 0; an empty name prints a red message and returns -1. The async entry point only wraps
 * the synchronous result.
 */
using System.CommandLine.Invocation;
using Spectre.Console;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class BranchNameCommandHandler : ICommandHandler
{
    public string BranchName { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (string.IsNullOrEmpty(BranchName))
        {
            AnsiConsole.Write(new Text("Branch name is empty, pls set branch name.", new Style(Color.Red)));
            return -1;
        }

        AppConfig.BranchName = BranchName;

        return 0;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
