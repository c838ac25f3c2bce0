// Stand-in for CYVITIX.Service.Base, which can't be had here: the models that its services answer with.
using System.Runtime.Serialization;

namespace CYVITIX.Service.Base.Models;

/// <summary>
/// A gRPC answer carrying either data or an error; the derived message declares the fields.
/// </summary>
public abstract class GrpcDataResponse<T>
{
    public abstract GrpcError Error { get; set; }

    public abstract T Data { get; set; }
}

[DataContract]
public class GrpcError
{
    [DataMember(Order = 1)]
    public int Code { get; set; }

    [DataMember(Order = 2)]
    public string Message { get; set; } = string.Empty;
}
