// Stand-in for the ServiceRegister library, which can't be had here: a module marker, the singleton
// attribute, and the registration that a host calls with a module.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace ServiceRegister;

/// <summary>
/// Marks the assembly of a loadable module.
/// </summary>
public interface IModule
{
}

/// <summary>
/// A lazy singleton is created on first use; any other at host start.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SingletonServiceAttribute(bool lazySingleton) : Attribute
{
    public bool LazySingleton { get; } = lazySingleton;
}

public static class ModuleRegistration
{
    /// <summary>
    /// Registers each [SingletonService] class of the module's assembly as one singleton under itself
    /// and each of its interfaces.
    /// </summary>
    public static IServiceCollection RegisterModule<TModule>(this IServiceCollection services) where TModule : IModule
    {
        var eager = new List<Type>();
        foreach (var type in typeof(TModule).Assembly.GetTypes())
        {
            var attribute = type.GetCustomAttribute<SingletonServiceAttribute>();
            if (attribute is null)
            {
                continue;
            }

            services.AddSingleton(type);
            foreach (var contract in type.GetInterfaces())
            {
                services.AddSingleton(contract, provider => provider.GetRequiredService(type));
            }

            if (!attribute.LazySingleton)
            {
                eager.Add(type);
            }
        }

        services.AddSingleton<IHostedService>(provider => new EagerSingletons(provider, eager));
        return services;
    }

    private sealed class EagerSingletons(IServiceProvider provider, List<Type> types) : IHostedService
    {
        public Task StartAsync(CancellationToken cancellationToken)
        {
            types.ForEach(type => provider.GetRequiredService(type));
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
