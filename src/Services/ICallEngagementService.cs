/*
 * Defines the two remote operations as a code-first gRPC contract for protobuf-net; each takes a
 * request plus an optional call context and returns its payload wrapped in EngagementResponse.
 */
using System.ServiceModel;
using ProtoBuf.Grpc;
using CYVITIX.CallEngagement.Contract.Models;

namespace CYVITIX.CallEngagement.Contract.Services;

[ServiceContract]
public interface ICallEngagementService
{
    [OperationContract]
    Task<EngagementResponse<CallEngagementResponse>> GetCallEngagementAsync(
        GetCallEngagementRequest request,
        CallContext context = default);

    [OperationContract]
    Task<EngagementResponse<GenerateCallEngagementResponse>> GenerateCallEngagementAsync(
        GenerateCallEngagementRequest request,
        CallContext context = default);
}
