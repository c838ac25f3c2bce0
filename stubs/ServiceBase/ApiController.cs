// Stand-in for CYVITIX.Service.Base, which can't be had here: the base of the module's controllers.
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using Grpc.Core;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;

namespace CYVITIX.Service.Base.Controllers;

[ApiController]
[Route("api/[controller]")]
public abstract class ApiController : ControllerBase
{
    protected ApiController(ILogger logger)
    {
        Logger = logger;
    }

    protected ILogger Logger { get; }

    /// <summary>
    /// 503 for a ServiceNotAvaliableResponse, else 200 with the response.
    /// </summary>
    protected IActionResult FormatResponse(object response, string actionName)
    {
        if (response is ServiceNotAvaliableResponse unavailable)
        {
            Logger.LogWarning("{Action}: {Service} is not available", actionName, unavailable.ServiceName);
            return StatusCode(503, unavailable);
        }

        return Ok(response);
    }

    protected IActionResult FormatResponse(GrpcError error)
    {
        return BadRequest(new ErrorResponse(error));
    }

    /// <summary>
    /// Call options that carry the cancellation token and the caller's Authorization header.
    /// </summary>
    protected CallContext ConfigureCallContext(IRequestData requestData, CancellationToken cancellationToken)
    {
        var headers = new Metadata();
        if (!string.IsNullOrEmpty(requestData.Authorization))
        {
            headers.Add("Authorization", requestData.Authorization);
        }

        return new CallContext(new CallOptions(headers, cancellationToken: cancellationToken));
    }
}
