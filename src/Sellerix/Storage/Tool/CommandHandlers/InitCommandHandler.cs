/*
 * Handler that records the given path through AppConfigHandler and succeeds only if that file
 * exists. An empty or missing path ends in one red error and -1; for a missing path,
 * AppConfigHandler's own message is printed first.
 */
using System.CommandLine;
using System.CommandLine.Invocation;
using Spectre.Console;

namespace Sellerix.Storage.Tool.CommandHandlers;

internal class InitCommandHandler : ICommandHandler
{
    public string ConfigLink { get; set; } = null!;

    public int Invoke(InvocationContext context)
    {
        if (!string.IsNullOrEmpty(ConfigLink))
        {
            if (AppConfigHandler.LoadConfig(ConfigLink))
                return 0;
        }

        AnsiConsole.Write(new Text("Link is not valid, pls repeat.", new Style(Color.Red)));

        return -1;
    }

    public Task<int> InvokeAsync(InvocationContext context)
    {
        return Task.FromResult(Invoke(context));
    }
}
