// Stand-in for CYVITIX.Service.Base, which can't be had here: what a request carries on to the services.
using Microsoft.AspNetCore.Http;

namespace CYVITIX.Service.Base.Services.Context;

public interface IRequestData
{
    string? Authorization { get; }
}

/// <summary>
/// Reads the current request; the host registers it.
/// </summary>
public class RequestData(IHttpContextAccessor accessor) : IRequestData
{
    public string? Authorization => accessor.HttpContext?.Request.Headers.Authorization;
}
