/*
 * Validates the init options in order and copies them into the shared AppConfig. The config link
 * must be non-empty and name an existing file, and then the project name and the short name must
 * each be non-empty. Any failure prints a red message and returns -1, and success returns 0.
 */
using System.CommandLine.Hosting;
using System.CommandLine.Invocation;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Spectre.Console;
using Sellerix.Storage.Tool;

namespace CommandHandlers
{
    internal class InitCommandHandler : ICommandHandler
    {
        public string ConfigLink { get; set; } = null!;
        public string ProjectName { get; set; } = null!;
        public string ProjectShortName { get; set; } = null!;
        public int Invoke(InvocationContext context)
        {
            return InvokeAsync(context).ConfigureAwait(false).GetAwaiter().GetResult();
        }
        
        public Task<int> InvokeAsync(InvocationContext context)
        {
            // Because of short-circuiting, LoadConfig runs only for a non-empty link, and it
            // records the path in AppConfigHandler.ConfigPath even when the file is missing.
            if (string.IsNullOrEmpty(ConfigLink) || !AppConfigHandler.LoadConfig(ConfigLink))
            {
                AnsiConsole.Write(new Text("Link is not valid, pls repeat.", new Style().Foreground(Color.Red)));
                return Task.FromResult(-1);
            }

            if (string.IsNullOrEmpty(ProjectName))
            {
                AnsiConsole.Write(new Text("Project name is empty, pls set project name.", new Style().Foreground(Color.Red)));
                return Task.FromResult(-1);
            }
            
            AppConfig.GoogleApplicationName = ProjectName;
            AnsiConsole.WriteLine("Project name added - " + ProjectName + ".");
            
            // An empty short name fails after the project name is already stored in AppConfig, so
            // that earlier assignment stays in place.
            if (string.IsNullOrEmpty(ProjectShortName))
            {
                AnsiConsole.Write(new Text("Project short name is empty, pls set project short name.", new Style().Foreground(Color.Red)));
                return Task.FromResult(-1);
            }
            
            AppConfig.ProjectShortName = ProjectShortName;
            AnsiConsole.WriteLine("Short project name is - " + ProjectShortName + ".");

            return Task.FromResult(0);
        }
    }
}
