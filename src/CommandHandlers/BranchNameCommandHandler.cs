/*
 * Handles the branch-name command by copying the bound BranchName into the shared AppConfig,
 * returning 0 on success and -1 with a red console message when the name is null or empty.
 */
using System.CommandLine.Invocation;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using Microsoft.Extensions.Logging;
using Spectre.Console;
using Sellerix.Storage.Tool;

namespace CommandHandlers
{
    internal class BranchNameCommandHandler : ICommandHandler
    {
        public string BranchName { get; set; } = null!;

        public int Invoke(InvocationContext context)
        {
            // The synchronous entry point blocks on InvokeAsync, which never awaits and always
            // returns an already completed task.
            return InvokeAsync(context).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public Task<int> InvokeAsync(InvocationContext context)
        {
            if (string.IsNullOrEmpty(BranchName))
            {
                AnsiConsole.Write(new Text("Branch name is empty, pls set branch name.",
                    new Style().Foreground(Color.Red)));
                return Task.FromResult(-1);
            }
            
            // Only reached with a non-empty name, so AppConfig never receives an empty value from
            // here.
            AppConfig.BranchName = BranchName;
            AnsiConsole.WriteLine("Branch name added - " + BranchName + ".");
            
            return Task.FromResult(0);
        }
    }
}
