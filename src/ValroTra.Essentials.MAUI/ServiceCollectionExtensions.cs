/*
 * Registers StoreService as one shared instance and binds the caller's StoreOptions setup to the
 * options system, which the service reads through IOptions.
 */
using Microsoft.Extensions.DependencyInjection;
using ValroTra.Essentials.MAUI.Store;

namespace ValroTra.Essentials.MAUI;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddStoreService(this IServiceCollection services, Action<StoreOptions> configureOptions)
    {
        services.Configure(configureOptions);
        services.AddSingleton<StoreService>();
        return services;
    }
}
