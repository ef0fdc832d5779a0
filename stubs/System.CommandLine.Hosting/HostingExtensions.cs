// Stand-in for System.CommandLine.Hosting, which no registry here serves: only the two members
// that this tool calls. Binding is handed to the served System.CommandLine.NamingConventionBinder.
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.NamingConventionBinder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace System.CommandLine.Hosting
{
    public static class HostingExtensions
    {
        /// <summary>
        /// Builds a host for each invocation from the factory and the configure action, and runs the
        /// rest of the invocation, the command's handler included, while the host is started.
        /// </summary>
        public static CommandLineBuilder UseHost(this CommandLineBuilder builder,
            Func<string[], IHostBuilder> hostBuilderFactory, Action<IHostBuilder> configureHost)
        {
            return builder.AddMiddleware(async (context, next) =>
            {
                var hostBuilder = hostBuilderFactory(context.ParseResult.UnmatchedTokens.ToArray());
                hostBuilder.Properties[typeof(InvocationContext)] = context;
                configureHost(hostBuilder);

                using var host = hostBuilder.Build();
                context.BindingContext.AddService(typeof(IHost), _ => host);

                await host.StartAsync(context.GetCancellationToken());
                await next(context);
                await host.StopAsync();
            });
        }

        /// <summary>
        /// When the invoked command is a TCommand, it runs a THandler taken from the host's services,
        /// with the handler's properties bound by name from the command's options.
        /// </summary>
        public static IHostBuilder UseCommandHandler<TCommand, THandler>(this IHostBuilder builder)
            where TCommand : Command
            where THandler : ICommandHandler
        {
            builder.ConfigureServices(services => services.AddTransient(typeof(THandler)));

            var context = (InvocationContext)builder.Properties[typeof(InvocationContext)];
            if (context.ParseResult.CommandResult.Command is TCommand command)
            {
                command.Handler = new HostedCommandHandler(typeof(THandler));
            }

            return builder;
        }

        private class HostedCommandHandler : ICommandHandler
        {
            private readonly Type _handlerType;

            public HostedCommandHandler(Type handlerType)
            {
                _handlerType = handlerType;
            }

            public int Invoke(InvocationContext context) => InvokeAsync(context).GetAwaiter().GetResult();

            public Task<int> InvokeAsync(InvocationContext context)
            {
                var host = (IHost)context.BindingContext.GetService(typeof(IHost))!;
                var handler = (ICommandHandler)host.Services.GetRequiredService(_handlerType);
                new ModelBinder(_handlerType).UpdateInstance(handler, context.BindingContext);

                return handler.InvokeAsync(context);
            }
        }
    }
}
