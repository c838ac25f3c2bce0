// Stand-in for CYVITIX.Service.Base, which can't be had here: service discovery, by address from the
// configuration section Services.
using System.Collections.Concurrent;
using Grpc.Net.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc.Client;

namespace CYVITIX.Service.Base.Models.Discovery
{
    public interface IServiceContract
    {
        string ServiceName { get; }
    }
}

namespace CYVITIX.Service.Base.Services.Discovery
{
    public interface IDiscoverableService<T>
    {
        Task<T> GetServiceAsync(CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Told of services that appear or disappear.
    /// </summary>
    public interface IServiceUpdateListener
    {
    }

    public abstract class DiscoverableService<T>(IServiceProvider services, IConfiguration configuration)
        : IDiscoverableService<T> where T : class
    {
        private readonly ConcurrentDictionary<string, T> _clients = new();

        public abstract string ServiceName { get; }

        public virtual Task<T> GetServiceAsync(CancellationToken cancellationToken = default)
        {
            return GetServiceAsync(ServiceName, cancellationToken);
        }

        /// <summary>
        /// Reads the address on every call; null where none is set. One client per address.
        /// </summary>
        protected Task<T> GetServiceAsync(string serviceName, CancellationToken cancellationToken)
        {
            var address = configuration[$"Services:{serviceName}"];
            if (string.IsNullOrEmpty(address))
            {
                return Task.FromResult<T>(null!);
            }

            return Task.FromResult(_clients.GetOrAdd(address, _ => GrpcChannel.ForAddress(address,
                new GrpcChannelOptions { LoggerFactory = services.GetService<ILoggerFactory>() }).CreateGrpcService<T>()));
        }
    }
}
