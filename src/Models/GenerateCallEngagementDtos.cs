/*
 * Request and reply for the generate operation: the request names a call and carries a flag, and
 * the reply reports status, counts and which outputs exist.
 */
using System.Runtime.Serialization;

namespace CYVITIX.CallEngagement.Contract.Models;

[DataContract]
public class GenerateCallEngagementRequest
{
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool RedoAi { get; set; }
}

[DataContract]
public class GenerateCallEngagementResponse
{
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Status { get; set; } = string.Empty;

    /// <summary>
    /// Counts only; the lines and bookmarks themselves come back in the get operation's response.
    /// </summary>
    [DataMember(Order = 3)]
    public int TranscriptLines { get; set; }

    [DataMember(Order = 4)]
    public int Bookmarks { get; set; }

    [DataMember(Order = 5)]
    public bool HasAiInsight { get; set; }

    [DataMember(Order = 6)]
    public bool HasSpeakerRecordings { get; set; }

    [DataMember(Order = 7)]
    public bool Replaces { get; set; }
}
