// Stand-in for the remote CallEngagement service, which can't be had here: it records which calls
// were generated, in memory, and makes up no scores, transcript or bookmarks.
using System.Collections.Concurrent;
using CYVITIX.CallEngagement.Contract.Models;
using CYVITIX.CallEngagement.Contract.Services;
using CYVITIX.Service.Base.Models;
using Grpc.Core;
using ProtoBuf.Grpc;

namespace CYVITIX.CallEngagement.Stub;

public class CallEngagementStandIn : ICallEngagementService
{
    private const string Completed = "completed";

    private readonly ConcurrentDictionary<string, DateTime> _generated = new();

    public Task<EngagementResponse<CallEngagementResponse>> GetCallEngagementAsync(
        GetCallEngagementRequest request,
        CallContext context = default)
    {
        if (string.IsNullOrEmpty(request.CallId))
        {
            return Task.FromResult(new EngagementResponse<CallEngagementResponse>(MissingCallId()));
        }

        var response = new CallEngagementResponse { CallId = request.CallId };
        if (_generated.TryGetValue(request.CallId, out var updatedAt))
        {
            response.Available = true;
            response.Status = Completed;
            response.UpdatedAt = updatedAt;
            response.Details = request.IncludeDetails ? new EngagementDetails() : null;
        }

        return Task.FromResult(new EngagementResponse<CallEngagementResponse>(response));
    }

    public Task<EngagementResponse<GenerateCallEngagementResponse>> GenerateCallEngagementAsync(
        GenerateCallEngagementRequest request,
        CallContext context = default)
    {
        if (string.IsNullOrEmpty(request.CallId))
        {
            return Task.FromResult(new EngagementResponse<GenerateCallEngagementResponse>(MissingCallId()));
        }

        var replaces = false;
        _generated.AddOrUpdate(request.CallId, DateTime.UtcNow, (_, _) =>
        {
            replaces = true;
            return DateTime.UtcNow;
        });

        return Task.FromResult(new EngagementResponse<GenerateCallEngagementResponse>(new GenerateCallEngagementResponse
        {
            CallId = request.CallId,
            Status = Completed,
            Replaces = replaces,
        }));
    }

    private static GrpcError MissingCallId() =>
        new() { Code = (int)StatusCode.InvalidArgument, Message = "CallId is required" };
}
