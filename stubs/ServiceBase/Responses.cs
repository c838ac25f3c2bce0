// Stand-in for CYVITIX.Service.Base, which can't be had here: the bodies of the controllers' error answers.
namespace CYVITIX.Service.Base.Models.Responses;

public class ServiceNotAvaliableResponse(string serviceName)
{
    public string ServiceName { get; } = serviceName;

    public string Message { get; } = $"{serviceName} is not available";
}

public class ErrorResponse(GrpcError error)
{
    public int Code { get; } = error.Code;

    public string Message { get; } = error.Message;
}
