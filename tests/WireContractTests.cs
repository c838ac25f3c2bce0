/*
 * Checks the protobuf-net wire form of the CallEngagement contract models without any network.
 * Serializer.DeepClone writes a message to protobuf and reads it back, so a member without a
 * usable field number comes back at its default. A filled data response and an error response are
 * round-tripped and compared, and the two request messages are checked byte for byte.
 */
using System.Text.Json;
using CYVITIX.CallEngagement.Contract.Models;
using CYVITIX.Service.Base.Models;
using ProtoBuf;
using Xunit;

namespace CYVITIX.CallEngagement.Contract.Tests;

public class WireContractTests
{
    [Fact]
    public void FilledDataResponseComesBackWhole()
    {
        // Nearly every member gets a value other than its default, since protobuf omits defaults
        // and a dropped member holding its default would read back the same and go unnoticed.
        var sent = new EngagementResponse<CallEngagementResponse>(new CallEngagementResponse
        {
            CallId = "call-1",
            Available = true,
            Status = "completed",
            RetryAfterSec = 30,
            ScoringVersion = "v2",
            UpdatedAt = new DateTime(2026, 12, 1, 10, 0, 0),
            Summary = new()
            {
                OverallScore = 3.5, MaxScore = 10, Confidence = 0.8, Band = "high", Headline = "calm", Takeaway = "keep",
                Trajectory = "up", DurationMs = 60000, RiskFlags = { "churn" }, AudioStatus = "ok", SemanticStatus = "ok",
                TopicsUp = { new() { Topic = "price", TimeMs = 1000 } }, TopicsDown = { new() { Topic = "wait" } },
            },
            Agent = new() { Score = 4, Confidence = 0.5, RiskFlags = { "rushed" } },
            Recording = new() { Url = "http://localhost/r.wav", MimeType = "audio/wav", ExpiresAt = new DateTime(2026, 12, 2) },
            Chart = new() { StepMs = 1000, WindowMs = 5000, Points = { 1, 2.5 }, AgentPoints = { 3 } },
            Talk = new() { AgentPercent = 40, CustomerPercent = 50, SilencePercent = 8, OverlapPercent = 2 },
            Transcript = { new() { Id = "s1", Speaker = "agent", StartMs = 10, EndMs = 900, Score = 0.7, Text = "hello", Reason = "warm" } },
            Bookmarks =
            {
                new()
                {
                    Id = "b1", TimestampMs = 500, Title = "offer", Category = "sales", Colour = "red", Icon = "star",
                    SegmentId = "s1", ReplySegmentId = "s2", Score = 0.9, Level = 2, AgentVerdict = "good", Reason = "why",
                    ActionTypes = { "follow_up" }, BookmarkType = "moment", Source = "ai",
                },
            },
            Details = new()
            {
                EngineVersion = "e1",
                Windows =
                {
                    new()
                    {
                        Index = 1, StartMs = 5, EndMs = 5000, IsPartial = true, CustomerScore = 2, CustomerConfidence = 0.6,
                        CustomerSubScores = { new() { Name = "tone", Value = 0.5 } }, AgentScore = 3,
                        AgentSubScores = { new() { Name = "pace" } }, RiskFlags = { "silence" }, AgentRiskFlags = { "talkover" },
                        FeaturesJson = "{\"pitch\":1}",
                    },
                },
                Events =
                {
                    new()
                    {
                        // ScoreDelta is negative, so the sign of a double has to survive the round
                        // trip.
                        Type = "spike", WindowIndex = 1, StartMs = 100, EndMs = 200, Severity = "Warning", Confidence = 0.4,
                        Reason = "loud", ScoreDelta = -1.5, EvidenceSegmentIds = { "s1" },
                    },
                },
            },
        });

        // The clone is a separate object built only from the bytes, so every value it holds has
        // passed through the wire form.
        var received = Serializer.DeepClone(sent);

        // The data-carrying constructor leaves Error null, and IsError still reports that after
        // the round trip.
        Assert.False(received.IsError);
        Assert.Null(received.Error);
        // Comparing System.Text.Json output checks every public member and nested list at once,
        // without needing equality members on the models.
        Assert.Equal(JsonSerializer.Serialize(sent), JsonSerializer.Serialize(received));
    }

    [Fact]
    public void ErrorResponseComesBackAsError()
    {
        var received = Serializer.DeepClone(new EngagementResponse<GenerateCallEngagementResponse>(
            new GrpcError { Code = 3, Message = "CallId is required" }));

        Assert.True(received.IsError);
        Assert.Equal(3, received.Error.Code);
        Assert.Equal("CallId is required", received.Error.Message);
        // The error form carries no data, so Data reads back null.
        Assert.Null(received.Data);
    }

    [Fact]
    public void RequestsUseTheDeclaredFieldNumbers()
    {
        using var get = new MemoryStream();
        // Traced: 0x0A is field 1 shifted left three bits with wire type 2, followed by length 1
        // and the byte 'a'; 0x10 is field 2 with wire type 0, followed by 1 for true.
        Serializer.Serialize(get, new GetCallEngagementRequest { CallId = "a", IncludeDetails = true });
        using var generate = new MemoryStream();
        Serializer.Serialize(generate, new GenerateCallEngagementRequest { CallId = "a", RedoAi = true });

        // Field 1 as a length-delimited string, field 2 as a varint.
        Assert.Equal(new byte[] { 0x0A, 0x01, (byte)'a', 0x10, 0x01 }, get.ToArray());
        // Equal bytes mean both requests put CallId at field 1 and their bool at field 2; the
        // bools are set to true because false would not be written at all.
        Assert.Equal(get.ToArray(), generate.ToArray());
    }
}
