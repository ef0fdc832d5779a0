/*
 * Builds the command-line tree with InitCommand as the root and three subcommands. It maps each
 * subcommand to its handler class through the generic host, then parses and runs the arguments.
 * The invoked handler's integer result, or the parser's own code, becomes the process exit code.
 */
using CommandHandlers;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Commands;
using System;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Hosting;
using System.CommandLine.Parsing;
using System.Threading.Tasks;

namespace Sellerix.Storage.Tool
{
    /// <summary>
    /// Command line tool for storage management
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Main entry point
        /// </summary>
        /// <param name="args"></param>
        public static async Task<int> Main(string[] args)
        {
            
                var rootCommand = new InitCommand()
                {
                    new CopyDocumentCommand(),
                    new CreateStorageFolderStructureCommand(),
                    new DeleteDocumentCommand()
                };

                // UseHost builds a default host from args and clears every logging provider so
                // host messages stay out of the console. It also registers a handler type for each
                // command, which the host constructs when that command is invoked.
                return await new CommandLineBuilder(rootCommand)
                    .UseDefaults()
                    .UseHost(_ => Host.CreateDefaultBuilder(args), builder => builder.ConfigureLogging(loggingBuilder => loggingBuilder.ClearProviders())
                        .UseCommandHandler<CopyDocumentCommand, CopyDocumentCommandHandler>()
                        .UseCommandHandler<CreateStorageFolderStructureCommand, CreateStorageFolderStructureCommandHandler>()
                        .UseCommandHandler<DeleteDocumentCommand, DeleteDocumentCommandHandler>()
                        )
                    .UseDefaults()
                    .Build()
                    .InvokeAsync(args);
        }
    }
}
