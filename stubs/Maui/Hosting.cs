// Stand-in for Microsoft.Maui.Hosting, Microsoft.Maui.Controls.Hosting and CommunityToolkit.Maui (not served here):
// the app builder on the real Microsoft.Extensions dependency injection and configuration.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp
    {
        internal MauiApp(IServiceProvider services) => Services = services;

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder() => new();
    }

    public sealed class MauiAppBuilder
    {
        readonly MauiHandlersCollection _handlers = new();

        internal MauiAppBuilder()
        {
            Services.AddSingleton<IConfiguration>(Configuration);
            Services.AddSingleton(_handlers);
        }

        public IServiceCollection Services { get; } = new ServiceCollection();

        public ConfigurationManager Configuration { get; } = new();

        // Fonts are look: nothing to do.
        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate) => this;

        public MauiAppBuilder ConfigureMauiHandlers(Action<MauiHandlersCollection> configureDelegate)
        {
            configureDelegate(_handlers);
            return this;
        }

        public MauiApp Build() => new(Services.BuildServiceProvider());
    }

    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string? alias = null);
    }

    public sealed class MauiHandlersCollection
    {
        readonly Dictionary<Type, Type> _handlers = new();

        public MauiHandlersCollection AddHandler(Type viewType, Type handlerType)
        {
            _handlers[viewType] = handlerType;
            return this;
        }

        internal Type? Find(Type viewType)
        {
            for (var type = viewType; type != null; type = type.BaseType)
                if (_handlers.TryGetValue(type, out var handler)) return handler;
            return null;
        }
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : Application
        {
            builder.Services.AddSingleton<Application, TApp>();
            return builder;
        }
    }
}

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Registers nothing here. The toolkit's real method adds its services and handlers.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
