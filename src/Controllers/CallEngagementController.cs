/*
 * Exposes two POST actions that each find the call engagement service through discovery, forward
 * the request body to it with a call context built from the current request data, and turn the
 * outcome into an action result. Both actions take the same steps in the same order: no service
 * gives the service-not-available response, a reply carrying an error is formatted from that error
 * alone, and anything else returns the whole wrapped reply.
 */
using Microsoft.AspNetCore.Authorization;
using CYVITIX.CallEngagement.Contract.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.CallEngagement.Contract.Models;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;

namespace CYVITIX.CallEngagement.Contract.Controllers;

/// <summary>
/// Authorization applies to every action in this controller.
/// </summary>
[Authorize]
public class CallEngagementController : ApiController
{
    private readonly IDiscoverableService<ICallEngagementService> _serviceDiscovery;
    private readonly IRequestData _requestData;

    public CallEngagementController(
        IDiscoverableService<ICallEngagementService> serviceDiscovery,
        ILogger<CallEngagementController> logger,
        IRequestData requestData) : base(logger)
    {
        _serviceDiscovery = serviceDiscovery;
        _requestData = requestData;
    }

    [HttpPost("getCallEngagement")]
    [ProducesResponseType(typeof(EngagementResponse<CallEngagementResponse>), 200)]
    [ProducesResponseType(typeof(ServiceNotAvaliableResponse), 503)]
    [ProducesResponseType(typeof(ErrorResponse), 400)]
    public async Task<IActionResult> GetCallEngagementAsync([FromBody] GetCallEngagementRequest request, CancellationToken cancellationToken = default)
    {
        // Looked up on every request rather than stored in the constructor; the same token goes to
        // the lookup and to the call context.
        ICallEngagementService? service = await _serviceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);

        // A null service means discovery found no instance, and the response names the missing
        // interface.
        if (service is null)
        {
            return FormatResponse(new ServiceNotAvaliableResponse(nameof(ICallEngagementService)), nameof(GetCallEngagementAsync));
        }

        var callOptions = ConfigureCallContext(_requestData, cancellationToken);
        var response = await service.GetCallEngagementAsync(request, callOptions).ConfigureAwait(false);

        // Only the error is passed here, without the action name that the other two branches
        // supply.
        if (response.Error is not null)
        {
            return FormatResponse(response.Error);
        }

        return FormatResponse(response, nameof(GetCallEngagementAsync));
    }

    [HttpPost("generateCallEngagement")]
    [ProducesResponseType(typeof(EngagementResponse<GenerateCallEngagementResponse>), 200)]
    [ProducesResponseType(typeof(ServiceNotAvaliableResponse), 503)]
    [ProducesResponseType(typeof(ErrorResponse), 400)]
    public async Task<IActionResult> GenerateCallEngagementAsync(
        [FromBody] GenerateCallEngagementRequest request,
        CancellationToken cancellationToken = default)
    {
        // Mirrors the get action step for step; only the remote operation and the payload types
        // differ.
        ICallEngagementService? service = await _serviceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);

        if (service is null)
        {
            return FormatResponse(new ServiceNotAvaliableResponse(nameof(ICallEngagementService)),
                nameof(GenerateCallEngagementAsync));
        }

        var callOptions = ConfigureCallContext(_requestData, cancellationToken);
        var response = await service.GenerateCallEngagementAsync(request, callOptions).ConfigureAwait(false);

        if (response.Error is not null)
        {
            return FormatResponse(response.Error);
        }

        return FormatResponse(response, nameof(GenerateCallEngagementAsync));
    }
}
