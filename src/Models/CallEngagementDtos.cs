/*
 * Defines the data contracts for fetching a call's engagement result. The request names a call.
 * The response combines summary scores, agent scores, a recording link, score curves, talk shares,
 * a transcript, bookmarks and optional per-window details with events. Every class is a data
 * contract whose DataMember Order values serve as protobuf field numbers, so those numbers, not
 * declaration order, fix the wire layout. EngagementResponse wraps any payload together with an
 * error and an error flag, and it is the type both remote operations return.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.CallEngagement.Contract.Models;

/// <summary>
/// An absent CallId keeps its empty default and an absent IncludeDetails reads as false.
/// </summary>
[DataContract]
public class GetCallEngagementRequest
{
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool IncludeDetails { get; set; }
}

/// <summary>
/// A fresh instance already describes a missing result: Available is false, Status is
/// not_available, and both collections are empty lists rather than null.
/// </summary>
[DataContract]
public class CallEngagementResponse
{
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool Available { get; set; }

    [DataMember(Order = 3)]
    public string Status { get; set; } = "not_available";

    /// <summary>
    /// Nullable, so a reply can omit a retry hint instead of sending zero.
    /// </summary>
    [DataMember(Order = 4)]
    public int? RetryAfterSec { get; set; }

    [DataMember(Order = 5)]
    public string? ScoringVersion { get; set; }

    [DataMember(Order = 6)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 7)]
    public EngagementSummary? Summary { get; set; }

    [DataMember(Order = 8)]
    public AgentEngagementSummary? Agent { get; set; }

    [DataMember(Order = 9)]
    public EngagementRecording? Recording { get; set; }

    [DataMember(Order = 10)]
    public EngagementChart? Chart { get; set; }

    [DataMember(Order = 11)]
    public EngagementTalk? Talk { get; set; }

    [DataMember(Order = 12)]
    public List<EngagementTranscriptLine> Transcript { get; set; } = new();

    [DataMember(Order = 13)]
    public List<EngagementBookmark> Bookmarks { get; set; } = new();

    /// <summary>
    /// Left null unless the producer fills it, so readers must check it before touching Windows or
    /// Events.
    /// </summary>
    [DataMember(Order = 14)]
    public EngagementDetails? Details { get; set; }
}

[DataContract]
public class EngagementSummary
{
    [DataMember(Order = 1)]
    public double OverallScore { get; set; }

    /// <summary>
    /// Defaults to 5 when the producer does not set it; nothing in this class bounds OverallScore
    /// against it.
    /// </summary>
    [DataMember(Order = 2)]
    public int MaxScore { get; set; } = 5;

    [DataMember(Order = 3)]
    public double Confidence { get; set; }

    [DataMember(Order = 4)]
    public string? Band { get; set; }

    [DataMember(Order = 5)]
    public string? Headline { get; set; }

    [DataMember(Order = 6)]
    public string? Takeaway { get; set; }

    [DataMember(Order = 7)]
    public string? Trajectory { get; set; }

    [DataMember(Order = 8)]
    public int DurationMs { get; set; }

    [DataMember(Order = 9)]
    public List<string> RiskFlags { get; set; } = new();

    [DataMember(Order = 10)]
    public List<EngagementTopicItem> TopicsUp { get; set; } = new();

    [DataMember(Order = 11)]
    public List<EngagementTopicItem> TopicsDown { get; set; } = new();

    [DataMember(Order = 12)]
    public string? AudioStatus { get; set; }

    [DataMember(Order = 13)]
    public string? SemanticStatus { get; set; }
}

[DataContract]
public class AgentEngagementSummary
{
    [DataMember(Order = 1)]
    public double Score { get; set; }

    /// <summary>
    /// Unlike the summary's Confidence, this one is nullable, so an agent score can arrive without
    /// a confidence value.
    /// </summary>
    [DataMember(Order = 2)]
    public double? Confidence { get; set; }

    [DataMember(Order = 3)]
    public List<string> RiskFlags { get; set; } = new();
}

[DataContract]
public class EngagementTopicItem
{
    [DataMember(Order = 1)]
    public string Topic { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, so a topic can be reported without a position in time.
    /// </summary>
    [DataMember(Order = 2)]
    public int? TimeMs { get; set; }
}

[DataContract]
public class EngagementRecording
{
    [DataMember(Order = 1)]
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to audio/mpeg, the MIME type for MP3 audio, when the producer leaves it unset.
    /// </summary>
    [DataMember(Order = 2)]
    public string MimeType { get; set; } = "audio/mpeg";

    /// <summary>
    /// Not nullable, so an unset expiry reads as DateTime.MinValue rather than as absent.
    /// </summary>
    [DataMember(Order = 3)]
    public DateTime ExpiresAt { get; set; }
}

/// <summary>
/// Field numbers follow Order and not declaration position: StepMs is field 1 and WindowMs field 2
/// although Points is declared first, so moving lines is harmless but changing Order values breaks
/// existing readers.
/// </summary>
[DataContract]
public class EngagementChart
{
    /// <summary>One score per step across the call — the customer engagement curve.</summary>
    [DataMember(Order = 3)]
    public List<double> Points { get; set; } = new();

    [DataMember(Order = 1)]
    public int StepMs { get; set; }

    [DataMember(Order = 2)]
    public int WindowMs { get; set; }

    /// <summary>One score per step for the agent engagement curve.</summary>
    [DataMember(Order = 4)]
    public List<double> AgentPoints { get; set; } = new();
}

[DataContract]
public class EngagementTalk
{
    /// <summary>
    /// The four shares are independent fields; nothing in this class keeps them in a range or makes
    /// them add up to a total.
    /// </summary>
    [DataMember(Order = 1)]
    public double AgentPercent { get; set; }

    [DataMember(Order = 2)]
    public double CustomerPercent { get; set; }

    [DataMember(Order = 3)]
    public double SilencePercent { get; set; }

    [DataMember(Order = 4)]
    public double OverlapPercent { get; set; }
}

[DataContract]
public class EngagementTranscriptLine
{
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to customer, so a line whose speaker is never set is attributed to the customer.
    /// </summary>
    [DataMember(Order = 2)]
    public string Speaker { get; set; } = "customer";

    [DataMember(Order = 3)]
    public int StartMs { get; set; }

    [DataMember(Order = 4)]
    public int EndMs { get; set; }

    [DataMember(Order = 5)]
    public double? Score { get; set; }

    [DataMember(Order = 6)]
    public string Text { get; set; } = string.Empty;

    [DataMember(Order = 7)]
    public string? Reason { get; set; }
}

/// <summary>
/// Id, TimestampMs, Title, Category and ActionTypes are not nullable; every other field is, so a
/// bookmark can leave those out.
/// </summary>
[DataContract]
public class EngagementBookmark
{
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int TimestampMs { get; set; }

    [DataMember(Order = 3)]
    public string Title { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string Category { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? Colour { get; set; }

    [DataMember(Order = 6)]
    public string? Icon { get; set; }

    [DataMember(Order = 7)]
    public string? SegmentId { get; set; }

    [DataMember(Order = 8)]
    public string? ReplySegmentId { get; set; }

    [DataMember(Order = 9)]
    public double? Score { get; set; }

    [DataMember(Order = 10)]
    public int? Level { get; set; }

    [DataMember(Order = 11)]
    public string? AgentVerdict { get; set; }

    [DataMember(Order = 12)]
    public string? Reason { get; set; }

    [DataMember(Order = 13)]
    public List<string> ActionTypes { get; set; } = new();

    [DataMember(Order = 14)]
    public string? BookmarkType { get; set; }

    [DataMember(Order = 15)]
    public string? Source { get; set; }
}


[DataContract]
public class EngagementDetails
{
    [DataMember(Order = 1)]
    public string? EngineVersion { get; set; }

    [DataMember(Order = 2)]
    public List<EngagementWindow> Windows { get; set; } = new();

    [DataMember(Order = 3)]
    public List<EngagementEvent> Events { get; set; } = new();
}

/// <summary>
/// Pairs a name with an optional value; windows use it for their customer and agent sub-score
/// lists.
/// </summary>
[DataContract]
public class EngagementNamedValue
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public double? Value { get; set; }
}

[DataContract]
public class EngagementWindow
{
    [DataMember(Order = 1)]
    public int Index { get; set; }

    [DataMember(Order = 2)]
    public int StartMs { get; set; }

    [DataMember(Order = 3)]
    public int EndMs { get; set; }

    [DataMember(Order = 4)]
    public bool IsPartial { get; set; }

    [DataMember(Order = 5)]
    public double CustomerScore { get; set; }

    [DataMember(Order = 6)]
    public double CustomerConfidence { get; set; }

    [DataMember(Order = 7)]
    public List<EngagementNamedValue> CustomerSubScores { get; set; } = new();

    /// <summary>
    /// Nullable whereas CustomerScore is not, so a window can carry a customer score without an
    /// agent one.
    /// </summary>
    [DataMember(Order = 8)]
    public double? AgentScore { get; set; }

    [DataMember(Order = 9)]
    public List<EngagementNamedValue> AgentSubScores { get; set; } = new();

    [DataMember(Order = 10)]
    public List<string> RiskFlags { get; set; } = new();

    [DataMember(Order = 11)]
    public List<string> AgentRiskFlags { get; set; } = new();

    /// <summary>
    /// Carried as a single string, so its structure is not part of this contract and any parsing
    /// happens on the reader's side.
    /// </summary>
    [DataMember(Order = 12)]
    public string? FeaturesJson { get; set; }
}

[DataContract]
public class EngagementEvent
{
    [DataMember(Order = 1)]
    public string Type { get; set; } = string.Empty;

    /// <summary>
    /// A plain int; nothing in this contract ties it to the Index of an entry in Windows.
    /// </summary>
    [DataMember(Order = 2)]
    public int WindowIndex { get; set; }

    [DataMember(Order = 3)]
    public int StartMs { get; set; }

    [DataMember(Order = 4)]
    public int EndMs { get; set; }

    /// <summary>
    /// Defaults to Info when unset.
    /// </summary>
    [DataMember(Order = 5)]
    public string Severity { get; set; } = "Info";

    [DataMember(Order = 6)]
    public double Confidence { get; set; }

    [DataMember(Order = 7)]
    public string? Reason { get; set; }

    [DataMember(Order = 8)]
    public double? ScoreDelta { get; set; }

    [DataMember(Order = 9)]
    public List<string> EvidenceSegmentIds { get; set; } = new();
}


/// <summary>
/// Error is overridden with JsonIgnore, so System.Text.Json output leaves it out while the protobuf
/// contract still carries it as field 1. The public constructors set IsError to match what they
/// fill: false with data, true with an error.
/// </summary>
[DataContract]
public class EngagementResponse<T> : GrpcDataResponse<T>
{
    public EngagementResponse(T data)
    {
        Data = data;
        IsError = false;
    }

    public EngagementResponse(GrpcError error)
    {
        Error = error;
        IsError = true;
    }

    /// <summary>
    /// Leaves IsError null, so an instance built this way and never filled reports neither success
    /// nor failure.
    /// </summary>
    protected EngagementResponse()
    {
    }

    /// <inheritdoc />
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <inheritdoc />
    [DataMember(Order = 2)]
    public override T Data { get; set; }

    /// <summary>
    /// Nullable, giving three states: true, false, and null when neither public constructor ran.
    /// </summary>
    [DataMember(Order = 3)]
    public bool? IsError { get; set; }
}
