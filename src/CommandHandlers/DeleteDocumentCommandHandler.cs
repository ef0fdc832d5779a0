using Spectre.Console;
using Sellerix.Storage.Tool;
using Services;
using System;
using System.CommandLine.Invocation;
using System.CommandLine.IO;
using System.Threading.Tasks;

namespace CommandHandlers
{
    /// <summary>
    /// Handler for the delete document command
    /// </summary>
    internal class DeleteDocumentCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Document name
        /// </summary>
        public string DocName { get; set; }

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
            // Only ConfigPath is checked, although the message asks for the project short name.
            if (string.IsNullOrEmpty(AppConfig.ConfigPath))
            {
                throw new Exception("ConfigPath not correct, pls set Project Short Name");
            }

            // An empty document name returns -1 without printing anything.
            if (string.IsNullOrEmpty(DocName))
            {
                return Task.FromResult(-1);
            }

            var docService = new DocumentService();
            // The success line below is printed only if a document was found and deleted.
            if (!docService.DeleteStorageDoc(DocName))
            {
                AnsiConsole.Write(new Text("File not found " + DocName + ".", new Style(Color.Red)));
                return Task.FromResult(-1);
            }

            AnsiConsole.WriteLine();
            AnsiConsole.WriteLine("File was deleted " + DocName + ".");

            return Task.FromResult(0);
        }
    }
}
