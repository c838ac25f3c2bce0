/*
 * Carries one scored call: tenant, call, customer score, optional agent score, status and band,
 * with its stream name held as a constant.
 */
namespace CYVITIX.CallEngagement.Contract.Models;

public class CallEngagementCompletedMessage
{
    public const string StreamName = "CallEngagementCompletedStream";

    public string TenantCode { get; set; } = string.Empty;

    public string CallId { get; set; } = string.Empty;

    public double CustomerScore { get; set; }

    public double? AgentScore { get; set; }

    public string Status { get; set; } = string.Empty;

    public string Band { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to the UTC time the object was created.
    /// </summary>
    public DateTime ScoredAt { get; set; } = DateTime.UtcNow;
}
