/*
 * Resolves the call engagement service through the shared discovery base class, looking it up by
 * the name taken from its own contract instance, so ServiceName and the lookup always use the same
 * string.
 */
using Microsoft.Extensions.Configuration;
using ServiceRegister;
using CYVITIX.Service.Base.Models.Discovery;
using CYVITIX.Service.Base.Services.Discovery;

namespace CYVITIX.CallEngagement.Contract.Services;

[SingletonService(lazySingleton: false)]
public class DiscoverableCallEngagementService
    : DiscoverableService<ICallEngagementService>, IDiscoverableService<ICallEngagementService>, IServiceUpdateListener
{
    private readonly CallEngagementContract _contract = new();

    public DiscoverableCallEngagementService(IServiceProvider services, IConfiguration configuration)
        : base(services, configuration)
    {
    }

    public override string ServiceName => _contract.ServiceName;

    public override Task<ICallEngagementService> GetServiceAsync(CancellationToken cancellationToken = default)
    {
        // Forwards to the base lookup overload that takes an explicit service name.
        return GetServiceAsync(_contract.ServiceName, cancellationToken);
    }
}
