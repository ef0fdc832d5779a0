/*
 * Handles a command that checks the storage folder structure for one environment. InvokeAsync
 * first requires AppConfig.GoogleApplicationName and EnvName to be set, then hands EnvName to a
 * new DocumentService and prints a green "Done." when that call returns. All the work runs
 * synchronously, so InvokeAsync returns an already completed task and Invoke simply blocks on it.
 */
using Spectre.Console;
using Spectre.Console.Rendering;
using Sellerix.Storage.Tool;
using Services;
using System;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.Threading.Tasks;

namespace CommandHandlers
{
    /// <summary>
    /// Handler for creating <see cref="CreateStorageFolderStructureCommand"/> command
    /// </summary>
    internal class CreateStorageFolderStructureCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Environment name
        /// </summary>
        public string EnvName { get; set; }

        /// <summary>
        /// Sync process invoker
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public int Invoke(InvocationContext context) => InvokeAsync(context).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Async process invoker
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Task<int> InvokeAsync(InvocationContext context)
        {
            // A missing application name throws instead of returning an exit code, unlike the
            // EnvName check that follows.
            if (string.IsNullOrEmpty(AppConfig.GoogleApplicationName))
            {
                throw new Exception("Project Name (GoogleApplicationName) not set, pls set Project Name");
            }

            // A null or empty EnvName prints a red message and returns -1 without creating
            // DocumentService.
            if (string.IsNullOrEmpty(EnvName))
            {
                AnsiConsole.Write(new Text("Enironment name is not valid, pls repeat.", new Style(Color.Red)));

                return Task.FromResult(-1);
            }

            var documentService = new DocumentService();
            // The check returns no result that is inspected here, so "Done." is printed whenever
            // the call returns without throwing.
            documentService.CheckStorageFolderStructure(EnvName);

            AnsiConsole.Write(new Text("Done.", new Style(Color.Green)));

            return Task.FromResult(0);
        }
    }
}
