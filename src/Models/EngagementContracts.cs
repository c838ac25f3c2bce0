/*
 * Defines the serializable result shapes for call engagement: per-window score bars, speaker
 * activity with its turns, notable moments and per-category counts. Every class is a DataContract
 * and every property a DataMember with an explicit Order, which fixes member order for serializers
 * that honour these attributes. Changing or reusing Order values can break exchange with data or
 * peers built on the current numbering. The classes carry no logic, and SpeakerActivity nests a
 * list of SpeakerTurnItem.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYVITIX.CallEngagement.Contract.Models;

[DataContract]
public class EngagementScoreBar
{
    [DataMember(Order = 1)]
    public int Index { get; set; }

    [DataMember(Order = 2)]
    public int StartMs { get; set; }

    [DataMember(Order = 3)]
    public int EndMs { get; set; }

    [DataMember(Order = 4)]
    public double Score { get; set; }

    [DataMember(Order = 5)]
    public int Level { get; set; }

    [DataMember(Order = 6)]
    public double Confidence { get; set; }

    /// <summary>
    /// Nullable, so an absent agent score stays distinct from a real score of zero.
    /// </summary>
    [DataMember(Order = 7)]
    public double? AgentScore { get; set; }

    [DataMember(Order = 8)]
    public bool IsPartial { get; set; }
}

[DataContract]
public class SpeakerActivity
{
    [DataMember(Order = 1)]
    public double AgentPercent { get; set; }

    [DataMember(Order = 2)]
    public double CustomerPercent { get; set; }

    [DataMember(Order = 3)]
    public double SilencePercent { get; set; }

    [DataMember(Order = 4)]
    public double OverlapPercent { get; set; }

    /// <summary>
    /// Starts as an empty list so callers can add turns without a null check, though a deserializer
    /// may replace it.
    /// </summary>
    [DataMember(Order = 5)]
    public List<SpeakerTurnItem> Turns { get; set; } = new();
}

[DataContract]
public class SpeakerTurnItem
{
    [DataMember(Order = 1)]
    public string Speaker { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int StartMs { get; set; }

    [DataMember(Order = 3)]
    public int EndMs { get; set; }
}

[DataContract]
public class EngagementMoment
{
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int TimeMs { get; set; }

    [DataMember(Order = 3)]
    public int WindowIndex { get; set; }

    [DataMember(Order = 4)]
    public string Category { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string Title { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public string? Colour { get; set; }

    [DataMember(Order = 7)]
    public string? Icon { get; set; }

    [DataMember(Order = 8)]
    public double Score { get; set; }

    [DataMember(Order = 9)]
    public int Level { get; set; }

    [DataMember(Order = 10)]
    public double DeltaVsAverage { get; set; }

    /// <summary>
    /// Unlike the other strings, which start empty, this one starts as "customer", so a moment
    /// built without setting it names that speaker.
    /// </summary>
    [DataMember(Order = 11)]
    public string QuoteSpeaker { get; set; } = "customer";

    [DataMember(Order = 12)]
    public string? Quote { get; set; }

    [DataMember(Order = 13)]
    public string? ReplySpeaker { get; set; }

    [DataMember(Order = 14)]
    public string? Reply { get; set; }

    [DataMember(Order = 15)]
    public string? AgentVerdict { get; set; }

    [DataMember(Order = 16)]
    public string? Reason { get; set; }
}

[DataContract]
public class EngagementCategoryCount
{
    /// <summary>
    /// Non-nullable strings start empty, while Colour and Icon stay null when unset.
    /// </summary>
    [DataMember(Order = 1)]
    public string Category { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Colour { get; set; }

    [DataMember(Order = 3)]
    public string? Icon { get; set; }

    [DataMember(Order = 4)]
    public int Count { get; set; }
}
