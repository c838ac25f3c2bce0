/*
 * Describes the call engagement service to discovery: a fixed name, a version, a key, and default
 * service and gateway addresses.
 */
using ServiceRegister;
using CYVITIX.Service.Base.Models.Discovery;

namespace CYVITIX.CallEngagement.Contract;

public class CallEngagementContract : IServiceContract
{
    public string ServiceName => "CYVITIX.CallEngagement";

    /// <summary>
    /// Read from this assembly's version, so every instance reports the same value.
    /// </summary>
    public string ServiceVersion { get; } = $"{typeof(CallEngagementContract).Assembly.GetName().Version}";

    public string SecurityKey { get; set; } = string.Empty;

    public string ServiceUrl { get; set; } = "https://localhost:5090";

    public string GatewayUrl { get; set; } = "https://localhost:5000";
}

public class CallEngagementModule : IModule
{
}
